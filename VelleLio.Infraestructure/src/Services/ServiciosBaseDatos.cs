using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using VelleLio.Base.Sockets;
using VelleLio.CFD.Core;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// The company database's services (IServiciosBaseDatos), built by the Spring object "ServiciosBaseDatos" over
    /// BaseDatosDAO. The members that ServiciosCFD and the other jobs call have their behaviour; the rest throw
    /// NotImplementedException, as GenericXMLDAO does for the members it does not serve (the README lists them).
    /// </summary>
    public class ServiciosBaseDatos : IServiciosBaseDatos
    {
        private readonly IBaseDatosDAO _DAO;

        public ServiciosBaseDatos(IBaseDatosDAO dao)
        {
            _DAO = dao;
        }

        public DataTable ObtenerDataTable(SqlTransaction sqlTrans, String query)
        {
            return _DAO.ObtenerDataTable(sqlTrans, query);
        }

        public DataTable ObtenerDataTable(String conn, String query)
        {
            return _DAO.ObtenerDataTable(conn, query);
        }

        /// <summary>The text of a file (a monthly report the user uploads, for example).</summary>
        public String LeerArchivo(string archivo)
        {
            return File.ReadAllText(archivo);
        }

        /// <summary>{idEmpresa, idSucursal} of a document; {0, 0} when it has none stored.</summary>
        public int[] ObtenerEmpresaSucursalPorIdDocumento(string conn, long idDoc, SqlTransaction sqlTrans)
        {
            var dt = _DAO.ObtenerEmpresaSucursalPorIdDocumento(conn, idDoc, sqlTrans);
            return dt.Rows.Count == 0 ? new[] { 0, 0 } : new[] { Convert.ToInt32(dt.Rows[0]["idEmpresa"]), Convert.ToInt32(dt.Rows[0]["idSucursal"]) };
        }

        public void ObtenerDatosXMLComprobanteInterfaz(int tipo, string conn, long idDoc, string serie, long numApro, int anoApro, string rfcEmisor, out int iEmpresa, out int iSucursal, out int idocto, SqlTransaction trans = null)
        {
            _DAO.ObtenerDatosXMLComprobanteInterfaz(tipo, conn, idDoc, serie, numApro, anoApro, rfcEmisor, out iEmpresa, out iSucursal, out idocto, trans);
        }

        /// <summary>The text of a company and branch under a name, in the transaction given; null when there is none.</summary>
        public object ObtenerDiversos(int idEmp, int idSuc, String nombre, SqlTransaction sqlTrans)
        {
            return _DAO.ObtenerDiversos(idEmp, idSuc, nombre, sqlTrans);
        }

        #region Members no job calls

        private static NotImplementedException Pendiente(string miembro)
        {
            return new NotImplementedException("ServiciosBaseDatos." + miembro + " no tiene uso en los servicios.");
        }

        public object ExecuteScalar(SqlTransaction sqlTrans, String SQLQuery) { throw Pendiente("ExecuteScalar"); }
        public bool MostrarArticuloRetencion(long idArticulo, SqlTransaction sqlTrans) { throw Pendiente("MostrarArticuloRetencion"); }
        public DataTable ObtenerVentaAfectarCantidades(Int32 idEmpresa, Int32 idSucursal, Int32 idTipoComp, string serie, long folio, SqlTransaction sqlTrans) { throw Pendiente("ObtenerVentaAfectarCantidades"); }
        public decimal ObtenerTipoCambioPorComprobanteSerieFolio(string serie, long folio, string currentDB) { throw Pendiente("ObtenerTipoCambioPorComprobanteSerieFolio"); }
        public void DesactivarTarea(int idTarea, string cadenaConexion) { throw Pendiente("DesactivarTarea"); }
        public DataTable ObtenerTareasPorUsuarioEmpresaSucursal(int idUsuario, int idEmpresa, int idSucursal, SqlTransaction sqlTrans) { throw Pendiente("ObtenerTareasPorUsuarioEmpresaSucursal"); }
        public void HabilitarportunidadesConMovimientos(SqlTransaction sqlTrans, int numeroDias) { throw Pendiente("HabilitarportunidadesConMovimientos"); }
        public void DesHabilitarportunidadesSinMovimientos(SqlTransaction sqlTrans, int numeroDias) { throw Pendiente("DesHabilitarportunidadesSinMovimientos"); }
        public DataTable ObtenerNotasCreditoPorVendedorGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerNotasCreditoPorVendedorGraficaCRM"); }
        public DataTable ObtenerVentasPorVendedorGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerVentasPorVendedorGraficaCRM"); }
        public DataTable ObtenerVentasPorCategoriaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerVentasPorCategoriaGraficaCRM"); }
        public DataTable ObtenerNotasCreditoPorCategoriaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerNotasCreditoPorCategoriaGraficaCRM"); }
        public DataTable ObtenerNotasDeCreditoPorLineaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerNotasDeCreditoPorLineaGraficaCRM"); }
        public DataTable ObtenerVentasPorLineaGraficaCRM(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerVentasPorLineaGraficaCRM"); }
        public DataTable ObtenerVentasPorSucursal(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerVentasPorSucursal"); }
        public DataTable ObtenerNotasCreditoPorSucursal(string fechaInicio, string fechaFin, SqlTransaction sqlTrans) { throw Pendiente("ObtenerNotasCreditoPorSucursal"); }
        public DataTable ObtenerCiclosPorEtapa(int claveEtapa, SqlTransaction sqlTrans) { throw Pendiente("ObtenerCiclosPorEtapa"); }
        public DataTable ObtenerArchivosPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans) { throw Pendiente("ObtenerArchivosPorEtapaOportunidad"); }
        public DataTable ObtenerRequisitosPorEtapa(int idEtapaVenta, SqlTransaction sqlTrans) { throw Pendiente("ObtenerRequisitosPorEtapa"); }
        public DataTable ObtenerComprobantesPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans) { throw Pendiente("ObtenerComprobantesPorEtapaOportunidad"); }
        public DataTable ObtenerTareasPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans) { throw Pendiente("ObtenerTareasPorEtapaOportunidad"); }
        public DataTable ObtenerReunionesPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans) { throw Pendiente("ObtenerReunionesPorEtapaOportunidad"); }
        public DataTable ObtenerLlamadasPorEtapaOportunidad(int idOportunidad, int orden, SqlTransaction sqlTrans) { throw Pendiente("ObtenerLlamadasPorEtapaOportunidad"); }
        public void DesactivarReunion(int idReunion, string cadenaConexion) { throw Pendiente("DesactivarReunion"); }
        public DataTable ObtenerReunionesPorUsuarioEmpresaSucursal(int idUsuario, int idEmpresa, int idSucursal, SqlTransaction sqlTrans) { throw Pendiente("ObtenerReunionesPorUsuarioEmpresaSucursal"); }
        public DataTable ObtenerEtapasPorOportunidad(int idOportunidad, SqlTransaction sqlTrans) { throw Pendiente("ObtenerEtapasPorOportunidad"); }
        public DataTable ObtenerMejoresOportunidadesPorUsuario(string where, SqlTransaction sqlTrans) { throw Pendiente("ObtenerMejoresOportunidadesPorUsuario"); }
        public DataTable ObtenerHistoricoMovimientosOportunidades(int idOportunidad, SqlTransaction sqlTrans) { throw Pendiente("ObtenerHistoricoMovimientosOportunidades"); }
        public void DesactivarLlamada(int idLlamada, string cadenaConexion) { throw Pendiente("DesactivarLlamada"); }
        public DataTable ObtenerLlamadasPorUsuarioEmpresaSucursal(int idUsuario, int idEmpresa, int idSucursal, SqlTransaction sqlTrans) { throw Pendiente("ObtenerLlamadasPorUsuarioEmpresaSucursal"); }
        public bool ExisteSolicitudCompra(int idEmpresa, int idSucursal, int idTipoDocto, string serie, long folio, string cadenaConexion) { throw Pendiente("ExisteSolicitudCompra"); }
        public DataTable ObtenerMonedaParaFactura(int idMoneda, SqlTransaction sqlTrans) { throw Pendiente("ObtenerMonedaParaFactura"); }
        public DataTable ObtenerDatosGraficaVentas(string cadenaConexion, string where, int agrupado, int tipo, string fechaInicio, string fechaFin) { throw Pendiente("ObtenerDatosGraficaVentas"); }
        public void CancelarPedidoSql(SqlTransaction trans, DateTime fechaCancelacion, int idUsuarioCancela, string observacionCancelacion, long idDocumento) { throw Pendiente("CancelarPedidoSql"); }
        public DataTable ObtenerPedidosCotizacionesVigentes(int idEmpresa, int idSucursal, string cadenaConexion) { throw Pendiente("ObtenerPedidosCotizacionesVigentes"); }
        public void CancelarFacturasEnAutomatico(String cadenaConexion) { throw Pendiente("CancelarFacturasEnAutomatico"); }
        public DataTable ObtenerComprobantesCancelarPorFinDeVigencia(String cadenaConexion) { throw Pendiente("ObtenerComprobantesCancelarPorFinDeVigencia"); }
        public Int64 BuscarIdArticulo(Int32 idEmpresa, Int32 idSucursal, String clave, SqlTransaction sqlTrans) { throw Pendiente("BuscarIdArticulo"); }
        public DataTable ObtenerHistoricoComprobantes(String where, String conn) { throw Pendiente("ObtenerHistoricoComprobantes"); }
        public DataTable ObtenerBonificacionesProntoPagoNoAutorizadas(decimal porcentajeSaldoConsiderar, decimal margenInferiorSuperior, int idEmpresa, int idSucursal, String conn, int tipo) { throw Pendiente("ObtenerBonificacionesProntoPagoNoAutorizadas"); }
        public Boolean ComprobanteAfectadoEstaCancelado(String serie, long folio, SqlTransaction sqlTrans) { throw Pendiente("ComprobanteAfectadoEstaCancelado"); }
        public void ActualizarDiferenciaDetalleMovimientoCXCAbono(long idMovimientoDetalle, decimal diferencia, SqlTransaction trans) { throw Pendiente("ActualizarDiferenciaDetalleMovimientoCXCAbono"); }
        public DataTable ObtenerNotasCreditoAutorizadas(Int32 idEmpresa, Int32 idSucursal, DateTime fechaInicio, DateTime fechaFin, string conn, long idVenta = 0) { throw Pendiente("ObtenerNotasCreditoAutorizadas"); }
        public DataTable ObtenerNotasCreditoAutomaticas(Int32 idEmpresa, Int32 idSucursal, DateTime fechaInicio, DateTime fechaFin, Int32 idCliente, string conn) { throw Pendiente("ObtenerNotasCreditoAutomaticas"); }
        public decimal ObtenerPrecioBaseArticulo(long idArticulo, DateTime fecha, SqlTransaction sqlTrans) { throw Pendiente("ObtenerPrecioBaseArticulo"); }
        public DataTable ObtenerUltimaUbicacion(string conn, string numCel) { throw Pendiente("ObtenerUltimaUbicacion"); }
        public bool EsArticuloRetencion(long idArticulo, SqlTransaction sqlTrans) { throw Pendiente("EsArticuloRetencion"); }
        public void NoMostrarConsejoUsuario(string conn, Int32 idUsuario) { throw Pendiente("NoMostrarConsejoUsuario"); }
        public bool MostrarConsejoUsuario(string conn, Int32 idUsuario) { throw Pendiente("MostrarConsejoUsuario"); }
        public bool EsBaseDatosDemo(string conn) { throw Pendiente("EsBaseDatosDemo"); }
        public Hashtable ObtenerDiversos(int idEmp, int idSuc) { throw Pendiente("ObtenerDiversos"); }
        public DateTime? BuscarFechaEmisionVentaPorEmpresaSucursal(SqlTransaction trans, int idEmp, int idSuc, int idTipoDoc, string serie, long folio) { throw Pendiente("BuscarFechaEmisionVentaPorEmpresaSucursal"); }
        public Int64 BuscarIdVentaPorEmpresaSucursal(SqlTransaction trans, int idEmp, int idSuc, int idTipoDoc, string serie, long folio) { throw Pendiente("BuscarIdVentaPorEmpresaSucursal"); }
        public void ActualizarUltimoFolioEmitido(Int32 idSerie, Int64 folio, SqlTransaction sql) { throw Pendiente("ActualizarUltimoFolioEmitido"); }
        public void EnviarMensajeTodasSesiones(String mensaje, String conn) { throw Pendiente("EnviarMensajeTodasSesiones"); }
        public void EliminarSesionUSuario(Int32 idUsuario, String conn) { throw Pendiente("EliminarSesionUSuario"); }
        public DataTable ObtenerTodasSesiones(String conn) { throw Pendiente("ObtenerTodasSesiones"); }
        public String ObtenerClaveAccesoUsuario(Int32 idUsuario, String cadenaConexion) { throw Pendiente("ObtenerClaveAccesoUsuario"); }
        public void ExecuteNonQuery(string query, SqlTransaction sqlTrans) { throw Pendiente("ExecuteNonQuery"); }
        public void EliminarPolizaDetalle(Int32 idPoliza, string currentDB) { throw Pendiente("EliminarPolizaDetalle"); }
        public void ExecuteNonQuery(string conn, string query, SqlTransaction sqlTrans = null) { throw Pendiente("ExecuteNonQuery"); }
        public object ExecuteScalar(String conn, String SQLQuery) { throw Pendiente("ExecuteScalar"); }
        public void EliminarCBBTablaCFD(Int64 idVenta, string currentDB) { throw Pendiente("EliminarCBBTablaCFD"); }
        public DataTable ObtenerDiario(SqlTransaction trans, String query) { throw Pendiente("ObtenerDiario"); }
        public void InsertarCBBtablaCFD(Int64 idVenta, DateTime fechaEmision, DateTime? fechaCancelacion, String serie, long folio, decimal total, decimal iva, String emiNombre, String emiRfc, String receNombre, String receRfc, string strMetodoPago, string currentDB) { throw Pendiente("InsertarCBBtablaCFD"); }
        public void RepararSaldos(SqlTransaction trans, Int32 idEmpresa, Int32 idSucusal, string fechaInicio, string fechaFin) { throw Pendiente("RepararSaldos"); }
        public long InsertarDetalleMovimientoCXCAbono(List<string>parametros, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXCAbono"); }
        public long InsertarDetalleMovimientoCXPCargo(List<string>parametros, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXPCargo"); }
        public long InsertarDetalleMovimientoCXPCargoTeso(List<string> parametros, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXPCargoTeso"); }
        public long InsertarDetalleMovimientoCXC(List<string>parametros, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoCXC"); }
        public void InsertarCabeceraMovimientoCXC(Int32 idemp, Int32 idSuc, Int32 anio, Int32 mes, Int32 idTipoPoliza, Int32 clave, string fecha, SqlTransaction trans) { throw Pendiente("InsertarCabeceraMovimientoCXC"); }
        public void InsertarCabeceraMovimientoCXP(Int32 idemp, Int32 idSuc, Int32 anio, Int32 mes, Int32 idTipoPoliza, Int32 clave, string fecha, SqlTransaction trans) { throw Pendiente("InsertarCabeceraMovimientoCXP"); }
        public void CambiarEstadoBaseDatos(string conn, Int32 estado) { throw Pendiente("CambiarEstadoBaseDatos"); }
        public String[] ObtenerSucursalSQL(Int32 idSucursal, string conn) { throw Pendiente("ObtenerSucursalSQL"); }
        public String ObtenerIdsEmpresas(string conn) { throw Pendiente("ObtenerIdsEmpresas"); }
        public void EliminarMovCXPDetalle(long idCompra, string currentDB, int tipoComprobanteTipo = 0) { throw Pendiente("EliminarMovCXPDetalle"); }
        public void RepararSaldos(string conn) { throw Pendiente("RepararSaldos"); }
        public String EjecutarConsultaSqlSL(string conn, string sqlText, out string columnas) { throw Pendiente("EjecutarConsultaSqlSL"); }
        public String ObtenerNombreSucursal(string conn, Int32 id) { throw Pendiente("ObtenerNombreSucursal"); }
        public String ObtenerNombreEmpresa(string conn, Int32 id) { throw Pendiente("ObtenerNombreEmpresa"); }
        public String ObtenerNombreUsuario(string conn, Int32 id) { throw Pendiente("ObtenerNombreUsuario"); }
        public void ActualizarUltimoUsuarioLogin(string conn, int idEmpresa, int idSucursal, string ip) { throw Pendiente("ActualizarUltimoUsuarioLogin"); }
        public bool ExisteUltimoUsuarioLogin(string conn, string ip) { throw Pendiente("ExisteUltimoUsuarioLogin"); }
        public void EliminarUltimoUsuarioLogin(string conn, string ip) { throw Pendiente("EliminarUltimoUsuarioLogin"); }
        public void GrabarUltimoUsuarioLogin(string conn, string ip, string usuario, string contrasena, int empresa, int sucursal) { throw Pendiente("GrabarUltimoUsuarioLogin"); }
        public String[] ObtenerUltimoUsuarioLogin(string conn, string ip) { throw Pendiente("ObtenerUltimoUsuarioLogin"); }
        public void TransferirMovimientos(string conn, String file) { throw Pendiente("TransferirMovimientos"); }
        public bool EstadoBaseDatos(string conn) { throw Pendiente("EstadoBaseDatos"); }
        public bool ExisteRegistroTabla(string sql, string cadenaConexion) { throw Pendiente("ExisteRegistroTabla"); }
        public void RepararRelacionesBaseDatos() { throw Pendiente("RepararRelacionesBaseDatos"); }
        public void ImportarCatalogo(String conn, String query) { throw Pendiente("ImportarCatalogo"); }
        public bool ExisteBaseDatos(BaseDatos entity) { throw Pendiente("ExisteBaseDatos"); }
        public void EliminarBaseDatos(BaseDatos entity) { throw Pendiente("EliminarBaseDatos"); }
        public bool VerificarAccesoServidor(BaseDatos entity) { throw Pendiente("VerificarAccesoServidor"); }
        public Int32 ObtenerClaveMaximaCliente() { throw Pendiente("ObtenerClaveMaximaCliente"); }
        public void CrearBaseDatos(BaseDatos entity) { throw Pendiente("CrearBaseDatos"); }
        public String ObtenerVersionActualBaseDatos(BaseDatos entity) { throw Pendiente("ObtenerVersionActualBaseDatos"); }
        public void CrearBaseDatosXML(BaseDatos entity, string conn = "") { throw Pendiente("CrearBaseDatosXML"); }
        public void EliminarBaseDatosXML(BaseDatos entity) { throw Pendiente("EliminarBaseDatosXML"); }
        public String CrearCadenaConexion(BaseDatos entity) { throw Pendiente("CrearCadenaConexion"); }
        public void RepararBaseDatos(BaseDatos entity, bool moverArchivos = true, SocketReparacionBaseDatos socketReparacion = null, int idUsuarioRepara = 0, XmlDocument _xmlMenu = null) { throw Pendiente("RepararBaseDatos"); }
        public void UnirBasesDatos(BaseDatos entity, BaseDatos entity_XML, BaseDatos entityCopia, BaseDatos entityCopia_XML, SocketReparacionBaseDatos socket) { throw Pendiente("UnirBasesDatos"); }
        public void RespaldarBaseDatos(BaseDatos entity) { throw Pendiente("RespaldarBaseDatos"); }
        public Int32 ContadorBaseDatos() { throw Pendiente("ContadorBaseDatos"); }
        public IList<BaseDatos> ObtenerListaBaseDatos(BaseDatos entity) { throw Pendiente("ObtenerListaBaseDatos"); }
        public String ObtenerNombreBaseDatos(string Conn) { throw Pendiente("ObtenerNombreBaseDatos"); }
        public void RenombrarBaseDatos(BaseDatos entity, string NuevoNombre, string NombreAnterior) { throw Pendiente("RenombrarBaseDatos"); }
        public void RestaurarBaseDatos(BaseDatos entity, string rutaArchivo) { throw Pendiente("RestaurarBaseDatos"); }
        public BaseDatos ObtenerBaseDatosEntidad(string Conn) { throw Pendiente("ObtenerBaseDatosEntidad"); }
        public XmlDocument ListaBasesDatos() { throw Pendiente("ListaBasesDatos"); }
        public bool ExisteNombreEmpresaXML(string empresa) { throw Pendiente("ExisteNombreEmpresaXML"); }
        public void CrearRelaciones(BaseDatos entity, string rutaArchivo) { throw Pendiente("CrearRelaciones"); }
        public void CrearTablas(BaseDatos entity, string ruta) { throw Pendiente("CrearTablas"); }
        public void CrearVersion(BaseDatos entity) { throw Pendiente("CrearVersion"); }
        public String ObtenerVersionBaseDatos(BaseDatos entity) { throw Pendiente("ObtenerVersionBaseDatos"); }
        public BaseDatos ObtenerConexionesActivas(BaseDatos entity) { throw Pendiente("ObtenerConexionesActivas"); }
        public void AplicarFiltrosBaseDatos(BaseDatos entity, int iempresa, int isucursal, string scomando) { throw Pendiente("AplicarFiltrosBaseDatos"); }
        public void CrearBaseDatosCarpetas(string conn, BaseDatos entity, int iEmpresa, int iSucursal, bool overwrite = false, SqlTransaction sqlTrans = null) { throw Pendiente("CrearBaseDatosCarpetas"); }
        public void ObtenerSucursalesBaseDatos(BaseDatos entity, string conn, bool overwrite = false) { throw Pendiente("ObtenerSucursalesBaseDatos"); }
        public void MoverLogosyCedulasEmpresaToSerieFolio(BaseDatos entity, string conn, bool overwrite = false) { throw Pendiente("MoverLogosyCedulasEmpresaToSerieFolio"); }
        public void GuardarBaseDatosId(BaseDatos entity) { throw Pendiente("GuardarBaseDatosId"); }
        public String ObtenerBaseDatosId(string conn) { throw Pendiente("ObtenerBaseDatosId"); }
        public void CambiarBaseDatosId(string conn, string id) { throw Pendiente("CambiarBaseDatosId"); }
        public String RespaldarInformacion(string strRutaFisica, string strRutaLogica, string strNombreBaseDatos, string strConn, int iEmpresa, int iSucursal, string strRutaRespaldoBaseDatos, bool bRespaldarArchivos, string strRutaBase, string strIdBaseDatos, ref int iNumError, ref string strError, ref string strProcesoActivo) { throw Pendiente("RespaldarInformacion"); }
        public Dictionary<string, object> ObtenerConfiguracionRespaldarInformacion(BaseDatos entity) { throw Pendiente("ObtenerConfiguracionRespaldarInformacion"); }
        public Dictionary<string, object> ObtenerConfiguracionRutasRespaldarInformacion(BaseDatos entity) { throw Pendiente("ObtenerConfiguracionRutasRespaldarInformacion"); }
        public long InsertarDetalleMovimientoTesoreriaEgreso(List<string> parametros, SqlTransaction trans) { throw Pendiente("InsertarDetalleMovimientoTesoreriaEgreso"); }
        public DataTable ObtenerPagares(string Conexion, string where, string orderBy, string fInicio, string fFin) { throw Pendiente("ObtenerPagares"); }
        public DataTable EmpresasExistentes(string Conexion) { throw Pendiente("EmpresasExistentes"); }
        public DataTable SucursalesExistentes(string conexion, string empresa) { throw Pendiente("SucursalesExistentes"); }
        public DataTable ObtenerUsuario(string conexion, string empresa, string sucursal) { throw Pendiente("ObtenerUsuario"); }
        public DataTable ObtenerDeudores(string Conexion, int id) { throw Pendiente("ObtenerDeudores"); }
        public DataTable ObtenerAvales(string Conexion, int id) { throw Pendiente("ObtenerAvales"); }
        public DataTable ObtenerArticuloEnListaPrecio(SqlTransaction trans, string query) { throw Pendiente("ObtenerArticuloEnListaPrecio"); }
        public DataTable ObtenerDetalleEnListaPrecio(SqlTransaction trans, string query) { throw Pendiente("ObtenerDetalleEnListaPrecio"); }
        public bool VerificarSintaxis(string conn, string sqlText, out string mensaje) { throw Pendiente("VerificarSintaxis"); }
        public void EliminarEmpresaSucursal(int id, SqlTransaction sqlTrans, string entidad) { throw Pendiente("EliminarEmpresaSucursal"); }
        public String EjecutarConsultaSql(string conn, string sqlText, out string columnas) { throw Pendiente("EjecutarConsultaSql"); }
        public IList<TablaSistema> ObtenerListaTablasSql(string strConn) { throw Pendiente("ObtenerListaTablasSql"); }
        public void PonerFechaInicioOperaciones(BaseDatos entity) { throw Pendiente("PonerFechaInicioOperaciones"); }
        public String ObtenerIdUsuarioConPermisoSucursales(string empresas, string sucursales, SqlTransaction trans, string conn) { throw Pendiente("ObtenerIdUsuarioConPermisoSucursales"); }
        public DataTable ObtenerMovimientosArticuloCosteo(SqlTransaction conexion, string query) { throw Pendiente("ObtenerMovimientosArticuloCosteo"); }
        public decimal ObtenerFieldArticuloCosteo(SqlTransaction trans, string query) { throw Pendiente("ObtenerFieldArticuloCosteo"); }
        public int EjecutarAccionTablaPorQuery(SqlTransaction conexion, string query) { throw Pendiente("EjecutarAccionTablaPorQuery"); }
        public void InsertarCabeceraMovimientoTesoreria(Int32 idemp, Int32 idSuc, Int32 anio, Int32 mes, Int32 idTipoPoliza, Int32 clave, string fecha, SqlTransaction trans) { throw Pendiente("InsertarCabeceraMovimientoTesoreria"); }
        public DataTable ObtenertblUnirBDBitacoraTabla(string conn) { throw Pendiente("ObtenertblUnirBDBitacoraTabla"); }
        public BaseDatos ObtenerBaseDatosXId(long idBaseDatos) { throw Pendiente("ObtenerBaseDatosXId"); }
        public void CorregirCuentasVentaAlassa() { throw Pendiente("CorregirCuentasVentaAlassa"); }
        #endregion
    }
}
