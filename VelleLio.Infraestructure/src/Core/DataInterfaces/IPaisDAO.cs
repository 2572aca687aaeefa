/*
 * Declares country access with XmlDocument create, load and save. Unlike the state contract,
 * Guardar and LimpiarXML take no name or id, and there are two saves, GuardarActualizarPais and
 * GuardarActualizarPaisSL.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	/// <summary>
	/// Contract for PaisDAO.
	/// </summary>
	public interface IPaisDAO
	{
		void Guardar(XmlDocument doc);
		void Crear(string nombre, string nodoPrincipal);
		XmlDocument Cargar(string nombre);
		IList<Pais> ObtenerPaises();
		Pais ObtenerPaisPorId(int Id);
		void GuardarActualizarPaisSL(Pais entity);
		Pais ObtenerPaisPorNombre(string nombrePais);
		void GuardarActualizarPais(Pais entity);
		void EliminarPais(Pais entity);
		void LimpiarXML();
	}
}
