/*
 * Wraps a remote CFDI stamping service behind IPAC: stamping, cancellation, server date, remaining
 * stamp count and search of stamped documents. Each public method builds a WCF BasicHttpBinding
 * with obtenerBasicHttpBinding, gets the address from ConfiguracionServicio.Direccion using a
 * config key and a default URL, calls a generated SOAP client, and maps the reply onto Core result
 * types. Failures are rethrown as CFDIException, often with a fixed connectivity message. A test
 * account routes Timbrar and Cancelar to plain-HTTP test endpoints and makes Disponibles return
 * fixed numbers. Timbrar shares the _numPeticiones and _nivelTimbrado fields with ValidarTimbre to
 * drive its retries, so these counters persist on the instance between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using VelleLio.CFDI.Core;
using VelleLio.CFDI.Core.Interfaces;
using System.ServiceModel;
using System.Xml;
using VelleLio.CFDI.PAC_SF.WSSFCANCELA;
using VelleLio.CFDI.PAC_SF.WSSFT;
using VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST;

namespace VelleLio.CFDI.PAC_SF
{
    public class PAC : IPAC
    {       
        /// <summary>
        /// Counts Timbrar calls since the outermost Timbrar call began, including the recursive
        /// retries from the catch block. It gates those retries once it passes 3.
        /// </summary>
        private int _numPeticiones = 0;
        private bool hayError = false;
        /// <summary>
        /// Recursion depth of Timbrar. It is zero only outside any Timbrar call, which lets the
        /// outermost call reset _numPeticiones.
        /// </summary>
        private int _nivelTimbrado = 0;

        #region Public

        public CFDIResultadoCertificacion Timbrar(CFDITimbrado cfdiTimbrado)
        {
            CFDIResultadoCertificacion resultado = null;
            // The post-increment compares the old value, so only the outermost call sees 0. The
            // finally block decrements it again, even when an exception is thrown, so it is back
            // at 0 after the outermost call ends.
            if (_nivelTimbrado++ == 0)
            {
                _numPeticiones = 0;
            }
            try
            {
                _numPeticiones++;
                // This is an exact, case-sensitive match on both user and password. Only this
                // account uses the HTTP test endpoint with no transport security.
                if (cfdiTimbrado.Usuario == "testing@solucionfactible.com" &&
                   cfdiTimbrado.Password == "<TEST_PASSWORD>")
                {
                    string url = ConfiguracionServicio.Direccion("PAC_SF.Timbrado", "http://testing.solucionfactible.com/ws/services/Timbrado.TimbradoHttpEndpoint/");
                    BasicHttpBinding basicHttpBinding = obtenerBasicHttpBinding("TimbradoHttpEndpoint", BasicHttpSecurityMode.None);

                    // The test client returns a WSSFT_UTILS_TEST.CFDICertificacion, while the
                    // production client returns a WSSFT one. ParseResultadoCertificacion and
                    // ValidarTimbre take dynamic, so both shapes work as long as their member
                    // names match.
                    WSSFT_TEST.TimbradoPortTypeClient webServiceTest = new WSSFT_TEST.TimbradoPortTypeClient(basicHttpBinding, new EndpointAddress(url));
                    WSSFT_UTILS_TEST.CFDICertificacion WSCfdiTimbradoResult = webServiceTest.timbrar(cfdiTimbrado.Usuario, cfdiTimbrado.Password, cfdiTimbrado.Cfdi, cfdiTimbrado.Zip);
                    // A null resultados array throws NullReferenceException here. The general
                    // Exception catch wraps it with no retry.
                    if (WSCfdiTimbradoResult.resultados.Length > 0)
                    {
                        resultado = ParseResultadoCertificacion(WSCfdiTimbradoResult);
                    }
                    // Validation runs after parsing. If it throws, the parsed result is discarded
                    // and the CFDIException catch decides whether to retry. With an empty
                    // resultados array, resultado stays null, the check falls back to the
                    // top-level status, and a status of 200 or less makes Timbrar return null.
                    ValidarTimbre(WSCfdiTimbradoResult, cfdiTimbrado);
                }
                else
                {
                    string url = ConfiguracionServicio.Direccion("PAC_SF.Timbrado", "https://solucionfactible.com/ws/services/Timbrado.TimbradoHttpsEndpoint/");
                    // Unlike the test branch, the security mode comes from
                    // ConfiguracionServicio.ModoSeguridad, with Transport as the value passed in.
                    BasicHttpBinding basicHttpBinding = obtenerBasicHttpBinding("TimbradoHttpsEndpoint", ConfiguracionServicio.ModoSeguridad(url, BasicHttpSecurityMode.Transport));
                    
                    WSSFT.TimbradoPortTypeClient webServiceTest = new WSSFT.TimbradoPortTypeClient(basicHttpBinding, new EndpointAddress(url));
                    
                    WSSFT.CFDICertificacion WSCfdiTimbradoResult = webServiceTest.timbrar(cfdiTimbrado.Usuario, cfdiTimbrado.Password, cfdiTimbrado.Cfdi, cfdiTimbrado.Zip);
                    if (WSCfdiTimbradoResult.resultados.Length > 0)
                    {
                        resultado = ParseResultadoCertificacion(WSCfdiTimbradoResult);
                    }
                    ValidarTimbre(WSCfdiTimbradoResult, cfdiTimbrado);
                }

                return resultado;
            }
            catch (CFDIException ex)
            {
                hayError = true;
                // The outermost Timbrar call resets _numPeticiones, so the retries are capped per
                // invoice. The first call enters here with 1, so at most three more attempts
                // follow before the error is rethrown.
                if (_numPeticiones <= 3)
                {
                    return Timbrar(cfdiTimbrado);
                }
                // The new exception carries only the message. The status code that ValidarTimbre
                // attached is not passed on to the caller.
                throw new CFDIException(ex.Message);
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                hayError = true;
                // The SOAP fault's own message is replaced by the fixed connectivity text.
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (TimeoutException ex)
            {
                // The message is read into a local that is never used. The caller only sees the
                // fixed text.
                string mensajeEx = ex.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (EndpointNotFoundException ex)
            {
                string mensajeEx = ex.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (Exception ex)
            {
                hayError = true;
                throw new CFDIException(ex.Message);
            }
            finally
            {
                // Runs on every exit, including after a recursive retry returns or throws, which
                // keeps the depth count matched to the nesting.
                _nivelTimbrado--;
            }
        }
        /// <summary>
        /// Member access on dynamic is resolved at run time. A reply shape without these members
        /// raises a binder exception, which the CFDIException catch below does not handle.
        /// </summary>
        private CFDIResultadoCertificacion ParseResultadoCertificacion(dynamic WSRC)
        {
            try
            {
                CFDIResultadoCertificacion resultado = new CFDIResultadoCertificacion();

                // Only the first result is mapped. Timbrar calls this only when the array is
                // non-empty, so the else branch is reached when its first element is null. Then
                // ValidarTimbre checks the top-level status, and this method returns null if that
                // check passes.
                if (WSRC.resultados.Length > 0 && WSRC.resultados[0] != null)
                {
                    resultado.CadenaOriginal = WSRC.resultados[0].cadenaOriginal;
                    resultado.CertificadoSAT = WSRC.resultados[0].certificadoSAT;
                    resultado.CfdiTimbrado = WSRC.resultados[0].cfdiTimbrado;
                    resultado.FechaTimbrado = WSRC.resultados[0].fechaTimbrado;
                    resultado.Mensaje = WSRC.resultados[0].mensaje;
                    resultado.QrCode = WSRC.resultados[0].qrCode;
                    resultado.SelloSAT = WSRC.resultados[0].selloSAT;
                    resultado.Status = WSRC.resultados[0].status;
                    resultado.Uuid = WSRC.resultados[0].uuid;
                    resultado.VersionTFD = WSRC.resultados[0].versionTFD;

                    return resultado;
                }
                else
                {
                    ValidarTimbre(WSRC);
                }
                return null;
            }
            catch (CFDIException ex)
            {
                throw new CFDIException(ex.Message);
            }
        }
        /// <summary>
        /// Sends one cancellation request and accepts only statuses 200 and 701. Any other status,
        /// and any exception, comes out as CFDIException carrying the inner message.
        /// </summary>
        public CFDIResultadoCancelacion Cancelar(CFDITimbradoCancelar cfdiTimbradoCancelar)
        {
            try
            {
                CFDIResultadoCancelacion resultado = new CFDIResultadoCancelacion();
                String url = ConfiguracionServicio.Direccion("PAC_SF.Cancelacion", "https://solucionfactible.com/ws/services/Cancelacion?wsdl");
                Boolean modoPruebas = false;
                // The same exact test-account match as in Timbrar. It swaps in the HTTP test
                // address and forces security mode None.
                if (cfdiTimbradoCancelar.Usuario == "testing@solucionfactible.com" &&
                   cfdiTimbradoCancelar.Password == "<TEST_PASSWORD>")
                {
                    url = ConfiguracionServicio.Direccion("PAC_SF.Cancelacion", "http://testing.solucionfactible.com/ws/services/Cancelacion?wsdl");
                    modoPruebas = true;
                }
                BasicHttpBinding basicHttpBinding = obtenerBasicHttpBinding("TimbradoHttpEndpoint", modoPruebas ? BasicHttpSecurityMode.None : ConfiguracionServicio.ModoSeguridad(url, BasicHttpSecurityMode.Transport));

                WSSFCANCELA.CancelacionPortTypeClient cliente =
                        new WSSFCANCELA.CancelacionPortTypeClient(basicHttpBinding, new EndpointAddress(url));

                // Only the first UUID is sent. An empty Uuids collection fails at the index, and
                // the final catch rethrows that failure as CFDIException.
                WSSFCANCELA.CancelacionAsincronoResponse respowsly = cliente.cancelarAsincrono(cfdiTimbradoCancelar.Usuario,
                    cfdiTimbradoCancelar.Password,
                    cfdiTimbradoCancelar.Uuids[0].ToString(),
                    cfdiTimbradoCancelar.RfcEmisor,
                    "",
                    cfdiTimbradoCancelar.DerCertCSD,
                    cfdiTimbradoCancelar.DerKeyCSD,
                    cfdiTimbradoCancelar.ContrasenaCSD,
                    null
                );                

                resultado = ParseResultadoCancelacion(respowsly);

                // Both codes are treated as success. For any other code, the server's message
                // becomes the exception text.
                if (resultado.Status == 200 || resultado.Status == 701)
                {
                    return resultado;
                }
                else
                {
                    throw new CFDIException(resultado.Mensaje);
                }
            }
            catch (CFDIException ex)
            {
                throw new CFDIException(ex.Message);
            }
            catch (System.Web.Services.Protocols.SoapException ex)
            {
                throw new CFDIException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new CFDIException(ex.Message);
            }
        }
        /// <summary>
        /// Maps only the top-level message and status. No per-UUID detail is read from the reply.
        /// </summary>
        private CFDIResultadoCancelacion ParseResultadoCancelacion(WSSFCANCELA.CancelacionAsincronoResponse WSRC)
        {
            try
            {
                CFDIResultadoCancelacion resultado = new CFDIResultadoCancelacion();
                resultado.Mensaje = WSRC.mensaje;
                resultado.Status = WSRC.status;
                // StatusUUID is just the numeric status as text, for example 701 becomes "701".
                // Uuid is left empty.
                resultado.StatusUUID = WSRC.status.ToString();
                resultado.Uuid = "";

                return resultado;

            }
            catch (CFDIException ex)
            {
                throw new CFDIException(ex.Message);
            }            
        }
        /// <summary>
        /// Returns the service's date converted to local time, falling back to today's date. Only
        /// SOAP, timeout and endpoint-not-found errors become the fixed CFDIException; other
        /// exceptions reach the caller unchanged. There is no test-account switch here.
        /// </summary>
        public DateTime ObtenerFechaServidor()
        {
            DateTime? fechaServer = null;
            try
            {
                // Set before the call as a fallback value, although it is overwritten by the
                // service result on the next path.
                fechaServer = DateTime.Today;
                string url = ConfiguracionServicio.Direccion("PAC_SF.Utilerias", "https://solucionfactible.com/ws/services/Utilerias?wsdl");
                BasicHttpBinding basicHttpBinding = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(url, BasicHttpSecurityMode.Transport));
                var webServiceTest = new WSSFT_UTILS_TEST.UtileriasPortTypeClient(basicHttpBinding, new EndpointAddress(url));
                fechaServer = webServiceTest.getFecha();
                // A null reply falls back to DateTime.Today, whose Kind is Local, so the
                // ToLocalTime call below leaves it as it is.
                fechaServer = (fechaServer == null ? DateTime.Today : fechaServer);
                // A Utc value is converted to local time. An Unspecified value is also treated as
                // UTC by DateTime.ToLocalTime.
                fechaServer = fechaServer.Value.ToLocalTime();
                return Convert.ToDateTime(fechaServer);
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener la fecha del PAC.");
            }
            catch (TimeoutException ex)
            {
                string mensajeEx = ex.Message;
                throw new CFDIException("No se detectó una conexión a internet para obtener la fecha del PAC.");
            }
            catch (EndpointNotFoundException)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener la fecha del PAC.");
            }

        }
        /// <summary>
        /// Reads the contracted, used and remaining stamp counts. For the test account it returns
        /// fixed numbers without any network call.
        /// </summary>
        public CFDIResultadoTimbres Disponibles(CFDITimbradoDisponibles cfdiTimbradoDisponible)
        {
            try
            {
                CFDIResultadoTimbres resultados = new CFDIResultadoTimbres();

                if (cfdiTimbradoDisponible.Usuario == "testing@solucionfactible.com" &&
                   cfdiTimbradoDisponible.Password == "<TEST_PASSWORD>")
                {
                    // These fixed figures add up, 700 used plus 300 available equals 1000
                    // contracted, and they come back for the test account only.
                    resultados.Usados = 700;
                    resultados.Contratados = 1000;
                    resultados.Disponibles = 300;
                }
                else
                {
                    string url = ConfiguracionServicio.Direccion("PAC_SF.Utilerias", "https://solucionfactible.com/ws/services/Utilerias?wsdl");
                    BasicHttpBinding basicHttpBinding = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(url, BasicHttpSecurityMode.Transport));

                    WSSFT_UTILS_TEST.UtileriasPortTypeClient cliente =
                           new WSSFT_UTILS_TEST.UtileriasPortTypeClient(basicHttpBinding, new EndpointAddress(url));
                    
                    WSSFT_UTILS_TEST.ResponseTimbres disp = cliente.getTimbres(cfdiTimbradoDisponible.Usuario, cfdiTimbradoDisponible.Password, cfdiTimbradoDisponible.RfcEmisor);
                    // A CFDIException raised by ValidarDisponibles inside this call is not caught
                    // by this method, so it reaches the caller with its own message.
                    resultados = ParseResultadoTimbres(disp);
                }

                return resultados;
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.");
            }
            catch (TimeoutException ex)
            {
                string mensajeEx = ex.Message;
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.");
            }
            catch (EndpointNotFoundException)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.");
            }
        }
        private CFDIResultadoTimbres ParseResultadoTimbres(ResponseTimbres disp)
        {
            try
            {
                CFDIResultadoTimbres resultados = new CFDIResultadoTimbres();
                // Validation comes before field access, so a null reply throws the CFDIException
                // instead of a NullReferenceException.
                ValidarDisponibles(disp);

                resultados.Contratados = disp.contratados;
                resultados.Disponibles = disp.disponibles;
                resultados.Usados = disp.usados;

                return resultados;
            }
            catch (CFDIException ex)
            {
                throw new CFDIException(ex.Message);
            }
        }
        /// <summary>
        /// Has no try/catch, so WCF and SOAP exceptions reach the caller unwrapped rather than as
        /// CFDIException.
        /// </summary>
        public CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros)
        {
            string url = ConfiguracionServicio.Direccion("PAC_SF.Utilerias", "https://solucionfactible.com/ws/services/Utilerias?wsdl");
            BasicHttpBinding basicHttpBinding = obtenerBasicHttpBinding("TimbradoHttpEndpoint", ConfiguracionServicio.ModoSeguridad(url, BasicHttpSecurityMode.Transport));

            var webServiceTest = new WSSFT_UTILS_TEST.UtileriasPortTypeClient(basicHttpBinding, new EndpointAddress(url));

            // The search runs under the account parametros carries, as PAC_FD's does.
            return ConvertirResponseBuscar(webServiceTest.buscar(parametros.Usuario, parametros.Password, convertirParametros(parametros)));
        }
        /// <summary>
        /// Copies each search field one for one. Each *Specified flag follows the XmlSerializer
        /// convention of telling it whether to send the matching optional value, so a flag left
        /// false omits that filter even when the value is set.
        /// </summary>
        private ParametrosBuscar convertirParametros(CFDIParametrosBuscar parametros)
        {
            ParametrosBuscar webServiceParametros;
            webServiceParametros = new ParametrosBuscar()
            {
                cancelada = parametros.cancelada,
                canceladaSpecified = parametros.canceladaSpecified,
                emisorNombre = parametros.emisorNombre,
                emisorRFC = parametros.emisorRFC,
                fechaEmisionFin = parametros.fechaEmisionFin,
                fechaEmisionFinSpecified = parametros.fechaEmisionFinSpecified,
                fechaEmisionInicio = parametros.fechaEmisionInicio,
                fechaEmisionInicioSpecified = parametros.fechaEmisionInicioSpecified,
                fechaTimbradoFin = parametros.fechaTimbradoFin,
                fechaTimbradoFinSpecified = parametros.fechaTimbradoFinSpecified,
                fechaTimbradoInicio = parametros.fechaTimbradoInicio,
                fechaTimbradoInicioSpecified = parametros.fechaTimbradoInicioSpecified,
                folio = parametros.folio,
                limit = parametros.limit,
                limitSpecified = parametros.limitSpecified,
                offset = parametros.offset,
                offsetSpecified = parametros.offsetSpecified,
                receptorNombre = parametros.receptorNombre,
                receptorRFC = parametros.receptorRFC,
                serie = parametros.serie,
                uuid = parametros.uuid
            };

            return webServiceParametros;
        }
        private CFDIResponseBuscar ConvertirResponseBuscar(ResponseBuscar responseBuscar)
        {
            // The top-level fields are copied as they are. The status is not checked here, so an
            // error reply comes back as a normal result with its mensaje.
            CFDIResponseBuscar _responseBuscar = new CFDIResponseBuscar()
            {
                cantidad = responseBuscar.cantidad,
                cantidadSpecified = responseBuscar.cantidadSpecified,
                mensaje = responseBuscar.mensaje,
                status = responseBuscar.status,
                statusSpecified = responseBuscar.statusSpecified
            };

            // The list is always created, so callers get an empty list rather than null when the
            // reply has no cfdis.
            _responseBuscar.cfdis = new List<VelleLio.CFDI.Core.CFDIDatos>();

            if (responseBuscar.cfdis != null)
            {
                foreach (WSSFT_UTILS_TEST.CFDIDatos cfdi in responseBuscar.cfdis)
                {
                    // Null entries in the reply array are skipped, so the output count can be
                    // lower than the reply's array length or its cantidad.
                    if (cfdi != null)
                    {
                        VelleLio.CFDI.Core.CFDIDatos _cfdi = new VelleLio.CFDI.Core.CFDIDatos()
                        {
                            cancelado = cfdi.cancelado,
                            canceladoSpecified = cfdi.canceladoSpecified,
                            emisorNombre = cfdi.emisorNombre,
                            emisorRFC = cfdi.emisorRFC,
                            fechaCancelacion = cfdi.fechaCancelacion,
                            fechaCancelacionSpecified = cfdi.fechaCancelacionSpecified,
                            fechaEmision = cfdi.fechaEmision,
                            fechaEmisionSpecified = cfdi.fechaEmisionSpecified,
                            fechaTimbrado = cfdi.fechaTimbrado,
                            fechaTimbradoSpecified = cfdi.fechaTimbradoSpecified,
                            folio = cfdi.folio,
                            receptorNombre = cfdi.receptorNombre,
                            receptorRFC = cfdi.receptorRFC,
                            selloDigital = cfdi.selloDigital,
                            selloSAT = cfdi.selloSAT,
                            serie = cfdi.serie,
                            total = cfdi.total,
                            totalSpecified = cfdi.totalSpecified,
                            uuid = cfdi.uuid
                        };

                        _responseBuscar.cfdis.Add(_cfdi);
                    }
                }
            }

            return _responseBuscar;
        }
        #endregion

        #region Validar certificados
        /// <summary>
        /// A failing stamp status is reported as a CFDIException, which Timbrar catches and uses
        /// to retry with its own input.
        /// </summary>
        public void ValidarTimbre(dynamic cert, CFDITimbrado cfdiTimbrado = null)
        {
            if (cert.resultados.Length > 0 && cert.resultados[0] != null)
            {
                if (cert.resultados[0].status <= 200 || cert.resultados[0].status == 307)
                {
                    return;
                }
                else if (_numPeticiones <= 3)
                {
                    // Throws so that Timbrar's catch block starts a new attempt and returns its
                    // result to the caller.
                    throw new CFDIException(cert.resultados[0].mensaje, (int)cert.resultados[0].status);
                }
                else
                {
                    // This branch throws the same exception as the branch above. The limit on
                    // retries is applied only in Timbrar's catch block.
                    throw new CFDIException(cert.resultados[0].mensaje, (int)cert.resultados[0].status);
                }
            }
            else if (cert.status <= 200)
            {
                return;
            }
            else
            {
                // Only the message is attached here, with no status code.
                throw new CFDIException(cert.mensaje);
            }
        }
        /// <summary>
        /// Checks a cancellation reply in three stages: the first result's status, then the
        /// top-level status when there is no usable result, then the first result's statusUUID. A
        /// status above 201 whose message is the "already cancelled" text is treated as success,
        /// and that early return also skips the statusUUID stage.
        /// </summary>
        public void ValidarTimbre(WSSFT.CFDICancelacion cert)
        {
            if (cert.resultados.Length > 0 && cert.resultados[0] != null)
            {
                if (cert.resultados[0].status > 201)
                {
                    if (cert.resultados[0].mensaje.Equals("El folio ya se había cancelado previamente"))
                    {
                        return;
                    }
                    else
                    {
                        throw new CFDIException(cert.resultados[0].mensaje);
                    }
                }
            }
            else
            {
                if (cert.status > 201)
                {
                    // This branch is entered only when the first result is missing, so this
                    // condition always holds here and the top-level message is thrown.
                    if (cert.resultados.Length == 0 || cert.resultados[0] == null)
                    {
                        throw new CFDIException(cert.mensaje);
                    }
                    else if (cert.resultados[0].mensaje.Equals("El folio ya se había cancelado previamente"))
                    {
                        return;
                    }
                    else
                    {
                        throw new CFDIException(cert.mensaje);
                    }
                }
            }

            if (cert.resultados.Length > 0 && cert.resultados[0] != null && !String.IsNullOrEmpty(cert.resultados[0].statusUUID))
            {
                // int.Parse throws FormatException for non-numeric text. For example, a status of
                // 201 with a statusUUID of "205" passes the earlier stages but throws here.
                if (int.Parse(cert.resultados[0].statusUUID) > 202)
                {
                    throw new CFDIException(cert.resultados[0].mensaje);
                }
            }
        }
        /// <summary>
        /// Only a null reply or status 500 is rejected. Any other status, including other error
        /// codes, lets the counts through.
        /// </summary>
        public void ValidarDisponibles(ResponseTimbres disp)
        {
            if (disp == null)
            {
                throw new CFDIException("No se obtuvieron los timbres disponibles.");
            }
            else
            {
                if (disp.status == 500)
                {
                    throw new CFDIException(disp.mensaje);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a text-encoded, buffered SOAP 1.1 binding with one-minute open, close, send and
        /// receive timeouts. The nombre argument is not read; the Name property is always set to
        /// the same fixed value.
        /// </summary>
        private BasicHttpBinding obtenerBasicHttpBinding(String nombre, BasicHttpSecurityMode typeSecurity)
        {
            BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
            basicHttpBinding.Name = "TimbradoHttpsEndpoint";
            basicHttpBinding.CloseTimeout = new TimeSpan(00, 01, 00);
            basicHttpBinding.OpenTimeout = new TimeSpan(00, 01, 00);
            basicHttpBinding.ReceiveTimeout = new TimeSpan(00, 01, 00);
            basicHttpBinding.SendTimeout = new TimeSpan(00, 01, 00);
            basicHttpBinding.AllowCookies = false;
            basicHttpBinding.BypassProxyOnLocal = false;
            basicHttpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // In Buffered mode, WCF requires MaxBufferSize to equal MaxReceivedMessageSize. Both
            // are int.MaxValue, which is 2147483647.
            basicHttpBinding.MaxBufferSize = int.MaxValue;
            basicHttpBinding.MaxBufferPoolSize = 512 * 1024;
            basicHttpBinding.MaxReceivedMessageSize = 2147483647;
            basicHttpBinding.MessageEncoding = WSMessageEncoding.Text;
            basicHttpBinding.TextEncoding = System.Text.Encoding.UTF8;
            basicHttpBinding.TransferMode = TransferMode.Buffered;
            basicHttpBinding.UseDefaultWebProxy = true;

            basicHttpBinding.ReaderQuotas = new XmlDictionaryReaderQuotas();
            basicHttpBinding.ReaderQuotas.MaxDepth = 32;
            // String and array quotas match MaxReceivedMessageSize, so a large stamped CFDI is
            // not rejected while it is being read.
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            basicHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            basicHttpBinding.ReaderQuotas.MaxBytesPerRead = 4096;
            basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = 16384;

            basicHttpBinding.Security = new BasicHttpSecurity();
            // None is used for the plain-HTTP test addresses. Transport needs an https address, or
            // WCF rejects the endpoint.
            basicHttpBinding.Security.Mode = typeSecurity;

            basicHttpBinding.Security.Transport = new HttpTransportSecurity();
            basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            basicHttpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;

            // Message credentials apply only in modes that use message security, which None and
            // Transport do not. No user name credential is ever set on the clients.
            basicHttpBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;

            return basicHttpBinding;
        }
    }
}
