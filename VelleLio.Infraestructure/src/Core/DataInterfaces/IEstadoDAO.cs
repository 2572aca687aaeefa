/*
 * Declares state access by country, name or postal code, plus save and delete, and loading or
 * saving an XmlDocument by name.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	/// <summary>
	/// Contract for EstadoDAO.
	/// </summary>
	public interface IEstadoDAO
	{
		IList<Estado> ObtenerEstados(Pais entityPais);
		void LimpiarXML(int idPais);
		void EliminarEstado(Estado entity);
		void GuardarActualizarEstado(Estado entity);
		Estado ObtenerEstadoPorNombre(string nombreEstado, int idPais);
		Estado ObtenerEstadoPorCP(int codigoPostal, Pais entityPais);
		XmlDocument Cargar(string nombre);
		void Guardar(XmlDocument doc, string nombreDoc);
	}
}
