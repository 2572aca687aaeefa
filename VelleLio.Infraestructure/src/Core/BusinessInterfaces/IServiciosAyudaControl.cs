using System.Xml;

namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
    /// <summary>
    /// Interface que contiene los métodos para la clase ServiciosAyudaControl
    /// </summary>
    public interface IServiciosAyudaControl
    {
        /// <summary>
        /// Creates the screen or control entry when it is missing and otherwise updates its help
        /// text and change date.
        /// </summary>
        void GuardarAyuda(string pantalla, string idControl, string textoAyuda);
        XmlNodeList ObtenerAyudaPantalla(string pantalla);
        string ObtenerAyudaPantallaSL(string pantalla);
    }
}
