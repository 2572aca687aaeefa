/*
 * Connects the CFDI core interface to a stamping provider's SOAP services for stamping,
 * cancelling, counting remaining stamps and searching stamped documents. The methods that call a
 * service choose an endpoint address through ConfiguracionServicio, build a BasicHttpBinding with
 * obtenerBasicHttpBinding, call the generated client and map the reply onto core result types.
 * Timbrar, Cancelar and Disponibles treat the test account pair specially: the first two switch to
 * a development address, and Disponibles skips the network. Failures are rethrown as
 * CFDIException, mostly with code 0. Timbrar retries by calling itself, and it stops based on an
 * instance counter that Cancelar also increments, so calls on one object share that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using VelleLio.CFDI.Core.Interfaces;
using VelleLio.CFDI.Core;
using System.Xml;

namespace VelleLio.CFDI.PAC_FD
{
    /// <summary>
    /// Implements IPAC. The fields below are instance state, so every Timbrar and Cancelar call on
    /// the same object reads and changes the same counters.
    /// </summary>
    public  class PAC : IPAC
    {
        /// <summary>
        /// Counts Timbrar and Cancelar attempts since the outermost Timbrar call began, including recursive retries.
        /// It decides when Timbrar stops retrying.
        /// </summary>
        private int _numPeticiones = 0;
        private bool hayError = false;
        /// <summary>
        /// Holds how deeply Timbrar is nested: it goes up on entry and down in finally, so it is 0
        /// only when no Timbrar call is running on this instance. The outermost call uses it to
        /// reset _numPeticiones, while recursive retries keep counting.
        /// </summary>
        private int _nivelTimbrado = 0;

        /// <summary>
        /// Stamps a CFDI by authenticating for a token, sending the UTF-8 text with that token, and
        /// reading the TimbreFiscalDigital attributes from the returned XML into a
        /// CFDIResultadoCertificacion. A retry is a recursive call of this method, bounded by
        /// _numPeticiones.
        /// </summary>
        public CFDIResultadoCertificacion Timbrar(CFDITimbrado cfdiTimbrado)
        {
            // The post-increment compares the old depth, so only a call entered at depth 0 resets
            // the counter.
            if (_nivelTimbrado++ == 0)
            {
                _numPeticiones = 0;
            }
            try
            {
                CFDIResultadoCertificacion resultadoTimbrado = null;
                string URLTimbrado = "";
                // The counter goes up before any network call, so the first attempt sees 1.
                // Because the checks compare against 3, counts 1, 2 and 3 retry and count 4
                // throws, allowing at most four attempts per outermost call.
                _numPeticiones++;
                // The test account pair selects the development fallback address; both branches
                // pass the same configuration key.
                if (cfdiTimbrado.Usuario == "pruebasWS" && cfdiTimbrado.Password == "pruebasWS")
                {
                    URLTimbrado = ConfiguracionServicio.Direccion("PAC_FD.Timbrado", "https://dev.facturacfdi.mx:8081/WSTimbrado/WSForcogsaService?wsdl");
                }
                else
                {
                    URLTimbrado = ConfiguracionServicio.Direccion("PAC_FD.Timbrado", "https://www.facturacfdi.mx/WSTimbrado/WSForcogsaService?wsdl");
                }
                System.ServiceModel.BasicHttpBinding EndPoint = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(URLTimbrado, BasicHttpSecurityMode.Transport));
                PAC_FD.WSFD_TEST.WSForcogsaClient Servicio = new PAC_FD.WSFD_TEST.WSForcogsaClient(EndPoint, new System.ServiceModel.EndpointAddress(URLTimbrado));
                // The token in this reply authorizes the Timbrar call below, and every attempt,
                // retries included, requests a new one.
                PAC_FD.WSFD_TEST.wsAutenticarResponse Respuesta = Servicio.Autenticar(cfdiTimbrado.Usuario, cfdiTimbrado.Password);

                // A null reply or a nonempty mensaje throws CFDIException, which the catch below
                // turns into a retry while the counter allows it.
                ValidarAutenticacion(Respuesta);
                Encoding codificacion = Encoding.UTF8;
                // The caller's bytes are decoded as UTF-8 because the service takes the CFDI as a
                // string.
                String cfdi = codificacion.GetString(cfdiTimbrado.Cfdi);
                PAC_FD.WSFD_TEST.wsTimbradoResponse timbre = Servicio.Timbrar(cfdi, Respuesta.token);
                // Text that is only whitespace counts as empty and goes to the retry branch.
                if (timbre.cfdi != null && timbre.cfdi.Trim().Length > 0)
                {
                    resultadoTimbrado = new CFDIResultadoCertificacion();
                    //Obtenemos los datos generados apartir del xml del cfdi timbrado
                    XmlDocument xmlTimbre = new XmlDocument();
                    xmlTimbre.LoadXml(timbre.cfdi);
                    // local-name() matches elements whatever their namespace prefix, starting from
                    // the root Comprobante. A missing node or attribute raises
                    // NullReferenceException, and the general catch wraps it with code 0.
                    // Attribute names are case-sensitive, so the returned XML must use exactly
                    // these spellings.
                    string versionTimbre = xmlTimbre.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").Attributes["version"].Value.ToString();
                    string SelloSAT = xmlTimbre.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").Attributes["selloSAT"].Value.ToString();
                    string fechaTimbre = xmlTimbre.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").Attributes["FechaTimbrado"].Value.ToString();
                    string uuidCFDI = xmlTimbre.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").Attributes["UUID"].Value.ToString();
                    string certificadoSAT = xmlTimbre.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").Attributes["noCertificadoSAT"].Value.ToString();

                    resultadoTimbrado.SelloSAT = SelloSAT;
                    // The stored bytes are the service's stamped XML encoded again as UTF-8, not
                    // the input bytes.
                    resultadoTimbrado.CfdiTimbrado = (new UTF8Encoding()).GetBytes(timbre.cfdi);
                    // Convert.ToDateTime parses with the current culture. An unparsable
                    // FechaTimbrado throws FormatException, which the general catch wraps with
                    // code 0.
                    resultadoTimbrado.FechaTimbrado = Convert.ToDateTime(fechaTimbre);
                    resultadoTimbrado.Uuid = uuidCFDI;
                    resultadoTimbrado.VersionTFD = versionTimbre;
                    resultadoTimbrado.CertificadoSAT = certificadoSAT;
                }
                else
                {
                    // An empty stamped CFDI starts another full attempt (authenticate and stamp
                    // again) while _numPeticiones is at most 3. The counter is an instance field
                    // that Cancelar also increments, and the outermost Timbrar call resets it to 0
                    // when it begins.
                    if (_numPeticiones <= 3)
                    {
                        return Timbrar(cfdiTimbrado);
                    }
                    else
                    {
                        // This throw is inside the try, so the CFDIException catch of this same
                        // call receives it; with the counter above 3 that catch rethrows it with
                        // the service's message and code.
                        throw new CFDIException(timbre.mensaje, timbre.codigo);
                    }
                }
                return resultadoTimbrado;
            }
            catch (CFDIException ex)
            {
                // Any CFDIException from the try lands here, whether it comes from authentication,
                // the empty-result branch or a deeper call started from that branch. A deeper call
                // wraps timeouts and other errors as CFDIException, so such a failure in a retry
                // is retried again here while the counter is at most 3. The recursive call below
                // sits inside the catch, so its exceptions go to the caller's frame, not back into
                // this catch.
                hayError = true;
                if (_numPeticiones <= 3)
                {
                    return Timbrar(cfdiTimbrado);
                }
                else
                {
                    // Keeps both the message and NumeroError of the caught exception.
                    throw new CFDIException(ex.Message, ex.NumeroError);
                }
            }
            catch (System.Web.Services.Protocols.SoapException ex1)
            {
                hayError = true;
                // A SOAP fault is not retried in this frame; its message is kept and the code is
                // 0.
                throw new CFDIException(ex1.Message, 0);
            }
            catch (System.TimeoutException err)
            {
                string tmp = err.Message;
                // Timeouts and unreachable endpoints both get a fixed no-connection message with
                // code 0, and the original message is not passed on.
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.", 0);
            }
            catch (System.ServiceModel.EndpointNotFoundException errr)
            {
                string tmp = errr.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.", 0);
            }
            catch (Exception ex2)
            {
                hayError = true;
                // Any other exception, such as one from XML parsing or date conversion, is wrapped
                // with its message and code 0.
                throw new CFDIException(ex2.Message, 0);
            }
            finally
            {
                // Runs on every exit, including recursive returns and throws, so the depth is back
                // at 0 once the outermost call ends and the next Timbrar starts with a fresh
                // counter.
                _nivelTimbrado--;
            }
        }

        /// <summary>
        /// A null reply means none was received, and a nonempty mensaje means the service reported
        /// a problem; either one throws CFDIException with code 0. A null or empty mensaje counts
        /// as success.
        /// </summary>
        private static void ValidarAutenticacion(PAC_FD.WSFD_TEST.wsAutenticarResponse resp)
        {
            if (resp == null)
            {
                throw new CFDIException("No se pudo autenticar con el Servidor del PAC, intente de nuevo.", 0);
            }
            else
            {
                if (!string.IsNullOrEmpty(resp.mensaje))
                {
                    throw new CFDIException(resp.mensaje, 0);
                }
            }
        }

        /// <summary>
        /// Cancels a stamped CFDI with one Cancela_1 request. The request carries the UUID, the
        /// issuer's RFC, the account credentials, and the CSD key, certificate and password.
        /// </summary>
        public CFDIResultadoCancelacion Cancelar(CFDITimbradoCancelar cfdiTimbradoCancelar)
        {
            try
            {
                CFDIResultadoCancelacion resltCancelarCFDI = new CFDIResultadoCancelacion();

                // Shares the counter with Timbrar. Cancelling while no Timbrar is running raises
                // it, but the next outermost Timbrar resets it to 0 first.
                _numPeticiones++;

                string URLCancelar = "";

                if (cfdiTimbradoCancelar.Usuario == "pruebasWS" && cfdiTimbradoCancelar.Password == "pruebasWS")
                {
                    URLCancelar = ConfiguracionServicio.Direccion("PAC_FD.Cancelacion", "https://dev.facturacfdi.mx:8081/WSTimbrado/CancelacionService?wsdl");
                }
                else
                {
                    URLCancelar = ConfiguracionServicio.Direccion("PAC_FD.Cancelacion", "https://www.facturacfdi.mx/WSTimbrado/CancelacionService?wsdl");
                }
                System.ServiceModel.BasicHttpBinding EndPoint = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(URLCancelar, BasicHttpSecurityMode.Transport));
                PAC_FD.WSFD_Cancelacion.CancelacionClient
                    wsCancelacion = new PAC_FD.WSFD_Cancelacion.CancelacionClient(EndPoint, new System.ServiceModel.EndpointAddress(URLCancelar));

                // Only the first entry of Uuids is sent, and only the first returned folio is
                // read. An empty Uuids throws, and the general catch wraps that with code 0.
                PAC_FD.WSFD_Cancelacion.responseCancel1 resultadoCancelacion = wsCancelacion.Cancela_1(new PAC_FD.WSFD_Cancelacion.requestCancel1()
                {
                    folios = new string[] { cfdiTimbradoCancelar.Uuids[0] },
                    rfc = cfdiTimbradoCancelar.RfcEmisor,
                    usuario_servicio = cfdiTimbradoCancelar.Usuario,
                    password_servicio = cfdiTimbradoCancelar.Password,
                    privatekey = cfdiTimbradoCancelar.DerKeyCSD,
                    publickey = cfdiTimbradoCancelar.DerCertCSD,
                    password_certs = cfdiTimbradoCancelar.ContrasenaCSD
                });

                // A null folios array means the request itself was rejected, so the top-level
                // mensaje is reported.
                if (resultadoCancelacion.folios == null)
                {
                    throw new CFDIException(resultadoCancelacion.mensaje, 0);
                }
                else
                {
                    // Only estatusUUID "201" or "202" counts as accepted.
                    if(resultadoCancelacion.folios[0].estatusUUID == "201" || resultadoCancelacion.folios[0].estatusUUID == "202") 
                    {
                        resltCancelarCFDI.Mensaje = resultadoCancelacion.mensaje;
                        // Status holds the numeric form of the same string, so "201" becomes 201.
                        resltCancelarCFDI.Status = int.Parse(resultadoCancelacion.folios[0].estatusUUID);
                        resltCancelarCFDI.StatusUUID = resultadoCancelacion.folios[0].estatusUUID;
                        resltCancelarCFDI.Uuid = resultadoCancelacion.folios[0].uuid;
                    }
                    else
                    {
                        // The status is meant to become the error code, but the CFDIException
                        // catch below rethrows with code 0, so callers see 0. A non-numeric status
                        // makes int.Parse throw FormatException, which the general catch reports
                        // instead.
                        throw new CFDIException(resultadoCancelacion.folios[0].mensaje, int.Parse(resultadoCancelacion.folios[0].estatusUUID));
                    }   
                }

                return resltCancelarCFDI;
            }
            catch (CFDIException ex)
            {
                // Wraps the exception again with code 0, which drops any code set inside the try.
                throw new CFDIException(ex.Message, 0);
            }
            catch (System.Web.Services.Protocols.SoapException ex1)
            {
                throw new CFDIException(ex1.Message, 0);
            }
            catch (Exception ex2)
            {
                throw new CFDIException(ex2.Message, 0);
            }
        }

        /// <summary>
        /// Returns the local machine's current time without calling any service.
        /// </summary>
        public DateTime ObtenerFechaServidor()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Reports stamp totals for an account. The test account pair gets fixed figures without a
        /// network call, and other accounts query the consultation service.
        /// </summary>
        public CFDIResultadoTimbres Disponibles(CFDITimbradoDisponibles cfdiTimbradoDisponible)
        {
            try
            {
                CFDIResultadoTimbres resultadoTimbrados = new CFDIResultadoTimbres();
                if (cfdiTimbradoDisponible.Usuario == "pruebasWS" && cfdiTimbradoDisponible.Password == "pruebasWS")
                {
                    // The fixed figures add up: 700 used plus 300 available equals 1000
                    // contracted.
                    resultadoTimbrados.Usados = 700;
                    resultadoTimbrados.Contratados = 1000;
                    resultadoTimbrados.Disponibles = 300;
                }
                else
                {
                    string URLConsulta = ConfiguracionServicio.Direccion("PAC_FD.Consulta", "https://www.facturacfdi.mx/WSTimbrado/WSConsultaService?wsdl");
                    System.ServiceModel.BasicHttpBinding EndPoint = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(URLConsulta, BasicHttpSecurityMode.Transport));
                    PAC_FD.WS_CONSULTA.WSConsultaClient WSConsulta = new PAC_FD.WS_CONSULTA.WSConsultaClient(EndPoint, new System.ServiceModel.EndpointAddress(URLConsulta));
                    PAC_FD.WS_CONSULTA.wsConsultaTransaccionesResponse consultaWS = WSConsulta.ConsultaTransacciones(new PAC_FD.WS_CONSULTA.accesos() { usuario = cfdiTimbradoDisponible.Usuario, password = cfdiTimbradoDisponible.Password });

                    // Sums over all transaction summaries. For example, summaries of 500
                    // contracted with 200 available and 1000 with 300 give Contratados 1500,
                    // Disponibles 500 and Usados 1000.
                    Int64 totalContradadas =  consultaWS.resumenesTransacciones.Sum(P => P.totalContratadas);
                    Int64 totalDisponibles = consultaWS.resumenesTransacciones.Sum(P => P.totalDisponibles);
                    
                    resultadoTimbrados.Contratados = totalContradadas;
                    resultadoTimbrados.Disponibles = totalDisponibles;
                    // Usados is computed here, not read from the service.
                    resultadoTimbrados.Usados = (totalContradadas-totalDisponibles);
                }
                return resultadoTimbrados;
            }
            catch (System.Web.Services.Protocols.SoapException ex1)
            {
                // SOAP faults also get the no-connection message. Exceptions of other types are
                // not caught here and reach the caller unwrapped.
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.", 0);
            }
            catch (System.TimeoutException err)
            {
                string tmp = err.Message;
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.", 0);
            }
            catch (System.ServiceModel.EndpointNotFoundException errr)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.", 0);
            }
        }

        /// <summary>
        /// Searches stamped CFDIs through the consultation service at its production fallback
        /// address, paging with parametros.limit and offset. There is no try/catch, so service and
        /// parsing exceptions reach the caller unchanged.
        /// </summary>
        public CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros)
        {
            string URLConsulta = ConfiguracionServicio.Direccion("PAC_FD.Consulta", "https://www.facturacfdi.mx/WSTimbrado/WSConsultaService?wsdl");
            System.ServiceModel.BasicHttpBinding EndPoint = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(URLConsulta, BasicHttpSecurityMode.Transport));
            PAC_FD.WS_CONSULTA.WSConsultaClient WSConsulta = new PAC_FD.WS_CONSULTA.WSConsultaClient(EndPoint, new System.ServiceModel.EndpointAddress(URLConsulta));
            #region Armado de parametros
            IList<PAC_FD.WS_CONSULTA.parametroBusqueda>
                   parametrosBusquedaCFDI = new List<PAC_FD.WS_CONSULTA.parametroBusqueda>();
            // Both emission-date bounds are required, because .Value on a null Nullable throws
            // InvalidOperationException. The range includes both ends, and each date is sent as
            // year-month-day, a literal T, then hours:minutes:seconds.
            parametrosBusquedaCFDI.Add(new PAC_FD.WS_CONSULTA.parametroBusqueda()
            {
                nombreParametro = "FECHA_EMISION",
                operador = ">=",
                valorParametro = parametros.fechaEmisionInicio.Value.ToString("yyyy-MM-ddTHH:mm:ss")
            });

            parametrosBusquedaCFDI.Add(new PAC_FD.WS_CONSULTA.parametroBusqueda()
            {
                nombreParametro = "FECHA_EMISION",
                operador = "<=",
                valorParametro = parametros.fechaEmisionFin.Value.ToString("yyyy-MM-ddTHH:mm:ss")
            });

            // Each optional filter is added only when it is nonempty. Text filters are wrapped in
            // % for a LIKE match, so uuid "ABC" is sent as "%ABC%".
            if (!string.IsNullOrEmpty(parametros.uuid))
            {
                parametrosBusquedaCFDI.Add(
                    new PAC_FD.WS_CONSULTA.parametroBusqueda()
                    {
                        nombreParametro = "UUID",
                        operador = "LIKE",
                        valorParametro = string.Format("%{0}%", parametros.uuid)

                    });
            }

            if (!string.IsNullOrEmpty(parametros.serie))
            {
                parametrosBusquedaCFDI.Add(
                    new PAC_FD.WS_CONSULTA.parametroBusqueda()
                    {
                        nombreParametro = "SERIE",
                        operador = "LIKE",
                        valorParametro = string.Format("%{0}%", parametros.serie)
                    });
            }

            // Folio is matched exactly with "=" rather than LIKE.
            if (!string.IsNullOrEmpty(parametros.folio))
            {
                parametrosBusquedaCFDI.Add(
                    new PAC_FD.WS_CONSULTA.parametroBusqueda()
                    {
                        nombreParametro = "FOLIO",
                        operador = "=",
                        valorParametro = parametros.folio
                    });
            }

            if (!string.IsNullOrEmpty(parametros.receptorNombre))
            {
                parametrosBusquedaCFDI.Add(
                    new PAC_FD.WS_CONSULTA.parametroBusqueda()
                    {
                        nombreParametro = "RAZON_SOCIAL",
                        operador = "LIKE",
                        valorParametro = string.Format("%{0}%", parametros.receptorNombre)
                    });
            }

            if (!string.IsNullOrEmpty(parametros.receptorRFC))
            {
                parametrosBusquedaCFDI.Add(
                    new PAC_FD.WS_CONSULTA.parametroBusqueda()
                    {
                        nombreParametro = "RFC_RECEPTOR",
                        operador = "LIKE",
                        valorParametro = string.Format("%{0}%", parametros.receptorRFC)
                    });
            }
            #endregion
            PAC_FD.WS_CONSULTA.wsConsultaCFDIResponse consulta = WSConsulta.ConsultaCFDI(new PAC_FD.WS_CONSULTA.accesos()
            {
                usuario = parametros.Usuario,
                password = parametros.Password
            }, parametrosBusquedaCFDI.ToArray(), parametros.limit, parametros.offset);

            // totalRegistros is converted through its string form, so a value outside the int
            // range makes int.Parse throw OverflowException.
            CFDIResponseBuscar response = new CFDIResponseBuscar()
            {
                cantidad = int.Parse(consulta.totalRegistros.ToString()),
                cantidadSpecified = true,
                mensaje = consulta.mensajeRespuesta,
                status = consulta.codigoRespuesta,
                statusSpecified = true
            };
            // The list exists even when the service returns no records, so callers get an empty
            // list rather than null.
            response.cfdis = new List<CFDIDatos>();
            if (consulta.registrosCFDI != null)
            {
                foreach (PAC_FD.WS_CONSULTA.registroCFDI registro in consulta.registrosCFDI)
                {
                    // Null entries in the returned array are skipped.
                    if (registro != null)
                    {
                        // emisorNombre comes from the request parameters, not from the record.
                        // receptorNombre and both seals are left empty, the record is marked not
                        // cancelled, and fechaTimbrado is filled but flagged unspecified.
                        CFDIDatos cfdiDato = new CFDIDatos()
                        {
                            cancelado = false,
                            canceladoSpecified = false,
                            emisorNombre = parametros.emisorNombre,
                            emisorRFC = registro.rfcEmisor,
                            fechaCancelacion = null,
                            fechaCancelacionSpecified = false,
                            fechaEmision = Convert.ToDateTime(registro.fechaEmision),
                            fechaEmisionSpecified = true,
                            fechaTimbrado = Convert.ToDateTime(registro.fechaTimbrado),
                            fechaTimbradoSpecified = false,
                            folio = registro.folio,
                            receptorNombre = "",
                            receptorRFC = registro.rfcReceptor,
                            selloDigital = "",
                            selloSAT = "",
                            serie = registro.serie,
                            total = registro.importe,
                            totalSpecified = registro.importeSpecified,
                            uuid = registro.UUID
                        };
                        response.cfdis.Add(cfdiDato);
                    }
                }
            }
            return response;
        }


        /// <summary>
        /// Checks a stamping reply typed as dynamic. When resultados has a non-null first element,
        /// that element's status decides; otherwise the top-level status does. A status above 200
        /// throws CFDIException with the message, except 307 on the first result: 200 passes, 301
        /// throws, and 307 passes only on resultados[0]. Members are bound at run time, so an
        /// object without resultados or status fails with a binder exception.
        /// </summary>
        public void ValidarTimbre(dynamic cert)
        {
            if (cert.resultados.Length > 0 && cert.resultados[0] != null)
            {
                if (cert.resultados[0].status > 200)
                {
                    if (cert.resultados[0].status != 307)
                        throw new CFDIException(cert.resultados[0].mensaje);
                }
            }
            else
            {
                if (cert.status > 200)
                    throw new CFDIException(cert.mensaje);
            }
        }

        /// <summary>
        /// Builds the binding that every service client in this class uses. Each of the four
        /// timeouts is one minute, so a longer stall surfaces as TimeoutException, which Timbrar
        /// and Disponibles report as a missing connection.
        /// </summary>
        private System.ServiceModel.BasicHttpBinding obtenerBasicHttpBinding(string nombre, BasicHttpSecurityMode typeSecurity)
        {
            System.ServiceModel.BasicHttpBinding myHttpBinding = new System.ServiceModel.BasicHttpBinding();

            myHttpBinding.Name = "TimbradoHttpsEndpoint";
            myHttpBinding.CloseTimeout = new System.TimeSpan(0, 1, 0);
            myHttpBinding.OpenTimeout = new System.TimeSpan(0, 1, 0);
            myHttpBinding.ReceiveTimeout = new System.TimeSpan(0, 1, 0);
            myHttpBinding.SendTimeout = new System.TimeSpan(0, 1, 0);
            myHttpBinding.AllowCookies = false;
            myHttpBinding.BypassProxyOnLocal = false;
            myHttpBinding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            // Size limits and reader quotas are raised to int.MaxValue so the default limits do
            // not reject large CFDI XML messages.
            myHttpBinding.MaxBufferSize = int.MaxValue;
            myHttpBinding.MaxBufferPoolSize = 2147483647;
            myHttpBinding.MaxReceivedMessageSize = 2147483647;
            myHttpBinding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
            myHttpBinding.TextEncoding = System.Text.Encoding.UTF8;
            myHttpBinding.TransferMode = System.ServiceModel.TransferMode.Buffered;
            myHttpBinding.UseDefaultWebProxy = true;
            myHttpBinding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            myHttpBinding.ReaderQuotas.MaxDepth = int.MaxValue;
            myHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            myHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            myHttpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            myHttpBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            myHttpBinding.Security = new System.ServiceModel.BasicHttpSecurity();
            // The caller's mode decides whether transport security is used, and no HTTP or proxy
            // credential is sent.
            myHttpBinding.Security.Mode = typeSecurity;
            myHttpBinding.Security.Transport = new System.ServiceModel.HttpTransportSecurity();
            myHttpBinding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            myHttpBinding.Security.Transport.ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None;
            // UserName message credentials matter only in modes that use message security;
            // Transport mode does not use this setting.
            myHttpBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;

            return myHttpBinding;
        }
    }
}
