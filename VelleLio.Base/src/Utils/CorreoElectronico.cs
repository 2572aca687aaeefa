/*
 * Sends one HTML email at high priority through an SMTP server, using username and password
 * credentials, optional SSL and optional attachments. The sender address and the SMTP user stand
 * in for each other when one is empty. Null or empty recipients are skipped.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net;

namespace VelleLio.Base.Utils
{
	/// <summary>
	/// Clase para mandar correo.
	/// </summary>
	public class CorreoElectronico
	{
		public static void Enviar( string correoelectronico, string servidorSMTP, int puertoSMTP,
            bool SSL, string usuarioSMTP, string passwordSMTP,
			string[] para, string asunto, string mensaje, IList<Attachment> adjuntos = null,string strNombreRemitente="")
		{
            if (string.IsNullOrEmpty(correoelectronico))
            {
                correoelectronico = usuarioSMTP;
            }
            if (string.IsNullOrEmpty(usuarioSMTP))
            {
                usuarioSMTP = correoelectronico;
            }
			SmtpClient Cfg_server = new SmtpClient( servidorSMTP , puertoSMTP );
			NetworkCredential Cfg_Credential = new NetworkCredential( usuarioSMTP , passwordSMTP );
			Cfg_server.Credentials = Cfg_Credential;
            Cfg_server.EnableSsl = SSL;
			MailMessage mssg = new MailMessage();
			// Only non-empty addresses are added, each trimmed of surrounding spaces first.
			foreach( string correo in para )
			{
                if (!string.IsNullOrEmpty(correo))
                {
    				mssg.To.Add( correo.Trim() );
                }
			}
			mssg.From = new MailAddress(correoelectronico,strNombreRemitente);
			
			mssg.Subject = asunto;
			mssg.IsBodyHtml = true;
			mssg.Priority = MailPriority.High;
			// Content
			mssg.Body = mensaje;

            // se agregan los anexos
            if (adjuntos != null)
            {
                foreach (Attachment adjunto in adjuntos)
                {
                    mssg.Attachments.Add(adjunto);
                }
            }

			// send message
			Cfg_server.Send( mssg );

            // This releases the caller's attachments, so they can't be reused afterwards; it is
            // reached only when Send returns without throwing.
            mssg.Attachments.Dispose();
		}

	}
}
