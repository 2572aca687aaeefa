using Spring.Context.Support;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>Countries, states, municipalities and cities (Config\Paises.config and the files it names), also by postal code.</summary>
    public class CodigoPostalController : ControladorBase
    {
        private static IServiciosCodigoPostal Servicios
        {
            get { return (IServiciosCodigoPostal)ContextRegistry.GetContext().GetObject("ServiciosCodigoPostal"); }
        }

        public JsonDataResult ObtenerPaises()
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerPaises()));
        }

        public JsonDataResult ObtenerEstados(int pais)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerEstados(pais)));
        }

        public JsonDataResult ObtenerMunicipios(int pais)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerMunicipios(Servicios.ObtenerPaisPorId(pais))));
        }

        public JsonDataResult ObtenerCiudades(int pais)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerCiudades(Servicios.ObtenerPaisPorId(pais))));
        }

        public JsonDataResult ObtenerEstadoPorCP(int pais, int codigoPostal)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Estado(pais, codigoPostal)));
        }

        public JsonDataResult ObtenerMunicipioPorCP(int pais, int codigoPostal)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerMunicipioPorCP(codigoPostal, Estado(pais, codigoPostal))));
        }

        public JsonDataResult ObtenerCiudadPorCP(int pais, int codigoPostal)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerCiudadPorCP(codigoPostal, Estado(pais, codigoPostal))));
        }

        /// <summary>The state whose postal-code range holds the code, with its country (which names the files).</summary>
        private static Estado Estado(int pais, int codigoPostal)
        {
            return Servicios.ObtenerEstadoPorCP(codigoPostal, Servicios.ObtenerPaisPorId(pais));
        }
    }
}
