using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VelleLio.Base.Sockets;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.CFDI.Core;
using VelleLio.Infraestructure.Core;

namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// The IServiciosCFD members no piece of ServiciosCFD holds. They work over SQL Server and the document classes and
    /// are joined in the next step of the service layer; until then each one says so.
    /// </summary>
    public partial class ServiciosCFD
    {
        private static NotImplementedException Pendiente(string miembro)
        {
            return new NotImplementedException("ServiciosCFD." + miembro + " todavía no está unido a su trabajo.");
        }

        public ResultadoImportacion MigrarCatalogosDesdeXML(String path, SocketImportacionComprobantesXML _socket, bool guardar, string rfcEmisor, Int32 idEmpresa, Int32 idSucursal, object configArticulo, object configCliente) { throw Pendiente("MigrarCatalogosDesdeXML"); }
        public void ActualizarDatosCancelacionCFDI(Int64 idCfdi, Boolean sincronizadoSAT, String mensaje, String cadenaConexion, SqlTransaction sqltran = null) { throw Pendiente("ActualizarDatosCancelacionCFDI"); }
        public int ObtenerEsquemaComprobante(Int64 idComprobante, String conn) { throw Pendiente("ObtenerEsquemaComprobante"); }
        public void Cancelar(String strEmiRfc, String strFolio, Int64 iNoAprobacion, String strSerie, Int32 iAnoAprobacion, String strComentario, String strRutaRpx,
            String strLogotipoRpx, String strRutaAlmacen, String rutaCer = "", String rutaKey = "", String contrasenaCSD = "", String PAC = "", String usuarioPAC = "",
            String contrasenaPAC = "", String razonCliente = "", DateTime? fechaCancelacion = null, String observacionesCancelacion = "", int numeroRegistrosPagina = 0) { throw Pendiente("Cancelar"); }
        public void ActualizarIdDocumento(SqlTransaction sqlTrans, long idDoc) { throw Pendiente("ActualizarIdDocumento"); }
        public Comprobante ConsultarCFD(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, EstatusDoc estatus = EstatusDoc.Vigente,
            TipoComprobante enumTipoComprobante = TipoComprobante.Todos, long iCom = 0) { throw Pendiente("ConsultarCFD"); }
        public void ObtenerCFDIDisponibles(string PAC, string usuarioPac, string passwordPac, string rfcEmisor, out long usados, out long disponibles, out long contratados) { throw Pendiente("ObtenerCFDIDisponibles"); }
        public DateTime ObtenerFechaServidorPac(string pac) { throw Pendiente("ObtenerFechaServidorPac"); }
        public void ExtensionXmlValida(PostedFile postedFile) { throw Pendiente("ExtensionXmlValida"); }
        public IList<Comprobante> VistaPreviaXmlRecividos(PostedFile postedFile, out int totalComprobantes, out decimal montoComprobantes) { throw Pendiente("VistaPreviaXmlRecividos"); }
        public void AlmacenarCFDRecibidos(System.Array xmls, bool emitido = false, object socket = null, int idEmpresa = 0, int idSucursal = 0) { throw Pendiente("AlmacenarCFDRecibidos"); }
        public CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros) { throw Pendiente("ObtenerCFDIsTimbrados"); }
        public IList<object> ObtenerDiarioCF(rptDiarioCFUI rptParametros) { throw Pendiente("ObtenerDiarioCF"); }
    }
}
