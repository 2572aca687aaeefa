using System.Drawing;
using MessagingToolkit.QRCode;
using MessagingToolkit.QRCode.Codec;

namespace VelleLio.CFD.Generadores
{
	public class GeneradorQRCode
	{
		/// <summary>
		/// Genera un codigo QRCode que apunta al repositorio del SAT
		/// </summary>
		/// <param name="uuid">Folio Fiscal asignado por el PAC</param>
		/// <returns>Imagen generada con la liga al SAT</returns>
		public static Image GenerarQRCode(string rfcEmisor, string rfcReceptor, string totalComprobante, string uuid)
		{
			// Values are inserted as given, in the fixed order re, rr, tt, id, so the caller
			// formats the total. For example, E, R, 100.00 and U give ?re=E&rr=R&tt=100.00&id=U.
			string urlSAT = string.Format("?re={0}&rr={1}&tt={2}&id={3}", rfcEmisor, rfcReceptor, totalComprobante, uuid);
			QRCodeEncoder codificador = new QRCodeEncoder();
			Bitmap imagen = codificador.Encode(urlSAT);
			return imagen;
		}
   }

}
