namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;

	/// <summary>
	/// Contract for AddendaDAO.
	/// </summary>
	public interface IAddendaDAO
	{
		/// <summary>
		/// Looks up a single addenda by its name.
		/// </summary>
		Addenda ObtenerAddenda(string nombreAddenda);
		IList<Addenda> ObtenerAddendas();
	}
}
