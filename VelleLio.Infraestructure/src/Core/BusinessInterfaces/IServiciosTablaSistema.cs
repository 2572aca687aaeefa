/*
 * Declares the service for inspecting database tables and moving their contents as CSV: listing
 * tables and columns, exporting and loading table content, and importing catalogs.
 */
namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
	using System.Collections.Generic;
	using System.Data;
	using VelleLio.Base.Sockets;

	/// <summary>
	/// Contract for ServiciosTablaSistema service.
	/// </summary> 
	public interface IServiciosTablaSistema
	{
		DataTable ObtenerColumnasTodasTablas(string Conn);
		IList<TablaSistema> BuscarTablas(string connectionString = "");
		DataTable ObtenerColumnas(string Conn, TablaSistema entity);
		string CrearArchivoCSVContenidoTabla(TablaSistema entity);
		string ObtenerArchivoTabla(IList<TablaSistema> tablas, string esCatalogo, int catalogo);
		string ObtenerNombreRandom();
		void CargarContenidoTabla(TablaSistema entity, EnumTipoAccionImportarTabla tipoAccion);
		void CargarPredefinidoTabla(TablaSistema entity);
		/// <summary>
		/// Predefinido, ErrorLog and Registros are read-write properties of the contract, so they
		/// belong to the service instance rather than to any one call's return value.
		/// </summary>
		bool Predefinido { get; set; }
		string ErrorLog { get; set; }
		string Registros { get; set; }
		/// <summary>
		/// Every parameter after csvFile is optional, and _socket defaults to null, so a call may
		/// pass only the catalog type and the CSV string.
		/// </summary>
		void ImportarCatalogo(int tipoCatalogo, string csvFile, SocketImportacionCatalogo _socket = null, string fechaAplicacion = "", bool noEliminarRegistros = false, bool SoloEliminarRegistros = false);
		/// <summary>
		/// The column layout comes as a non-generic ArrayList, so its element types are not checked
		/// at compile time, and the CSV column delimiter is passed explicitly.
		/// </summary>
		string CrearArchivoCSVContenidoTablaLayout(TablaSistema entity, int catalogo, System.Collections.ArrayList LayoutColumnas, string delimeterColCSV);
		bool ExisteTabla(string conn, string nombreTabla);
		DataTable ObtenerTablasRelacionadas(string connectionString);
	}
}
