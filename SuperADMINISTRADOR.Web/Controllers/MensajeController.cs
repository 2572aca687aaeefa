using System.Web.Mvc;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Services;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>Messages between users (ServiciosMensaje keeps them in memory).</summary>
    public class MensajeController : ControladorBase
    {
        private ServiciosMensaje Servicios { get { return new ServiciosMensaje(Session == null ? "" : Session.SessionID); } }

        [HttpPost]
        public JsonDataResult EnviarMensaje(string mensaje, int idUsuario, int usuarioEnvia, string nombreUsuarioEnvia)
        {
            return Responder(() =>
            {
                Servicios.EnviarMensaje(mensaje, idUsuario, usuarioEnvia, nombreUsuarioEnvia);
                return JsonManager.CreateJSONMessage(true, "", "");
            });
        }

        public JsonDataResult LeerMensaje(int idUsuario)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.LeerMensaje(idUsuario)));
        }

        [HttpPost]
        public JsonDataResult EliminarMensajesUsuario(int idUsuario)
        {
            return Responder(() =>
            {
                Servicios.EliminarMensajesUsuario(idUsuario);
                return JsonManager.CreateJSONMessage(true, "", "");
            });
        }
    }
}
