/*
 * Declares the low-level database contract: creating, restoring, backing up, renaming, merging and
 * patching databases, building connection strings, running caller-supplied SQL, writing the
 * Bitacora log, and inserting accounting movement headers and details. There are two kinds of
 * method. Most take a connection string or a BaseDatos entity. Others take an SqlTransaction, so
 * their work runs on that transaction's connection and stands or falls with the caller's other
 * writes in it.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using VelleLio.Base.Sockets;

	/// <summary>
	/// Contract for BaseDatosDAO.
	/// </summary>
	public interface IBaseDatosDAO
	{
		void ActualizarDiferenciaDetalleMovimientoCXCAbono(long idMovimientoDetalle, decimal diferencia, SqlTransaction trans);
		string ObtenerClaveAccesoUsuario(int idUsuario, string cadenaConexion);
		/// <summary>
		/// This insert and the other detail inserts here take their values as a List&lt;string&gt;
		/// rather than as typed arguments, so numbers and dates must already be text. Each returns
		/// a long and runs on the passed transaction.
		/// </summary>
		long InsertarDetalleMovimientoCXCAbono(List<string> pm, SqlTransaction trans);
		long InsertarDetalleMovimientoCXPCargo(List<string> pm, SqlTransaction trans);
		long InsertarDetalleMovimientoCXPCargoTeso(List<string> pm, SqlTransaction trans);
		long InsertarDetalleMovimientoTesoreriaEgreso(List<string> pm, SqlTransaction trans);
		long InsertarDetalleMovimientoCXC(List<string> pm, SqlTransaction trans);
		/// <summary>
		/// The three header inserts share one signature: idemp, idSuc, anio, mes, idTipoPoliza and
		/// clave as ints, with fecha passed as a string rather than a DateTime.
		/// </summary>
		void InsertarCabeceraMovimientoCXC(int idemp, int idSuc, int anio, int mes, int idTipoPoliza, int clave, string fecha, SqlTransaction trans);
		void InsertarCabeceraMovimientoCXP(int idemp, int idSuc, int anio, int mes, int idTipoPoliza, int clave, string fecha, SqlTransaction trans);
		void InsertarCabeceraMovimientoTesoreria(int idemp, int idSuc, int anio, int mes, int idTipoPoliza, int clave, string fecha, SqlTransaction trans);
		DataTable ObtenerIdsEmpresas(string conn);
		/// <summary>
		/// Runs whatever SQL text the caller passes against conn, so the caller builds the
		/// filtering for the list.
		/// </summary>
		DataTable ObtenerListaBitacora(string conn, string sql);
		DataTable ObtenerCatalogosBitacora();
		/// <summary>
		/// usarTransaccion defaults to true, so a call with two arguments asks for the
		/// transactional path and false must be passed to skip it.
		/// </summary>
		void GrabarBitacora(string conn, Bitacora b, bool usarTransaccion = true);
		string ObtenerNombreEmpresa(string conn, int id);
		string ObtenerNombreSucursal(string conn, int id);
		string ObtenerNombreUsuario(string conn, int id);
		void ActualizarUltimoUsuarioLogin(string conn, int idEmpresa, int idSucursal, string ip);
		void EliminarUltimoUsuarioLogin(string conn, string ip);
		void GrabarUltimoUsuarioLogin(string conn, string query);
		DataTable ObtenerUltimoUsuarioLogin(string conn, string ip);
		object EstadoBaseDatos(string conn);
		int ExisteRegistroTabla(string sql, string cadenaConexion);
		int ObtenerClaveMaximaCliente(string conn);
		/// <summary>
		/// The SQL that removes relations is supplied by the caller and runs on the given
		/// transaction together with the deletion of the id.
		/// </summary>
		void EliminarEmpresaSucursal(int id, string sqlEliminaRelaciones, SqlTransaction sqlTrans, string entidad);
		bool ExisteBaseDatos(BaseDatos entity);
		string ObtenerVersionActualBaseDatos(BaseDatos entity);
		void EliminarBaseDatos(BaseDatos entity);
		bool VerificarAccesoServidor(BaseDatos entity);
		void CrearBaseDatos(BaseDatos entity);
		void CrearTablas(BaseDatos entity, string ruta);
		void CrearVersion(BaseDatos entity);
		void CrearRelaciones(BaseDatos entity, string ruta);
		string ObtenerDirectorioFisicoSQL(BaseDatos entity);
		void RespaldarBaseDatos(BaseDatos entity);
		void ExecuteNonQuery(string Conn, string SQLQuery);
		/// <summary>
		/// This overload takes a connection string, and the next runs the query on an existing
		/// SqlTransaction. Note that the order differs: Conn comes first here, trans comes first
		/// there.
		/// </summary>
		DataTable ObtenerDataTable(string Conn, string SQLQuery);
		DataTable ObtenerDataTable(SqlTransaction trans, string query);
		object ObtenerDiversos(int idEmp, int idSuc, string nombre, SqlTransaction sqlTrans);
		void RenombrarBaseDatos(BaseDatos entity, string NuevoNombre, string NombreAnterior);
		string CrearConexionBaseDatos(BaseDatos entity);
		string CrearConexionServidor(BaseDatos entity);
		IList<BaseDatos> ObtenerListaBaseDatosServidor(string conn);
		string ObtenerNombreBaseDatos(string Conn);
		void RestaurarBaseDatos(BaseDatos entity, string rutaArchivo);
		void LimpiarPoolConexiones();
		BaseDatos ObtenerBaseDatosEntidad(string Conn);
		string ObtenerVersionBaseDatos(BaseDatos entity);
		BaseDatos ObtenerConexionesActivas(BaseDatos entity);
		int ObtenerTotalParches(BaseDatos entity, string ruta, EnumTipoParche tipoParche);
		/// <summary>
		/// Takes two percentages as doubles and returns a double. The socket is required, and the
		/// callback cb defaults to null. ObtenerTotalParches takes the same entity, path and
		/// EnumTipoParche.
		/// </summary>
		double EjecutarParches(BaseDatos entity, string ruta, EnumTipoParche tipoParche, double porcentajeGlobal, double porcentajeActividad, SocketReparacionBaseDatos socketReparacion, System.EventHandler cb = null);
		void AplicarFiltrosBaseDatos(BaseDatos entity, int iempresa, int isucursal, string scomando);
		DataTable ObtenerSucursalesBaseDatos(BaseDatos entity, string conn);
		/// <summary>
		/// tipo defaults to 1 when omitted.
		/// </summary>
		DataTable ObtenerSeriesBaseDatos(BaseDatos entity, string conn, int tipo = 1);
		/// <summary>
		/// GuardarBaseDatosId takes (id, conn) while CambiarBaseDatosId takes (conn, id). Both are
		/// strings, so swapped arguments still compile.
		/// </summary>
		void GuardarBaseDatosId(string id, string conn);
		string ObtenerBaseDatosId(string conn);
		DataTable ObtenerCfdsEmpresaSucursal(string conn, int empresa, int sucursal, int tipoCfd, SqlTransaction sqlTans);
		/// <summary>
		/// Same signature as ExisteTabla in ITablaSistemaDAO and IServiciosTablaSistema.
		/// </summary>
		bool ExisteTabla(string conn, string nombreTabla);
		DataTable ObtenerEmpresaSucursalPorIdDocumento(string conn, long idDoc, SqlTransaction sqlTrans);
		void CambiarBaseDatosId(string conn, string id);
		Dictionary<string, object> ObtenerConfiguracionRespaldarInformacion(BaseDatos entity);
		Dictionary<string, object> ObtenerConfiguracionRutasRespaldarInformacion(BaseDatos entity);
		/// <summary>
		/// iEmpresa, iSucursal and idocto come back through out parameters, so all three are
		/// assigned by one call. trans is optional and defaults to null.
		/// </summary>
		void ObtenerDatosXMLComprobanteInterfaz(int tipo, string conn, long idDoc, string serie, long numApro, int anoApro, string rfcEmisor, out int iEmpresa, out int iSucursal, out int idocto, SqlTransaction trans = null);
		DataTable ObtenerListaTablasSql(string conn);
		DataTable ObtenerPagares(string conexion, string where, string orderBy, string fInicio, string fFin);
		DataTable EmpresasExistentes(string conexion);
		DataTable SucursalesExistentes(string conexion, string empresa);
		DataTable ObtenerUsuario(string conexion, string empresa, string sucursal);
		DataTable ObtenerDeudores(string conexion, int id);
		DataTable ObtenerAvales(string conexion, int id);
		string ObtenerIdUsuarioConPermisoSucursales(string empresas, string sucursales, SqlTransaction trans, string conn);
		/// <summary>
		/// These three run caller-built query text on an SqlTransaction. Here that transaction
		/// parameter is named conexion.
		/// </summary>
		DataTable ObtenerMovimientosArticuloCosteo(SqlTransaction conexion, string query);
		decimal ObtenerFieldArticuloCosteo(SqlTransaction trans, string query);
		int EjecutarAccionTablaPorQuery(SqlTransaction trans, string query);
		bool RealizarTransferenciaArchivos(string conn);
		void ActualizaTransferenciaArchivos(string conn);
		/// <summary>
		/// Takes a source and a copy BaseDatos, a path, a table name and a DataTable of columns.
		/// UnirTablaCFD_XML has the same shape.
		/// </summary>
		void UnirTabla(BaseDatos entity, BaseDatos entityCopia, string ruta, string nombreTabla, DataTable columnasG);
		void UnirTablaCFD_XML(BaseDatos entity_XML, BaseDatos entityCopia_XML, string ruta, string nombreTabla, DataTable columnasG);
		void UnirBaseDatosBitacora(BaseDatos entity, string ruta);
		DataTable ObtenertblUnirBDBitacoraTabla(string conn);
		void ActualizarSaldosMensuales(string conn);
		void RepararCuentasContables(string conn);
	}
}
