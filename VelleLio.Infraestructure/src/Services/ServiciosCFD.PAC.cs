using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using VelleLio.Base.Excepciones;
using VelleLio.Base.Sockets;
using VelleLio.CFD;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Handlers;
using VelleLio.CFD.Models;
using VelleLio.CFDI.Core;
using VelleLio.Infraestructure.Core;

namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// The IServiciosCFD members no other piece of ServiciosCFD holds, each joined to the code that does its work; those
    /// whose work no code does and that nothing calls throw NotImplementedException, as GenericXMLDAO does.
    /// </summary>
    public partial class ServiciosCFD
    {
        private static NotImplementedException SinCodigo(string miembro)
        {
            return new NotImplementedException("ServiciosCFD." + miembro + " no tiene código que haga su trabajo.");
        }

        /// <summary>The stored document with those data (any one when iCom, its id, is 0), or null.</summary>
        public Comprobante ConsultarCFD(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, EstatusDoc estatus = EstatusDoc.Vigente,
            TipoComprobante enumTipoComprobante = TipoComprobante.Todos, long iCom = 0)
        {
            return _cfdDAO.FindAllByProperties(
                new[] { "sqlTrans", "strEmisorRfc", "iFolio", "iNoAprobacion", "strSerie", "iAnoAprobacion", "iEstatus", "tipoComprobante", "iId" },
                new object[] { _sqlTrans, strEmiRfc, strFolio, iNoAprobacion, strSerie ?? "", iAnoAprobacion, estatus, enumTipoComprobante, iCom }).FirstOrDefault();
        }

        /// <summary>
        /// Cancels a document in force: its status becomes Cancelado, then RegenerarPDF cancels a CFDI through its PAC
        /// (the document's CancelarCFDI) and writes the PDF again.
        /// </summary>
        public void Cancelar(String strEmiRfc, String strFolio, Int64 iNoAprobacion, String strSerie, Int32 iAnoAprobacion, String strComentario, String strRutaRpx,
            String strLogotipoRpx, String strRutaAlmacen, String rutaCer = "", String rutaKey = "", String contrasenaCSD = "", String PAC = "", String usuarioPAC = "",
            String contrasenaPAC = "", String razonCliente = "", DateTime? fechaCancelacion = null, String observacionesCancelacion = "", int numeroRegistrosPagina = 0)
        {
            var comprobante = ConsultarCFD(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion, EstatusDoc.Vigente);
            if (comprobante == null)
                throw new VelleLioException("No se encontró el comprobante vigente a cancelar.");
            CambiarEstatus(comprobante.Id, EstatusDoc.Cancelado, strComentario, fechaCancelacion ?? DateTime.Now);
            RegenerarPDF(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion, strComentario, strRutaRpx, strLogotipoRpx, strRutaAlmacen, rutaCer, rutaKey,
                contrasenaCSD, PAC, usuarioPAC, contrasenaPAC, razonCliente, observacionesCancelacion, numeroRegistrosPagina);
        }

        /// <summary>The PAC account's stamps, through the document classes (DocumentoBase.ObtenerCFDIDisponibles).</summary>
        public void ObtenerCFDIDisponibles(string PAC, string usuarioPac, string passwordPac, string rfcEmisor, out long usados, out long disponibles, out long contratados)
        {
            DocumentoConfig.ObtenerDocumento(1).CrearInstancia().ObtenerCFDIDisponibles(
                new DatosExternos { { "PAC", PAC }, { "usuarioPAC", usuarioPac }, { "passwordPAC", passwordPac }, { "rfcEmisor", rfcEmisor } },
                out usados, out disponibles, out contratados);
        }

        /// <summary>The PAC server's date, through the document classes (DocumentoBase.ObtenerFechaServidorPAC).</summary>
        public DateTime ObtenerFechaServidorPac(string pac)
        {
            DateTime fecha;
            DocumentoConfig.ObtenerDocumento(1).CrearInstancia().ObtenerFechaServidorPAC(new DatosExternos { { "PAC", pac } }, out fecha);
            return fecha;
        }

        /// <summary>The CFDIs the PAC named in the parameters stamped, through ServiciosPAC.</summary>
        public CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros)
        {
            return new ServiciosPAC().ObtenerCFDIsTimbrados(parametros);
        }

        public ResultadoImportacion MigrarCatalogosDesdeXML(String path, SocketImportacionComprobantesXML _socket, bool guardar, string rfcEmisor, Int32 idEmpresa, Int32 idSucursal, object configArticulo, object configCliente) { throw SinCodigo("MigrarCatalogosDesdeXML"); }
        public void ActualizarDatosCancelacionCFDI(Int64 idCfdi, Boolean sincronizadoSAT, String mensaje, String cadenaConexion, SqlTransaction sqltran = null) { throw SinCodigo("ActualizarDatosCancelacionCFDI"); }
        public int ObtenerEsquemaComprobante(Int64 idComprobante, String conn) { throw SinCodigo("ObtenerEsquemaComprobante"); }
        public void ActualizarIdDocumento(SqlTransaction sqlTrans, long idDoc) { throw SinCodigo("ActualizarIdDocumento"); }
        public void ExtensionXmlValida(PostedFile postedFile) { throw SinCodigo("ExtensionXmlValida"); }
        public IList<Comprobante> VistaPreviaXmlRecividos(PostedFile postedFile, out int totalComprobantes, out decimal montoComprobantes) { throw SinCodigo("VistaPreviaXmlRecividos"); }
        public void AlmacenarCFDRecibidos(System.Array xmls, bool emitido = false, object socket = null, int idEmpresa = 0, int idSucursal = 0) { throw SinCodigo("AlmacenarCFDRecibidos"); }
        public IList<object> ObtenerDiarioCF(rptDiarioCFUI rptParametros) { throw SinCodigo("ObtenerDiarioCF"); }
    }
}
