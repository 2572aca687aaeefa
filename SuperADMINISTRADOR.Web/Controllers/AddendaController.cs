using VelleLio.Base.View;
using VelleLio.Infraestructure.Data;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>The addendas a comprobante can carry (CFD\Addendas\Addenda_*.xml).</summary>
    public class AddendaController : ControladorBase
    {
        public JsonDataResult ObtenerAddendas()
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(new AddendaDAO().ObtenerAddendas()));
        }

        public JsonDataResult ObtenerAddenda(string nombreAddenda)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(new AddendaDAO().ObtenerAddenda(nombreAddenda)));
        }
    }
}
