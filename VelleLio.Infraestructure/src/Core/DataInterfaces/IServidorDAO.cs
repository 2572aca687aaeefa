/*
 * Data-access counterpart of the server service, with the same two methods returning
 * ConsultaGenerica or Servidor lists.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;

	/// <summary>
	/// Contract for ServidorDAO.
	/// </summary>
	public interface IServidorDAO
	{
		IList<ConsultaGenerica> ObtenerListaServidoresSL();
		IList<Servidor> ObtenerListaServidores();
	}
}
