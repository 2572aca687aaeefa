using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VelleLio.Base.Sockets;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Data access of the company database over SqlClient (IBaseDatosDAO): the audit log (tblBitacora), the names of
    /// companies and branches, the company and branch of a stored document, and SQL text the services build. The members
    /// that no job calls throw NotImplementedException, as GenericXMLDAO's do (the README lists them).
    /// </summary>
    public class BaseDatosDAO : IBaseDatosDAO
    {
        private static DataTable Consultar(string conn, SqlTransaction sqlTrans, string sql, params SqlParameter[] parametros)
        {
            var dt = new DataTable();
            if (sqlTrans != null)
            {
                using (var comando = new SqlCommand(sql, sqlTrans.Connection, sqlTrans))
                using (var adaptador = new SqlDataAdapter(comando))
                {
                    comando.Parameters.AddRange(parametros);
                    adaptador.Fill(dt);
                }
                return dt;
            }
            using (var conexion = new SqlConnection(conn))
            using (var comando = new SqlCommand(sql, conexion))
            using (var adaptador = new SqlDataAdapter(comando))
            {
                comando.Parameters.AddRange(parametros);
                adaptador.Fill(dt);
            }
            return dt;
        }

        private static string Nombre(DataTable dt)
        {
            return dt.Rows.Count == 0 ? "" : Convert.ToString(dt.Rows[0][0]);
        }

        /// <summary>Writes one audit row; with usarTransaccion the insert runs in a transaction of its own.</summary>
        public void GrabarBitacora(string conn, Bitacora b, bool usarTransaccion = true)
        {
            using (var conexion = new SqlConnection(conn))
            {
                conexion.Open();
                var transaccion = usarTransaccion ? conexion.BeginTransaction() : null;
                using (var comando = new SqlCommand("insert into tblBitacora (idEmpresa, nombreEmpresa, idSucursal, nombreSucursal, idusuario, nombreUsuario, catalogo, tipoMovimiento, fecha, descripcion) " +
                    "values (@idEmpresa, @nombreEmpresa, @idSucursal, @nombreSucursal, @idUsuario, @nombreUsuario, @catalogo, @tipoMovimiento, @fecha, @descripcion)", conexion, transaccion))
                {
                    comando.Parameters.AddWithValue("@idEmpresa", b.IdEmpresa);
                    comando.Parameters.AddWithValue("@nombreEmpresa", b.NombreEmpresa ?? "");
                    comando.Parameters.AddWithValue("@idSucursal", b.IdSucursal);
                    comando.Parameters.AddWithValue("@nombreSucursal", b.NombreSucursal ?? "");
                    comando.Parameters.AddWithValue("@idUsuario", b.IdUsuario);
                    comando.Parameters.AddWithValue("@nombreUsuario", b.NombreUsuario ?? "");
                    comando.Parameters.AddWithValue("@catalogo", b.Catalogo ?? "");
                    comando.Parameters.AddWithValue("@tipoMovimiento", (int)b.TipoMovimiento);
                    comando.Parameters.AddWithValue("@fecha", b.Fecha == DateTime.MinValue ? DateTime.Now : b.Fecha);
                    comando.Parameters.AddWithValue("@descripcion", b.Descripcion ?? "");
                    comando.ExecuteNonQuery();
                }
                if (transaccion != null) transaccion.Commit();
            }
        }

        public string ObtenerNombreEmpresa(string conn, int id)
        {
            return Nombre(Consultar(conn, null, "select nombre from tblEmpresas where id = @id", new SqlParameter("@id", id)));
        }

        public string ObtenerNombreEmpresa(SqlTransaction sqlTrans, int id)
        {
            return Nombre(Consultar(null, sqlTrans, "select nombre from tblEmpresas where id = @id", new SqlParameter("@id", id)));
        }

        public string ObtenerNombreSucursal(string conn, int id)
        {
            return Nombre(Consultar(conn, null, "select nombre from tblSucursales where id = @id", new SqlParameter("@id", id)));
        }

        /// <summary>The catalogues the audit log holds rows of, on the session's connection.</summary>
        public DataTable ObtenerCatalogosBitacora()
        {
            return Consultar(new SessionManager().cadenaConexion, null, "select distinct catalogo from tblBitacora order by catalogo");
        }

        /// <summary>Runs the audit-log query ServiciosBitacora builds.</summary>
        public DataTable ObtenerListaBitacora(string conn, string sql)
        {
            return Consultar(conn, null, sql);
        }

        public DataTable ObtenerDataTable(string Conn, string SQLQuery)
        {
            return Consultar(Conn, null, SQLQuery);
        }

        public DataTable ObtenerDataTable(SqlTransaction trans, string query)
        {
            return Consultar(null, trans, query);
        }

        /// <summary>The company and branch (idEmpresa, idSucursal) of the documents stored for a document id.</summary>
        public DataTable ObtenerEmpresaSucursalPorIdDocumento(string conn, long idDoc, SqlTransaction sqlTrans)
        {
            return Consultar(conn, sqlTrans, "select top 1 idEmpresa, idSucursal from tblCFD where idDocumento = @idDocumento order by fecha",
                new SqlParameter("@idDocumento", idDoc));
        }

        /// <summary>
        /// The company, branch and document of a stored comprobante (its id), for the imported ones whose document id is
        /// 0; all three are 0 when it is not found.
        /// </summary>
        public void ObtenerDatosXMLComprobanteInterfaz(int tipo, string conn, long idDoc, string serie, long numApro, int anoApro, string rfcEmisor, out int iEmpresa, out int iSucursal, out int idocto, SqlTransaction trans = null)
        {
            var dt = Consultar(conn, trans, "select idEmpresa, idSucursal, isnull(idDocumento, 0) idDocumento from tblCFD where id = @id", new SqlParameter("@id", idDoc));
            iEmpresa = dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0]["idEmpresa"]);
            iSucursal = dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0]["idSucursal"]);
            idocto = dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0]["idDocumento"]);
        }

        /// <summary>The text stored under a name for a company and branch (tblDiversos), in the caller's transaction; null when there is none.</summary>
        public object ObtenerDiversos(int idEmp, int idSuc, string nombre, SqlTransaction sqlTrans)
        {
            var dt = Consultar(null, sqlTrans, "select texto from tblDiversos where idEmpresa = @idEmpresa and idSucursal = @idSucursal and nombre = @nombre",
                new SqlParameter("@idEmpresa", idEmp), new SqlParameter("@idSucursal", idSuc), new SqlParameter("@nombre", nombre));
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        #region Members no job calls

        private static NotImplementedException Pendiente(string miembro)
        {
            return new NotImplementedException("BaseDatosDAO." + miembro + " no tiene uso en los servicios.");
        }

        public void ActualizarDiferenciaDetalleMovimientoCXCAbono(long idMovimientoDetalle, decimal diferencia, SqlTransaction trans) { throw Pendiente("ActualizarDiferenciaDetalleMovimientoCXCAbono"); }
        public string ObtenerClaveAccesoUsuario(int idUsuario, string cadenaConexion) { throw Pendiente("ObtenerClaveAccesoUsuario"); }
        public long InsertarDetalleMovimientoCXCAbono(List<string> pm, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXCAbono"); }
        public long InsertarDetalleMovimientoCXPCargo(List<string> pm, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXPCargo"); }
        public long InsertarDetalleMovimientoCXPCargoTeso(List<string> pm, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXPCargoTeso"); }
        public long InsertarDetalleMovimientoTesoreriaEgreso(List<string> pm, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoTesoreriaEgreso"); }
        public long InsertarDetalleMovimientoCXC(List<string> pm, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXC"); }
        public void InsertarCabeceraMovimientoCXC(int idemp, int idSuc, int anio, int mes, int idTipoPoliza, int clave, string fecha, SqlTransaction trans) { throw Pendiente("InsertarCabeceraMovimientoCXC"); }
        public void InsertarCabeceraMovimientoCXP(int idemp, int idSuc, int anio, int mes, int idTipoPoliza, int clave, string fecha, SqlTransaction trans) { throw Pendiente("InsertarCabeceraMovimientoCXP"); }
        public void InsertarCabeceraMovimientoTesoreria(int idemp, int idSuc, int anio, int mes, int idTipoPoliza, int clave, string fecha, SqlTransaction trans) { throw Pendiente("InsertarCabeceraMovimientoTesoreria"); }
        public DataTable ObtenerIdsEmpresas(string conn) { throw Pendiente("ObtenerIdsEmpresas"); }
        public string ObtenerNombreUsuario(string conn, int id) { throw Pendiente("ObtenerNombreUsuario"); }
        public void ActualizarUltimoUsuarioLogin(string conn, int idEmpresa, int idSucursal, string ip) { throw Pendiente("ActualizarUltimoUsuarioLogin"); }
        public void EliminarUltimoUsuarioLogin(string conn, string ip) { throw Pendiente("EliminarUltimoUsuarioLogin"); }
        public void GrabarUltimoUsuarioLogin(string conn, string query) { throw Pendiente("GrabarUltimoUsuarioLogin"); }
        public DataTable ObtenerUltimoUsuarioLogin(string conn, string ip) { throw Pendiente("ObtenerUltimoUsuarioLogin"); }
        public object EstadoBaseDatos(string conn) { throw Pendiente("EstadoBaseDatos"); }
        public int ExisteRegistroTabla(string sql, string cadenaConexion) { throw Pendiente("ExisteRegistroTabla"); }
        public int ObtenerClaveMaximaCliente(string conn) { throw Pendiente("ObtenerClaveMaximaCliente"); }
        public void EliminarEmpresaSucursal(int id, string sqlEliminaRelaciones, SqlTransaction sqlTrans, string entidad) { throw Pendiente("EliminarEmpresaSucursal"); }
        public bool ExisteBaseDatos(BaseDatos entity) { throw Pendiente("ExisteBaseDatos"); }
        public string ObtenerVersionActualBaseDatos(BaseDatos entity) { throw Pendiente("ObtenerVersionActualBaseDatos"); }
        public void EliminarBaseDatos(BaseDatos entity) { throw Pendiente("EliminarBaseDatos"); }
        public bool VerificarAccesoServidor(BaseDatos entity) { throw Pendiente("VerificarAccesoServidor"); }
        public void CrearBaseDatos(BaseDatos entity) { throw Pendiente("CrearBaseDatos"); }
        public void CrearTablas(BaseDatos entity, string ruta) { throw Pendiente("CrearTablas"); }
        public void CrearVersion(BaseDatos entity) { throw Pendiente("CrearVersion"); }
        public void CrearRelaciones(BaseDatos entity, string ruta) { throw Pendiente("CrearRelaciones"); }
        public string ObtenerDirectorioFisicoSQL(BaseDatos entity) { throw Pendiente("ObtenerDirectorioFisicoSQL"); }
        public void RespaldarBaseDatos(BaseDatos entity) { throw Pendiente("RespaldarBaseDatos"); }
        public void ExecuteNonQuery(string Conn, string SQLQuery) { throw Pendiente("ExecuteNonQuery"); }
        public void RenombrarBaseDatos(BaseDatos entity, string NuevoNombre, string NombreAnterior) { throw Pendiente("RenombrarBaseDatos"); }
        public string CrearConexionBaseDatos(BaseDatos entity) { throw Pendiente("CrearConexionBaseDatos"); }
        public string CrearConexionServidor(BaseDatos entity) { throw Pendiente("CrearConexionServidor"); }
        public IList<BaseDatos> ObtenerListaBaseDatosServidor(string conn) { throw Pendiente("ObtenerListaBaseDatosServidor"); }
        public string ObtenerNombreBaseDatos(string Conn) { throw Pendiente("ObtenerNombreBaseDatos"); }
        public void RestaurarBaseDatos(BaseDatos entity, string rutaArchivo) { throw Pendiente("RestaurarBaseDatos"); }
        public void LimpiarPoolConexiones() { throw Pendiente("LimpiarPoolConexiones"); }
        public BaseDatos ObtenerBaseDatosEntidad(string Conn) { throw Pendiente("ObtenerBaseDatosEntidad"); }
        public string ObtenerVersionBaseDatos(BaseDatos entity) { throw Pendiente("ObtenerVersionBaseDatos"); }
        public BaseDatos ObtenerConexionesActivas(BaseDatos entity) { throw Pendiente("ObtenerConexionesActivas"); }
        public int ObtenerTotalParches(BaseDatos entity, string ruta, EnumTipoParche tipoParche) { throw Pendiente("ObtenerTotalParches"); }
        public double EjecutarParches(BaseDatos entity, string ruta, EnumTipoParche tipoParche, double porcentajeGlobal, double porcentajeActividad, SocketReparacionBaseDatos socketReparacion, System.EventHandler cb = null) { throw Pendiente("EjecutarParches"); }
        public void AplicarFiltrosBaseDatos(BaseDatos entity, int iempresa, int isucursal, string scomando) { throw Pendiente("AplicarFiltrosBaseDatos"); }
        public DataTable ObtenerSucursalesBaseDatos(BaseDatos entity, string conn) { throw Pendiente("ObtenerSucursalesBaseDatos"); }
        public DataTable ObtenerSeriesBaseDatos(BaseDatos entity, string conn, int tipo = 1) { throw Pendiente("ObtenerSeriesBaseDatos"); }
        public void GuardarBaseDatosId(string id, string conn) { throw Pendiente("GuardarBaseDatosId"); }
        public string ObtenerBaseDatosId(string conn) { throw Pendiente("ObtenerBaseDatosId"); }
        public DataTable ObtenerCfdsEmpresaSucursal(string conn, int empresa, int sucursal, int tipoCfd, SqlTransaction sqlTans) { throw Pendiente("ObtenerCfdsEmpresaSucursal"); }
        public bool ExisteTabla(string conn, string nombreTabla) { throw Pendiente("ExisteTabla"); }
        public void CambiarBaseDatosId(string conn, string id) { throw Pendiente("CambiarBaseDatosId"); }
        public Dictionary<string, object> ObtenerConfiguracionRespaldarInformacion(BaseDatos entity) { throw Pendiente("ObtenerConfiguracionRespaldarInformacion"); }
        public Dictionary<string, object> ObtenerConfiguracionRutasRespaldarInformacion(BaseDatos entity) { throw Pendiente("ObtenerConfiguracionRutasRespaldarInformacion"); }
        public DataTable ObtenerListaTablasSql(string conn) { throw Pendiente("ObtenerListaTablasSql"); }
        public DataTable ObtenerPagares(string conexion, string where, string orderBy, string fInicio, string fFin) { throw Pendiente("ObtenerPagares"); }
        public DataTable EmpresasExistentes(string conexion) { throw Pendiente("EmpresasExistentes"); }
        public DataTable SucursalesExistentes(string conexion, string empresa) { throw Pendiente("SucursalesExistentes"); }
        public DataTable ObtenerUsuario(string conexion, string empresa, string sucursal) { throw Pendiente("ObtenerUsuario"); }
        public DataTable ObtenerDeudores(string conexion, int id) { throw Pendiente("ObtenerDeudores"); }
        public DataTable ObtenerAvales(string conexion, int id) { throw Pendiente("ObtenerAvales"); }
        public string ObtenerIdUsuarioConPermisoSucursales(string empresas, string sucursales, SqlTransaction trans, string conn) { throw Pendiente("ObtenerIdUsuarioConPermisoSucursales"); }
        public DataTable ObtenerMovimientosArticuloCosteo(SqlTransaction conexion, string query) { throw Pendiente("ObtenerMovimientosArticuloCosteo"); }
        public decimal ObtenerFieldArticuloCosteo(SqlTransaction trans, string query) { throw Pendiente("ObtenerFieldArticuloCosteo"); }
        public int EjecutarAccionTablaPorQuery(SqlTransaction trans, string query) { throw Pendiente("EjecutarAccionTablaPorQuery"); }
        public bool RealizarTransferenciaArchivos(string conn) { throw Pendiente("RealizarTransferenciaArchivos"); }
        public void ActualizaTransferenciaArchivos(string conn) { throw Pendiente("ActualizaTransferenciaArchivos"); }
        public void UnirTabla(BaseDatos entity, BaseDatos entityCopia, string ruta, string nombreTabla, DataTable columnasG) { throw Pendiente("UnirTabla"); }
        public void UnirTablaCFD_XML(BaseDatos entity_XML, BaseDatos entityCopia_XML, string ruta, string nombreTabla, DataTable columnasG) { throw Pendiente("UnirTablaCFD_XML"); }
        public void UnirBaseDatosBitacora(BaseDatos entity, string ruta) { throw Pendiente("UnirBaseDatosBitacora"); }
        public DataTable ObtenertblUnirBDBitacoraTabla(string conn) { throw Pendiente("ObtenertblUnirBDBitacoraTabla"); }
        public void ActualizarSaldosMensuales(string conn) { throw Pendiente("ActualizarSaldosMensuales"); }
        public void RepararCuentasContables(string conn) { throw Pendiente("RepararCuentasContables"); }
        #endregion
    }
}
