/*
 * Declares the contract for database services used by the business layer. It covers raw query
 * helpers that return a DataTable, a scalar or a row count, along with sales, CRM and opportunity
 * reads. It also covers receivable and payable movement inserts, login and session bookkeeping,
 * and whole-database operations such as create, repair, back up, restore, rename and merge, which
 * are driven by a BaseDatos entity. Members take either a connection string (conn, cadenaConexion
 * or currentDB) or an open SqlTransaction, and a few take both. The transaction form lets a caller
 * group several calls into one unit of work that the caller commits or rolls back. Several members
 * come as overload pairs that differ only in that choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using VelleLio.Base.Sockets;
using VelleLio.CFD.Core;
namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
    public interface IServiciosBaseDatos
    {
         /// <summary>
         /// This overload takes the caller's open transaction; ExecuteScalar(String conn, String
         /// SQLQuery) further down takes a connection string instead. The result comes back as
         /// object, so the caller must cast it to the expected type.
         /// </summary>
         object ExecuteScalar(SqlTransaction sqlTrans, String SQLQuery);
	
		bool MostrarArticuloRetencion(long idArticulo, SqlTransaction sqlTrans);
		
		/// <summary>
		/// A sale is selected here by company, branch, receipt type, series and folio.
		/// BuscarFechaEmisionVentaPorEmpresaSucursal and BuscarIdVentaPorEmpresaSucursal use the
		/// same five-part key.
		/// </summary>
		DataTable ObtenerVentaAfectarCantidades(Int32 idEmpresa, Int32 idSucursal, Int32 idTipoComp, string serie, long folio, SqlTransaction sqlTrans);
		
		decimal ObtenerTipoCambioPorComprobanteSerieFolio(string serie, long folio, string currentDB);

        /// <summary>
        /// DesactivarTarea, DesactivarReunion and DesactivarLlamada take a connection string, so
        /// none of them joins a caller's transaction. Their list counterparts, ObtenerTareas,
        /// ObtenerReuniones and ObtenerLlamadas PorUsuarioEmpresaSucursal, take a transaction.
        /// </summary>
        void DesactivarTarea(int idTarea, string cadenaConexion);

        DataTable ObtenerTareasPorUsuarioEmpresaSucursal(int idUsuario, int idEmpresa, int idSucursal, SqlTransaction sqlTrans);

        /// <summary>
        /// This member and DesHabilitarportunidadesSinMovimientos take the same arguments: a
        /// transaction and numeroDias. A caller can therefore run both inside one unit of work with
        /// the same day count.
        /// </summary>
        void HabilitarportunidadesConMovimientos(SqlTransaction sqlTrans, int numeroDias);

        void DesHabilitarportunidadesSinMovimientos(SqlTransaction sqlTrans, int numeroDias);

        /// <summary>
        /// The eight chart and branch queries from here through ObtenerNotasCreditoPorSucursal
        /// share one shape: a date range passed as two strings, then a transaction, returning a
        /// DataTable. The signature fixes no date format, so callers and implementations must agree
        /// on one.
        /// </summary>
        DataTable ObtenerNotasCreditoPorVendedorGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerVentasPorVendedorGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerVentasPorCategoriaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerNotasCreditoPorCategoriaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerNotasDeCreditoPorLineaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerVentasPorLineaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);
        DataTable ObtenerVentasPorSucursal(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerNotasCreditoPorSucursal(string fechaInicio, string fechaFin, SqlTransaction sqlTrans);

        DataTable ObtenerCiclosPorEtapa(int claveEtapa, SqlTransaction sqlTrans);

        /// <summary>
        /// The five PorEtapaOportunidad reads for files, receipts, tasks, meetings and calls select
        /// one stage of an opportunity by the same pair: idOportunidad and orden.
        /// </summary>
        DataTable ObtenerArchivosPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans);

        DataTable ObtenerRequisitosPorEtapa(int idEtapaVenta, SqlTransaction sqlTrans);

        DataTable ObtenerComprobantesPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans);

        DataTable ObtenerTareasPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans);

        DataTable ObtenerReunionesPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans);

        DataTable ObtenerLlamadasPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans);

        void DesactivarReunion(int idReunion, string cadenaConexion);

        DataTable ObtenerReunionesPorUsuarioEmpresaSucursal(int idUsuario, int idEmpresa, int idSucursal, SqlTransaction sqlTrans);

        DataTable ObtenerEtapasPorOportunidad(int idOportunidad, SqlTransaction sqlTrans);

        /// <summary>
        /// The caller passes the filter as raw text in where, so the caller builds and owns that
        /// text.
        /// </summary>
        DataTable ObtenerMejoresOportunidadesPorUsuario(string where, SqlTransaction sqlTrans);

        DataTable ObtenerHistoricoMovimientosOportunidades(int idOportunidad, SqlTransaction sqlTrans);
		
        void DesactivarLlamada(int idLlamada, string cadenaConexion);

        DataTable ObtenerLlamadasPorUsuarioEmpresaSucursal(int idUsuario, int idEmpresa, int idSucursal, SqlTransaction sqlTrans);

        bool ExisteSolicitudCompra(int idEmpresa, int idSucursal, int idTipoDocto, string serie, long folio, string cadenaConexion);

        DataTable ObtenerMonedaParaFactura(int idMoneda, SqlTransaction sqlTrans);

        DataTable ObtenerDatosGraficaVentas(string cadenaConexion, string where, int agrupado, int tipo, string fechaInicio, string fechaFin);

        /// <summary>
        /// The transaction comes first here, before the cancellation date, the cancelling user, the
        /// note and the document id.
        /// </summary>
        void CancelarPedidoSql(SqlTransaction trans, DateTime fechaCancelacion, int idUsuarioCancela, string observacionCancelacion, long idDocumento);

        DataTable ObtenerPedidosCotizacionesVigentes(int idEmpresa, int idSucursal, string cadenaConexion);

        void CancelarFacturasEnAutomatico(String cadenaConexion);

        DataTable ObtenerComprobantesCancelarPorFinDeVigencia(String cadenaConexion);

        Int64 BuscarIdArticulo(Int32 idEmpresa, Int32 idSucursal, String clave, SqlTransaction sqlTrans);

        DataTable ObtenerHistoricoComprobantes(String where, String conn);

        DataTable ObtenerBonificacionesProntoPagoNoAutorizadas(decimal porcentajeSaldoConsiderar, decimal margenInferiorSuperior, int idEmpresa, int idSucursal, String conn, int tipo);

        Boolean ComprobanteAfectadoEstaCancelado(String serie, long folio, SqlTransaction sqlTrans);

        void ActualizarDiferenciaDetalleMovimientoCXCAbono(long idMovimientoDetalle, decimal diferencia, SqlTransaction trans);
		
		/// <summary>
		/// idVenta is optional and defaults to 0, so callers that omit it pass only the company,
		/// branch, date range and connection.
		/// </summary>
		DataTable ObtenerNotasCreditoAutorizadas(Int32 idEmpresa, Int32 idSucursal, DateTime fechaInicio, DateTime fechaFin, string conn, long idVenta = 0);

        DataTable ObtenerNotasCreditoAutomaticas(Int32 idEmpresa, Int32 idSucursal, DateTime fechaInicio, DateTime fechaFin, Int32 idCliente, string conn);
		
		decimal ObtenerPrecioBaseArticulo(long idArticulo, DateTime fecha, SqlTransaction sqlTrans);

        DataTable ObtenerUltimaUbicacion(string conn, string numCel);

        bool EsArticuloRetencion(long idArticulo, SqlTransaction sqlTrans);
		
		void NoMostrarConsejoUsuario(string conn, Int32 idUsuario);
		
		bool MostrarConsejoUsuario(string conn, Int32 idUsuario);
		
		bool EsBaseDatosDemo(string conn);
		
		/// <summary>
		/// ObtenerDiversos has two overloads. This one takes only company and branch and returns a
		/// Hashtable. The overload further down adds a name and a transaction and returns a single
		/// object that the caller must cast.
		/// </summary>
		Hashtable ObtenerDiversos(int idEmp, int idSuc);
		
		/// <summary>
		/// The return type is nullable, so callers must handle a missing date.
		/// BuscarIdVentaPorEmpresaSucursal below takes the same transaction-first key and returns
		/// an Int64 instead.
		/// </summary>
		DateTime? BuscarFechaEmisionVentaPorEmpresaSucursal(SqlTransaction trans, int idEmp, int idSuc, int idTipoDoc, string serie, long folio);
		
		Int64 BuscarIdVentaPorEmpresaSucursal(SqlTransaction trans, int idEmp, int idSuc, int idTipoDoc, string serie, long folio);
		
		void ActualizarUltimoFolioEmitido(Int32 idSerie, Int64 folio, SqlTransaction sql);
		
		/// <summary>
		/// ObtenerDataTable has two overloads: this one takes a transaction and the one further
		/// down takes a connection string. ObtenerDiario, ObtenerArticuloEnListaPrecio and
		/// ObtenerDetalleEnListaPrecio follow the same transaction-plus-query shape.
		/// </summary>
		DataTable ObtenerDataTable(SqlTransaction sqlTrans, String query);
		
		object ObtenerDiversos(int idEmp, int idSuc, String nombre, SqlTransaction sqlTrans);	

        void EnviarMensajeTodasSesiones(String mensaje, String conn);
		
		void EliminarSesionUSuario(Int32 idUsuario, String conn);
		
		DataTable ObtenerTodasSesiones(String conn);
		
		String ObtenerClaveAccesoUsuario(Int32 idUsuario, String cadenaConexion);

        /// <summary>
        /// A bare null passed as the second argument fits both this overload and the three-argument
        /// one below, and the compiler rejects the call as ambiguous. Cast the null to
        /// SqlTransaction or to string to choose an overload.
        /// </summary>
        void ExecuteNonQuery(string query, SqlTransaction sqlTrans);
		
		void EliminarPolizaDetalle(Int32 idPoliza, string currentDB);
		
		void ExecuteNonQuery(string conn, string query, SqlTransaction sqlTrans = null);
		
		object ExecuteScalar(String conn, String SQLQuery);
		
		void EliminarCBBTablaCFD(Int64 idVenta, string currentDB);

        DataTable ObtenerDiario(SqlTransaction trans, String query);
		
		/// <summary>
		/// The cancellation date is nullable, so a receipt still in force can be inserted without
		/// one. EliminarCBBTablaCFD addresses the same rows by idVenta.
		/// </summary>
		void InsertarCBBtablaCFD(Int64 idVenta, DateTime fechaEmision, DateTime? fechaCancelacion, String serie, long folio, decimal total, decimal iva, String emiNombre, String emiRfc, String receNombre, String receRfc, string strMetodoPago, string currentDB);

        DataTable ObtenerDataTable(String conn, String query);
		
		/// <summary>
		/// RepararSaldos has two overloads. This one works within a transaction for one company,
		/// branch and date range, and the overload below takes only a connection string.
		/// </summary>
		void RepararSaldos(SqlTransaction trans, Int32 idEmpresa, Int32 idSucusal, string fechaInicio, string fechaFin);
		
		/// <summary>
		/// The detail-insert methods for CXC, CXP, CXP treasury and treasury expense all take their
		/// values as a positional List of strings and return a long. The order of those strings is
		/// not fixed by this signature and must match the implementation.
		/// </summary>
		long InsertarDetalleMovimientoCXCAbono(List<string>parametros, SqlTransaction trans);
		
		long InsertarDetalleMovimientoCXPCargo(List<string>parametros, SqlTransaction trans);

        long InsertarDetalleMovimientoCXPCargoTeso(List<string> parametros, SqlTransaction trans);
		
		long InsertarDetalleMovimientoCXC(List<string>parametros, SqlTransaction trans);
		
		/// <summary>
		/// The header inserts for CXC, CXP and treasury take the same parameter list: company,
		/// branch, year, month, policy type, key, a date string and a transaction. None of them
		/// returns a value.
		/// </summary>
		void InsertarCabeceraMovimientoCXC(Int32 idemp, Int32 idSuc, Int32 anio, Int32 mes, Int32 idTipoPoliza, Int32 clave, string fecha, SqlTransaction trans);
		
		void InsertarCabeceraMovimientoCXP(Int32 idemp, Int32 idSuc, Int32 anio, Int32 mes, Int32 idTipoPoliza, Int32 clave, string fecha, SqlTransaction trans);
		
		void CambiarEstadoBaseDatos(string conn, Int32 estado);
		
		String[] ObtenerSucursalSQL(Int32 idSucursal, string conn);
		
		String ObtenerIdsEmpresas(string conn);
		
		void EliminarMovCXPDetalle(long idCompra, string currentDB, int tipoComprobanteTipo = 0);
		
		void RepararSaldos(string conn);
		
		/// <summary>
		/// The result comes back as a String, and column information comes back separately through
		/// the out parameter columnas. EjecutarConsultaSql further down has the same shape.
		/// </summary>
		String EjecutarConsultaSqlSL(string conn, string sqlText, out string columnas);
		
		String ObtenerNombreSucursal(string conn, Int32 id);
		
		String ObtenerNombreEmpresa(string conn, Int32 id);
		
		String ObtenerNombreUsuario(string conn, Int32 id);
		
		/// <summary>
		/// The UltimoUsuarioLogin members, meaning Actualizar, Existe, Eliminar, Grabar and
		/// Obtener, are all keyed by the ip string, each with its own connection string.
		/// </summary>
		void ActualizarUltimoUsuarioLogin(string conn, int idEmpresa, int idSucursal, string ip);
		
		bool ExisteUltimoUsuarioLogin(string conn, string ip);
		
		void EliminarUltimoUsuarioLogin(string conn, string ip);
		
		void GrabarUltimoUsuarioLogin(string conn, string ip, string usuario, string contrasena, int empresa, int sucursal);
		
		String[] ObtenerUltimoUsuarioLogin(string conn, string ip);
		
		void TransferirMovimientos(string conn, String file);
		
		bool EstadoBaseDatos(string conn);

        bool ExisteRegistroTabla(string sql, string cadenaConexion);

        void RepararRelacionesBaseDatos();

        void ImportarCatalogo(String conn, String query);

        bool ExisteBaseDatos(BaseDatos entity);

        void EliminarBaseDatos(BaseDatos entity);

        bool VerificarAccesoServidor(BaseDatos entity);

        Int32 ObtenerClaveMaximaCliente();

        void CrearBaseDatos(BaseDatos entity);

        String ObtenerVersionActualBaseDatos(BaseDatos entity);

        void CrearBaseDatosXML(BaseDatos entity, string conn = "");

        void EliminarBaseDatosXML(BaseDatos entity);

        String CrearCadenaConexion(BaseDatos entity);

        /// <summary>
        /// Only the entity is required. File moving defaults to true, while the socket, the
        /// repairing user id and the menu document default to null or 0.
        /// </summary>
        void RepararBaseDatos(BaseDatos entity, bool moverArchivos = true, SocketReparacionBaseDatos socketReparacion = null, int idUsuarioRepara = 0, XmlDocument _xmlMenu = null);

        /// <summary>
        /// Four BaseDatos values are passed: a primary and a copy, each paired with an _XML
        /// counterpart, plus the socket.
        /// </summary>
        void UnirBasesDatos(BaseDatos entity, BaseDatos entity_XML, BaseDatos entityCopia, BaseDatos entityCopia_XML, SocketReparacionBaseDatos socket);

        void RespaldarBaseDatos(BaseDatos entity);

        Int32 ContadorBaseDatos();

        IList<BaseDatos> ObtenerListaBaseDatos(BaseDatos entity);

        String ObtenerNombreBaseDatos(string Conn);

        void RenombrarBaseDatos(BaseDatos entity, string NuevoNombre, string NombreAnterior);

        void RestaurarBaseDatos(BaseDatos entity, string rutaArchivo);

        BaseDatos ObtenerBaseDatosEntidad(string Conn);

        XmlDocument ListaBasesDatos();

        bool ExisteNombreEmpresaXML(string empresa);

        void CrearRelaciones(BaseDatos entity, string rutaArchivo);

        void CrearTablas(BaseDatos entity, string ruta);

        void CrearVersion(BaseDatos entity);

        String ObtenerVersionBaseDatos(BaseDatos entity);

        BaseDatos ObtenerConexionesActivas(BaseDatos entity);

        String LeerArchivo(string archivo);

        void AplicarFiltrosBaseDatos(BaseDatos entity, int iempresa, int isucursal, string scomando);

        /// <summary>
        /// overwrite defaults to false and the transaction defaults to null.
        /// ObtenerSucursalesBaseDatos and MoverLogosyCedulasEmpresaToSerieFolio also take overwrite
        /// with the same default.
        /// </summary>
        void CrearBaseDatosCarpetas(string conn, BaseDatos entity, int iEmpresa, int iSucursal, bool overwrite = false, SqlTransaction sqlTrans = null);

        void ObtenerSucursalesBaseDatos(BaseDatos entity, string conn, bool overwrite = false);

        void MoverLogosyCedulasEmpresaToSerieFolio(BaseDatos entity, string conn, bool overwrite = false);

        void GuardarBaseDatosId(BaseDatos entity);

        String ObtenerBaseDatosId(string conn);

        int[] ObtenerEmpresaSucursalPorIdDocumento(string conn, long idDoc, SqlTransaction sqlTrans);

        void CambiarBaseDatosId(string conn, string id);

        /// <summary>
        /// The three ref parameters must be assigned by the caller before the call, and the method
        /// may overwrite them. The String return value is separate from them.
        /// </summary>
        String RespaldarInformacion(string strRutaFisica, string strRutaLogica, string strNombreBaseDatos, string strConn, int iEmpresa, int iSucursal, string strRutaRespaldoBaseDatos, bool bRespaldarArchivos, string strRutaBase, string strIdBaseDatos, ref int iNumError, ref string strError, ref string strProcesoActivo);

        Dictionary<string, object> ObtenerConfiguracionRespaldarInformacion(BaseDatos entity);

        Dictionary<string, object> ObtenerConfiguracionRutasRespaldarInformacion(BaseDatos entity);

        /// <summary>
        /// Company, branch and document id come back through out parameters. The transaction is
        /// optional and is the last parameter.
        /// </summary>
        void ObtenerDatosXMLComprobanteInterfaz(int tipo, string conn, long idDoc, string serie, long numApro, int anoApro, string rfcEmisor, out int iEmpresa, out int iSucursal, out int idocto, SqlTransaction trans = null);

        long InsertarDetalleMovimientoTesoreriaEgreso(List<string> parametros, SqlTransaction trans);

        DataTable ObtenerPagares(string Conexion, string where, string orderBy, string fInicio, string fFin);

        DataTable EmpresasExistentes(string Conexion);

        DataTable SucursalesExistentes(string conexion, string empresa);

        DataTable ObtenerUsuario(string conexion, string empresa, string sucursal);

        DataTable ObtenerDeudores(string Conexion, int id);

        DataTable ObtenerAvales(string Conexion, int id);

        DataTable ObtenerArticuloEnListaPrecio(SqlTransaction trans, string query);

        DataTable ObtenerDetalleEnListaPrecio(SqlTransaction trans, string query);

        /// <summary>
        /// The bool result comes with a message returned through the out parameter.
        /// </summary>
        bool VerificarSintaxis(string conn, string sqlText, out string mensaje);

        void EliminarEmpresaSucursal(int id, SqlTransaction sqlTrans, string entidad);

        String EjecutarConsultaSql(string conn, string sqlText, out string columnas);

        IList<TablaSistema> ObtenerListaTablasSql(string strConn);

        void PonerFechaInicioOperaciones(BaseDatos entity);

        /// <summary>
        /// This member takes both a transaction and a connection string, alongside the company and
        /// branch lists as strings.
        /// </summary>
        String ObtenerIdUsuarioConPermisoSucursales(string empresas, string sucursales, SqlTransaction trans, string conn);

        DataTable ObtenerMovimientosArticuloCosteo(SqlTransaction conexion, string query);

        decimal ObtenerFieldArticuloCosteo(SqlTransaction trans, string query);

        int EjecutarAccionTablaPorQuery(SqlTransaction conexion, string query);

        void InsertarCabeceraMovimientoTesoreria(Int32 idemp, Int32 idSuc, Int32 anio, Int32 mes, Int32 idTipoPoliza, Int32 clave, string fecha, SqlTransaction trans);

        DataTable ObtenertblUnirBDBitacoraTabla(string conn);

        BaseDatos ObtenerBaseDatosXId(long idBaseDatos);

        void CorregirCuentasVentaAlassa();
    }
}
