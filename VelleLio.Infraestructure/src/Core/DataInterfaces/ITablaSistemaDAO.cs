/*
 * Declares table access by connection string or TablaSistema entity: columns, full or selective
 * data, an empty table shape, and row insert and update.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;
	using System.Data;

	/// <summary>
	/// Contract for TablaSistemaDAO.
	/// </summary>
	public interface ITablaSistemaDAO
	{
		DataTable ObtenerColumnasTodasTablas(string Conn);
		IList<TablaSistema> BuscarTablas(string connectionString);
		DataTable ObtenerColumnas(string Conn, TablaSistema entity);
		DataTable ObtenerDatosTabla(TablaSistema entity);
		DataTable ObtenerDatosSelectivosTabla(TablaSistema entity, int catalogo);
		DataTable ObtenerTablaVacia(TablaSistema entity);
		/// <summary>
		/// Insert takes a Predefinido flag that update lacks. Both get the row as a DataRow and the
		/// column list as a single string.
		/// </summary>
		void InsertarRegistroTabla(TablaSistema entity, DataRow dr, string Columnas, bool Predefinido);
		void ActualizarRegistroTabla(TablaSistema entity, DataRow dr, string Columnas);
		bool ExisteTabla(string conn, string nombreTabla);
		DataTable ObtenerTablasRelacionadas(string connectionString);
		DataTable ObtenerDatosTablaQuery(string SQL);
	}
}
