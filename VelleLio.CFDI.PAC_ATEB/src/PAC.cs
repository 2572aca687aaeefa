/*
 * Implements IPAC by handing stamping, cancelling and remaining-stamp queries to QuasaRo.Fachadas
 * facade objects. Timbrar writes the CFDI bytes to a fixed file, asks the facade to stamp that
 * file, then builds its result from the facade's unzipped response and timbre fields. Timbrar and
 * Cancelar share _nivelPeticion and _numPeticiones: the outermost call resets the attempt count,
 * and each CFDIException starts a recursive retry until the count passes 3. SOAP, timeout and
 * endpoint-not-found errors become a CFDIException with a fixed connectivity message, and other
 * exceptions are rewrapped with their own message.
 */
using System;
using System.Text;
using System.Xml;
using VelleLio.CFDI.Core.Interfaces;
using System.Web.Services.Protocols;
using System.ServiceModel;
using VelleLio.CFDI.Core;

namespace VelleLio.CFDI.PAC_ATEB
{
    public class PAC : IPAC
    {
        /// <summary>
        /// Attempts made within one outermost Timbrar or Cancelar call; it is zeroed only when that
        /// call enters at depth 0.
        /// </summary>
        private int _numPeticiones = 0;
        private bool hayError = false;
        /// <summary>
        /// Recursion depth of Timbrar and Cancelar: raised on entry, lowered in finally, so it is
        /// back at 0 once the outermost call returns or throws.
        /// </summary>
        private int _nivelPeticion = 0;

        /// <summary>
        /// Encodes the text as UTF-8 bytes and loads them through a memory stream, so XmlDocument
        /// reads bytes rather than a string.
        /// </summary>
        private static XmlDocument StringToXMLParse(string strXml)
        {
            XmlDocument oDoc = new XmlDocument();

            //Convert string to byte array 
            byte[] byteArray = Encoding.UTF8.GetBytes(strXml);

            // create a new memory stream that wraps the byte array -- you can also read
            // from any stream object directly
            System.IO.MemoryStream oStream = new System.IO.MemoryStream(byteArray);

            //explicitly flush the stream - all written data is forced into memory this
            oStream.Flush();

            //reset stream pointer to 0
            oStream.Position = 0;

            // now point this stream to the XML DOM document and load it
            oDoc.Load(oStream);

            //Close stream after the Retrieved file passes into the Dom Document.
            oStream.Close();
            oStream = null;

            return oDoc;
        }

