// Replacement for MessagingToolkit.QRCode (not served by any registry), with only the members the project calls:
// QRCodeEncoder.Encode returns the QR code of a text as a Bitmap, encoded by the served QRCoder package.
using System.Drawing;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public Bitmap Encode(string content)
        {
            using (var generador = new QRCodeGenerator())
            using (var datos = generador.CreateQrCode(content, QRCodeGenerator.ECCLevel.M))
            using (var codigo = new QRCoder.QRCode(datos))
            {
                return codigo.GetGraphic(4);
            }
        }
    }
}

namespace MessagingToolkit.QRCode.Codec.Data
{
}
