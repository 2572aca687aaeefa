using System.Web.Mvc;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Services;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>The help texts of the screens' controls (Config\AyudaControles.config).</summary>
    public class ConfigController : ControladorBase
    {
        /// <summary>The screen's controls as &lt;Control&gt; elements, which the client wraps in &lt;Controles&gt;; nothing for an unknown screen.</summary>
        public JsonDataResult ObtenerAyudaPantallaSL(string pantalla)
        {
            return Responder(() => new ServiciosAyudaControl().ObtenerAyudaPantallaSL(pantalla) ?? "");
        }

        [HttpPost]
        public JsonDataResult GuardarAyuda(string pantalla, string idControl, string textoAyuda)
        {
            return Responder(() =>
            {
                new ServiciosAyudaControl().GuardarAyuda(pantalla, idControl, textoAyuda);
                return JsonManager.CreateJSONMessage(true, "", "");
            });
        }
    }
}
