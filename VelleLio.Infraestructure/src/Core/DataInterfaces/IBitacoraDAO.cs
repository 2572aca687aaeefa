namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	/// <summary>
	/// Contract for BitacoraDAO.
	/// </summary>
	public interface IBitacoraDAO
	{
		/// <summary>
		/// The connection string is passed per call rather than held by the DAO.
		/// </summary>
		void GrabarBitacora(Bitacora b, string cadenaConexion);
	}
}
