/*
 * Declares user messaging: send text to a user with the sender's id and name, read a user's
 * messages, and delete a given message list.
 */
namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
	using System.Collections.Generic;

	public interface IServiciosMensaje
	{
		void EnviarMensaje(string mensaje, int idUsuario, int usuarioEnvia, string nombreUsuarioEnvia);
		IList<Mensaje> LeerMensaje(int idUsuario);
		void EliminarMensajesUsuario(IList<Mensaje> mensajesEnviar);
	}
}
