/*
 * Declares the postal-code service for countries, states, municipalities and cities. The lookups
 * narrow step by step: a state is found by postal code within a Pais, and a municipality or city
 * by postal code within that Estado, so callers resolve the Estado first. Postal codes are ints,
 * so leading zeros are not kept.
 */
namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
	using System.Collections.Generic;

	public interface IServiciosCodigoPostal
	{
		IList<Pais> ObtenerPaises();
		Pais ObtenerPaisPorId(int id);
		void EliminarPais(int idPais);
		Pais ObtenerPaisPorNombre(string nombrePais);
		void GuardarActualizarPaisesSL(IList<Pais> paises);
		void GuardarActualizarEstadosSL(IList<EstadoPais> estados, int pais);
		void GuardarActualizarEstados(System.Array paises, int pais);
		void EliminarEstado(int idEstado, int idPais);
		IList<EstadoPais> ObtenerEstados(int pais);
		Estado ObtenerEstadoPorCP(int codigoPostal, Pais entityPais);
		void GuardarActualizarPaises(System.Array paises);
		Estado ObtenerEstadoPorNombre(string nombreEstado, int idPais);
		IList<Municipio> ObtenerMunicipios(Pais entityPais);
		Municipio ObtenerMunicipioPorCP(int codigoPostal, Estado entityEstado);
		IList<Ciudad> ObtenerCiudades(Pais entityPais);
		Ciudad ObtenerCiudadPorCP(int codigoPostal, Estado entityEstado);
	}
}