        public CFDIResultadoCertificacion Timbrar(CFDITimbrado cfdiTimbrado)
        {
            // Post-increment tests the old value, so only the outermost call (old value 0) resets
            // the counter, while retries keep counting.
            if (_nivelPeticion++ == 0)
            {
                _numPeticiones = 0;
            }
            try
            {
                CFDIResultadoCertificacion resultado = new CFDIResultadoCertificacion();
                // Trace: the first attempt makes the count 1 and each failure recurses, so counts
                // 2, 3 and 4 follow; a failure at count 4 is rethrown, giving four attempts in
                // total.
                _numPeticiones++;
                QuasaRo.Fachadas.GeneradorV32 nGeneradorV32 = new QuasaRo.Fachadas.GeneradorV32();
                var xml = Encoding.UTF8.GetString(cfdiTimbrado.Cfdi);
                // One fixed file in the application base directory; it is deleted and rewritten on
                // each call, because the facade takes a path rather than the XML text.
                string filePath = AppDomain.CurrentDomain.BaseDirectory + @"xmlTimbrar.xml";

                string[] lines = new string[] { xml };
                if (System.IO.File.Exists(filePath))
                    System.IO.File.Delete(filePath);

                System.IO.File.WriteAllLines(filePath, lines);

                // A false result turns the facade's MensajeError into a CFDIException, which the
                // first catch below handles by retrying.
                if (!nGeneradorV32.P09TimbrarDocumento(filePath, false, false))
                    throw new CFDIException(nGeneradorV32.MensajeError);

                var retval = Encoding.UTF8.GetString(nGeneradorV32.XmlUnZipRespuestaPac);
                XmlDocument xmlDoc = new XmlDocument();
                // Strips only this exact BOM-plus-declaration prefix; a declaration spelled any
                // other way stays in the string.
                xmlDoc.LoadXml(retval.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?>",string.Empty));

                // local-name() matches the elements whatever their namespace prefix; if the node
                // is absent, the null dereference lands in the general catch and is rethrown
                // without a retry.
                var TFDVersion = xmlDoc.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").Attributes["version"].Value.ToString();

                resultado.CadenaOriginal = string.Empty;
                resultado.CertificadoSAT = nGeneradorV32.Tfd.noCertificadoSAT;
                UTF8Encoding encoding = new UTF8Encoding();
                // The declaration was removed above, so the returned bytes hold only the
                // document's root markup.
                resultado.CfdiTimbrado = encoding.GetBytes(xmlDoc.InnerXml);
                resultado.FechaTimbrado = nGeneradorV32.Tfd.FechaTimbrado;
                resultado.Mensaje = "ok";
                resultado.QrCode = null;
                resultado.SelloSAT = nGeneradorV32.Tfd.selloSAT;
                resultado.Status = 1;
                resultado.Uuid = nGeneradorV32.Tfd.UUID;
                resultado.VersionTFD = TFDVersion;

                return resultado;
            }
            catch (CFDIException ex)
            {
                // A CFDIException thrown by the nested retry leaves this catch block rather than
                // being caught by it again, so once the count passes 3 the last message reaches
                // the caller.
                hayError = true;

                // The outermost Timbrar or Cancelar call resets the counter, so each call sees the
                // first attempt plus retries while the count is 1, 2 or 3.
                if (_numPeticiones <= 3)
                    return Timbrar(cfdiTimbrado);
                else
                    throw new CFDIException(ex.Message);
            }
            catch (SoapException)
            {
                hayError = true;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (System.TimeoutException timeEx)
            {
                // Unlike the SOAP case, timeouts and missing endpoints leave hayError unchanged,
                // and their original message is dropped.
                var mensaje = timeEx.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (System.ServiceModel.EndpointNotFoundException endEx)
            {
                var mensaje = endEx.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (Exception ex)
            {
                hayError = true;
                throw new CFDIException(ex.Message);
            }
            finally
            {
                // Runs after a recursive retry returns as well, so each level lowers the depth
                // exactly once.
                _nivelPeticion--;
            }
        }

        public CFDIResultadoCancelacion Cancelar(CFDITimbradoCancelar cfdiTimbradoCancelar)
        {
            if (_nivelPeticion++ == 0)
            {
                _numPeticiones = 0;
            }
            try
            {
                CFDIResultadoCancelacion resultado = new CFDIResultadoCancelacion();
                _numPeticiones++;
                QuasaRo.Fachadas.GeneradorV32 nGeneradorV32 = new QuasaRo.Fachadas.GeneradorV32();

                // Only the first UUID is sent; an empty or null Uuids array fails here and is
                // rewrapped by the general catch without a retry.
                if (!nGeneradorV32.P99CancelarDocumento(cfdiTimbradoCancelar.RfcEmisor, cfdiTimbradoCancelar.Uuids[0], cfdiTimbradoCancelar.DerCertCSD, cfdiTimbradoCancelar.DerKeyCSD, cfdiTimbradoCancelar.ContrasenaCSD))
                    throw new CFDIException(nGeneradorV32.MensajeError);

                resultado.Mensaje = "Cancelado correctamente";
                resultado.Status = 1;
                resultado.Uuid = cfdiTimbradoCancelar.Uuids[0];

                return resultado;
            }
            catch (CFDIException ex)
            {
                hayError = true;

                // Same retry scheme as Timbrar, and it uses the same counter, which the outermost
                // call of either method resets.
                if (_numPeticiones <= 3)
                    return Cancelar(cfdiTimbradoCancelar);
                else
                    throw new CFDIException(ex.Message);
            }
            catch (SoapException)
            {
                hayError = true;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (System.TimeoutException timeEx)
            {
                var mensaje = timeEx.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (System.ServiceModel.EndpointNotFoundException endEx)
            {
                var mensaje = endEx.Message;
                throw new CFDIException("No se detectó una conexión a internet para poder Timbrar el Comprobante.");
            }
            catch (Exception ex)
            {
                hayError = true;
                throw new CFDIException(ex.Message);
            }
            finally
            {
                _nivelPeticion--;
            }
        }

        public DateTime ObtenerFechaServidor()
        {
            // Takes the local machine clock; no service is queried.
            return DateTime.Now;
        }

        public CFDIResultadoTimbres Disponibles(CFDITimbradoDisponibles cfdiTimbradoDisponible)
        {
            try
            {
                QuasaRo.Fachadas.UtileriasWs wsDisponibles = new QuasaRo.Fachadas.UtileriasWs();
                // The service replies with '|'-separated fields, and the first field is a status
                // code.
                string[] respuesta = wsDisponibles.GetIdPlanTimbresRestantes(cfdiTimbradoDisponible.RfcEmisor).Split(System.Convert.ToChar("|"));
                CFDIResultadoTimbres resultado = new CFDIResultadoTimbres();

                // Example: "1|..." sets all three counts to int.MaxValue; "2|150" gives
                // Disponibles 150 with Usados and Contratados 0; any other code returns the counts
                // at their defaults.
                if (string.Equals(respuesta[0], "1"))
                {
                    resultado.Usados = int.MaxValue;
                    resultado.Contratados = int.MaxValue;
                    resultado.Disponibles = int.MaxValue;
                }
                else
                {
                    if (string.Equals(respuesta[0], "2"))
                    {
                        resultado.Usados = 0;
                        resultado.Contratados = 0;
                        // A "2" reply with no second field, or one that is not a number, throws
                        // here, and that exception is not among those caught below, so it reaches
                        // the caller unwrapped.
                        resultado.Disponibles = long.Parse(respuesta[1]);
                    }
                }

                return resultado;
            }
            catch (SoapException)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.");
            }
            catch (TimeoutException timeEx)
            {
                var mensaje = timeEx.Message;
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.");
            }
            catch (EndpointNotFoundException)
            {
                throw new CFDIException("No se detectó una conexión a internet para obtener los Timbres disponibles.");
            }
        }

        public CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros)
        {
            // Searching is not done here; callers always receive null.
            return null;
        }

    }
}
