/*
 * Declares retrieval of the server list, either as ConsultaGenerica rows or as Servidor entities.
 */
namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
	using System.Collections.Generic;

	public interface IServiciosServidor
	{
		IList<ConsultaGenerica> ObtenerListaServidoresSL();
		IList<Servidor> ObtenerListaServidores();
	}
}
