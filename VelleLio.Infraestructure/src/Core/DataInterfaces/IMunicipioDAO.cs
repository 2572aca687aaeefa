/*
 * Declares municipality access: all municipalities of a Pais, or the one for a postal code within
 * an Estado.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;

	/// <summary>
	/// Contract for MunicipioDAO.
	/// </summary>
	public interface IMunicipioDAO
	{
		IList<Municipio> ObtenerMunicipios(Pais entityPais);
		Municipio ObtenerMunicipioPorCP(int codigoPostal, Estado entityEstado);
	}
}
