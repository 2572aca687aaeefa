/*
 * Declares city access: all cities of a Pais, or the city for a postal code within an Estado.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;

	/// <summary>
	/// Contract for CiudadDAO.
	/// </summary>
	public interface ICiudadDAO
	{
		IList<Ciudad> ObtenerCiudades(Pais entityPais);
		Ciudad ObtenerCiudadPorCP(int codigoPostal, Estado entityEstado);
	}
}
