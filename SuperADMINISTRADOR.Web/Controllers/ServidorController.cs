using VelleLio.Base.View;
using VelleLio.Infraestructure.Data;
using VelleLio.Infraestructure.Services;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>
    /// The SQL Server instances of the network (ServiciosServidor, through SqlDataSourceEnumerator, which broadcasts on
    /// the network: it is never called here).
    /// </summary>
    public class ServidorController : ControladorBase
    {
        public JsonDataResult ObtenerListaServidoresSL()
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(new ServiciosServidor(new ServidorDAO()).ObtenerListaServidoresSL()));
        }
    }
}
