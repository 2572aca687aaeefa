/*
 * Thin front end to the WsVerifica client. It reads an XML file after checking that it exists, or
 * passes bytes or a QR text straight to the service and returns the service's answer. Every
 * exception, including a missing file, is rethrown as a new plain Exception carrying only the
 * original message.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Security;
using System.Xml.Schema;
using QuasaRo;
using QuasaRo.CFDv32;
using QuasaRo.mx.cfdis.ws2014.valida;
using QuasaRo.Utilerias.SelloDigital;

namespace QuasaRo.Utilerias.Validador
{
    public class Verificador
    {
        public ResultadoVerificacion ValidaXml(string rutaXml)
        {
            try
            {
                if (System.IO.File.Exists(rutaXml))
                {
                    byte[] xmlFile = System.IO.File.ReadAllBytes(rutaXml);
                    return ValidaXml(xmlFile);
                }
                else
                {
                    // Thrown inside the try, so it is caught below and rethrown with the same
                    // message.
                    throw new Exception("El archivo especificado no existe");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string VerificaQr(string cadenaQr)
        {
            try
            {
                WsVerifica aValida = new WsVerifica();
                // Returns the service's string unchanged.
                return aValida.VerificaQr(cadenaQr);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public ResultadoVerificacion ValidaXml(byte[] xmlBytes)
        {
            try
            {
                WsVerifica aValida = new WsVerifica();
                return aValida.VerificaXml(xmlBytes);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
