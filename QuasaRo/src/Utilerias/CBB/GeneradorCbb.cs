using System;
using System.Globalization;
using System.IO;
using QRCoder;

namespace QuasaRo.Utilerias.CBB
{
    /// <summary>Image formats the CBB is written in.</summary>
    public enum FormatoCbb
    {
        Svg
    }

    /// <summary>
    /// The CBB (the SAT's two-dimensional barcode of a CFDI, a QR code of "?re=..&amp;rr=..&amp;tt=..&amp;id=..")
    /// written as an image file.
    /// </summary>
    public class GeneradorCbb
    {
        public string MensajeError { get; private set; }

        /// <summary>
        /// The text the CBB carries, by the SAT's rule: issuer and receiver RFC, the total with ten integer and six
        /// decimal digits, and the UUID.
        /// </summary>
        public string GenerarCadenaCbb(decimal total, string rfcEmisor, string rfcReceptor, string uuid)
        {
            return string.Format("?re={0}&rr={1}&tt={2}&id={3}", rfcEmisor, rfcReceptor,
                total.ToString("0000000000.000000", CultureInfo.InvariantCulture), uuid);
        }

        public bool GuardarCbb(string cadenaCbb, string ruta, FormatoCbb formato)
        {
            if (string.IsNullOrEmpty(cadenaCbb))
            {
                MensajeError = "No hay cadena para el código de barras bidimensional.";
                return false;
            }
            try
            {
                using (var generador = new QRCodeGenerator())
                using (var datos = generador.CreateQrCode(cadenaCbb, QRCodeGenerator.ECCLevel.M))
                {
                    File.WriteAllText(ruta, new SvgQRCode(datos).GetGraphic(5));
                }
                return true;
            }
            catch (Exception ex)
            {
                MensajeError = ex.Message;
                return false;
            }
        }
    }
}
