using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using VelleLio.Base.ActionFilters;
using VelleLio.Base.Data;
using VelleLio.Base.Utils;
using VelleLio.Base.View;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.CFDI.Core;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Data;
using VelleLio.Infraestructure.Services;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>
    /// ServiciosCFD's jobs: each action creates the service over the session's NHibernate transaction (begun by
    /// SessionPerRequestFilter on the database the session names) and hands the request's values on. Lists of rows
    /// (taxes, concepts) come as JSON arrays of arrays of strings; lists of ids and addresses as text split by '|'.
    /// </summary>
    [SessionPerRequestFilter]
    public class CFDController : ControladorBase
    {
        private readonly SessionManager _sm = new SessionManager();

        private ServiciosCFD Servicios { get { return new ServiciosCFD(_sm.currentDataBase, new CFDDAO(), new AddendaDAO()); } }

        /// <summary>A job that fails keeps none of its work: the request's transaction is rolled back, so the filter commits nothing.</summary>
        protected override void Deshacer()
        {
            if (_sm.currentDataBase != null) NHibernateHelper.Instance.RollbackTransactionOn(_sm.currentDataBase);
        }

        private static List<string[]> Renglones(string json)
        {
            return string.IsNullOrEmpty(json) ? null : (List<string[]>)JsonManager.ConvertJsonToObject(typeof(List<string[]>), json);
        }

        private static string[] Lista(string texto)
        {
            return string.IsNullOrEmpty(texto) ? new string[0] : texto.Split('|');
        }

        private static string Exito() { return JsonManager.CreateJSONMessage(true, "", ""); }

        [HttpPost]
        public JsonDataResult Guardar(string strFolio, DateTime dtFecha, long iNoAprobacion, int iAnoAprobacion, string strFormaDePago, decimal dSubtotal, decimal dTotal,
            int iTipoComprobante, long iIdDoc, string strSerie, string strCondPago, decimal dDescuento, string strMotDscto, string strMetodoDePago, string strEmiRfc,
            string strEmiNombre, string strEmiCalle, string strEmiMunicipio, string strEmiEstado, string strEmiPais, string iEmiCodigoPostal, string strEmiNoExterior,
            string strEmiNoInterior, string strEmiColonia, string strEmiLocalidad, string strEmiReferencia, bool bMismoDomicilioExpedicion, string strExpPais,
            string strExpCalle, string strExpNoExterior, string strExpNoInterior, string strExpColonia, string iExpCodigoPostal, string strExpMunicipio, string strExpEstado,
            string strExpLocalidad, string strExpReferencia, string strRecRfc, string strRecPais, string strRecNombre, string strRecCalle, string strRecNoExterior,
            string strRecNoInterior, string strRecColonia, string iRecCodigoPostal, string strRecMunicipio, string strRecEstado, string strRecLocalidad,
            string strRecReferencia, string strRutaCertificado, string strRutaLlave, string strContrasenaLlave, string htImpTrasl, string htImpRet, string htConceptos,
            string strRutaRpx, string strRutaAlmacen, string strXMLAddenda, string strLogotipoRpx, bool bValidarCSD, string rutaPAC, string usuarioPAC,
            string passwordPAC, long iComp = 0, string tipoCambio = "", string moneda = "", EnumTipoComprobanteEmitir tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFD,
            int tipoAddenda = 0, int idEmpresa = 0, bool esInterfaz = false, string razones = "", string etiquetaIVA = "", string etiquetaISR = "",
            string etiquetaIVARetenido = "", string etiquetaIEPS = "", string razonCliente = "", string etiquetasExtras = "", bool esVistaPrevia = false,
            string observacionesCancelacion = "", string strXMLComplemento = "", int tipoComplemento = 0, string regimenesFiscales = "", int numeroRegistrosPagina = 0,
            string etiquetaRetencionLocal = "", string impRetLocal = "", string nombreImpuestoRetencionLocal = "", string htImpLoc = "", string nombreImpuestoTrasladadoLocal = "",
            string regimenFiscal = "", string numeroCuenta = "", string horaVistaPrevia = "", bool permiteActualizar = false, bool imprimir24Horas = false,
            DateTime? fechaCancelacion = null, string etiquetaILT = "", bool noGenerarPDF = false, bool bEsAmortizacion = false, int idSucursal = 0,
            decimal montoFolioFiscalOriginal = 0, DateTime? fechaFolioFiscalOriginal = null, string folioFiscalOriginal = "", string retencionDevolucionArticulo = "",
            string strFormatoCantidad = "", decimal totalSincargos = 0, bool mostrarRetencionDevolucionArticulo = false)
        {
            return Responder(() =>
            {
                Servicios.Guardar(strFolio, dtFecha, iNoAprobacion, iAnoAprobacion, strFormaDePago, dSubtotal, dTotal, iTipoComprobante, iIdDoc, strSerie, strCondPago,
                    dDescuento, strMotDscto, strMetodoDePago, strEmiRfc, strEmiNombre, strEmiCalle, strEmiMunicipio, strEmiEstado, strEmiPais, iEmiCodigoPostal,
                    strEmiNoExterior, strEmiNoInterior, strEmiColonia, strEmiLocalidad, strEmiReferencia, bMismoDomicilioExpedicion, strExpPais, strExpCalle,
                    strExpNoExterior, strExpNoInterior, strExpColonia, iExpCodigoPostal, strExpMunicipio, strExpEstado, strExpLocalidad, strExpReferencia, strRecRfc,
                    strRecPais, strRecNombre, strRecCalle, strRecNoExterior, strRecNoInterior, strRecColonia, iRecCodigoPostal, strRecMunicipio, strRecEstado,
                    strRecLocalidad, strRecReferencia, strRutaCertificado, strRutaLlave, strContrasenaLlave, Renglones(htImpTrasl) ?? new List<string[]>(),
                    Renglones(htImpRet) ?? new List<string[]>(), Renglones(htConceptos) ?? new List<string[]>(), strRutaRpx, strRutaAlmacen, strXMLAddenda, strLogotipoRpx,
                    bValidarCSD, rutaPAC, usuarioPAC, passwordPAC, iComp, tipoCambio, moneda, tipoComprobanteEmitir, tipoAddenda, idEmpresa, esInterfaz, razones,
                    etiquetaIVA, etiquetaISR, etiquetaIVARetenido, etiquetaIEPS, razonCliente, Lista(etiquetasExtras), esVistaPrevia, observacionesCancelacion,
                    strXMLComplemento, tipoComplemento, Lista(regimenesFiscales).ToList(), numeroRegistrosPagina, etiquetaRetencionLocal, Renglones(impRetLocal),
                    nombreImpuestoRetencionLocal, Renglones(htImpLoc), nombreImpuestoTrasladadoLocal, regimenFiscal, numeroCuenta, horaVistaPrevia, permiteActualizar,
                    imprimir24Horas, fechaCancelacion, etiquetaILT, noGenerarPDF, bEsAmortizacion, idSucursal, montoFolioFiscalOriginal, fechaFolioFiscalOriginal,
                    folioFiscalOriginal, retencionDevolucionArticulo, strFormatoCantidad, totalSincargos, null, null, mostrarRetencionDevolucionArticulo);
                return Exito();
            });
        }

        public JsonDataResult ConsultarXML(long iIdDocto)
        {
            return Responder(() => Servicios.ConsultarXML(iIdDocto));
        }

        [HttpPost]
        public JsonDataResult Eliminar(long iId, string strRutaArchivo = "", string strNombreArchivo = "", bool emitido = true)
        {
            return Responder(() => { Servicios.Eliminar(iId, strRutaArchivo, strNombreArchivo, emitido); return Exito(); });
        }

        [HttpPost]
        public JsonDataResult CambiarEstatus(long id, EstatusDoc eEstatus, string strComentario, DateTime? fechaCancelacion = null)
        {
            return Responder(() => { Servicios.CambiarEstatus(id, eEstatus, strComentario, fechaCancelacion); return Exito(); });
        }

        [HttpPost]
        public JsonDataResult RegenerarPDF(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, string strComentario,
            string strRutaRpx, string strLogotipoRpx, string strRutaAlmacen, string rutaCer = "", string rutaKey = "", string contrasenaCSD = "", string PAC = "",
            string usuarioPAC = "", string contrasenaPAC = "", string razonCliente = "", string observacionesCancelacion = "", int numeroRegistrosPagina = 0)
        {
            return Responder(() =>
            {
                Servicios.RegenerarPDF(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion, strComentario, strRutaRpx, strLogotipoRpx, strRutaAlmacen,
                    rutaCer, rutaKey, contrasenaCSD, PAC, usuarioPAC, contrasenaPAC, razonCliente, observacionesCancelacion, numeroRegistrosPagina);
                return Exito();
            });
        }

        [HttpPost]
        public JsonDataResult Cancelar(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, string strComentario,
            string strRutaRpx, string strLogotipoRpx, string strRutaAlmacen, string rutaCer = "", string rutaKey = "", string contrasenaCSD = "", string PAC = "",
            string usuarioPAC = "", string contrasenaPAC = "", string razonCliente = "", DateTime? fechaCancelacion = null, string observacionesCancelacion = "",
            int numeroRegistrosPagina = 0)
        {
            return Responder(() =>
            {
                Servicios.Cancelar(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion, strComentario, strRutaRpx, strLogotipoRpx, strRutaAlmacen,
                    rutaCer, rutaKey, contrasenaCSD, PAC, usuarioPAC, contrasenaPAC, razonCliente, fechaCancelacion, observacionesCancelacion, numeroRegistrosPagina);
                return Exito();
            });
        }

        /// <summary>A received CFD (its XML) is checked and stored; the answer is the text of the checks.</summary>
        [HttpPost, ValidateInput(false)]
        public JsonDataResult RecibirValidarCFD(string strXml, string strRutaAlmacen)
        {
            return Responder(() => JsonManager.CreateJSONMessage(true, Servicios.RecibirValidarCFD(strXml, strRutaAlmacen), ""));
        }

        [HttpPost]
        public JsonDataResult ValidarComprobante(string ids)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ValidarComprobante(Lista(ids))));
        }

        [HttpPost]
        public JsonDataResult CFDValidarPapel(string rfcEmisor, string serie, long folio, string noAprobacion, int anioAprobacion, DateTime fechaEmision, string noCertificado)
        {
            return Responder(() => JsonManager.CreateJSONMessage(true, Servicios.CFDValidarPapel(rfcEmisor, serie, folio, noAprobacion, anioAprobacion, fechaEmision, noCertificado), ""));
        }

        /// <summary>The documents the filters select (a page of them when iPageSize is given); they stay in the session for the zip and the e-mail.</summary>
        public JsonDataResult ObtenerComprobantes(string serie = "-1", string folio = "", DateTime? fechaInicio = null, DateTime? fechaFin = null,
            TipoComprobante tipoComprobante = 0, string metodoPago = "", decimal importe = 0, string emisorRFC = "", string emisorNombre = "", string receptorRFC = "",
            string receptorNombre = "", bool emitidos = true, EstatusDoc estatusDocumento = EstatusDoc.Todos, int iPageIndex = 0, int iPageSize = 0, long iId = 0,
            long iNoAprobacion = 0, int iAnoAprobacion = 0, long iIdDocto = 0, TipoCFD tipoCFD = 0, bool sinSerie = false, int iEsquema = 0)
        {
            return Responder(() =>
            {
                var servicios = Servicios;
                var lista = servicios.ObtenerComprobantes(serie, folio, fechaInicio, fechaFin, tipoComprobante, metodoPago, importe, emisorRFC, emisorNombre, receptorRFC,
                    receptorNombre, emitidos, estatusDocumento, iPageIndex, iPageSize, iId, iNoAprobacion, iAnoAprobacion, iIdDocto, tipoCFD, sinSerie, iEsquema);
                Session[(emitidos ? EnumTipoBusquedaComprobante.Emitido : EnumTipoBusquedaComprobante.Recibido).ToString()] = lista;
                long total = servicios.ObtenerTotalComprobantes(serie, string.IsNullOrEmpty(folio) ? 0 : long.Parse(folio), fechaInicio, fechaFin, tipoComprobante,
                    metodoPago, importe, emisorRFC, emisorNombre, receptorRFC, receptorNombre, emitidos, estatusDocumento, 0, 0, iId, (int)iNoAprobacion, iAnoAprobacion,
                    iIdDocto, tipoCFD, sinSerie);
                return JsonManager.CreateJSONMessageWithRows("rows", JsonManager.ConvertObjectToJSON(lista), (int)total);
            });
        }

        public JsonDataResult CFDConsultaRecibidos(string estatus, int pageIndex, int pageSize)
        {
            return Responder(() =>
            {
                int total;
                var lista = Servicios.CFDConsultaRecibidos(estatus, pageIndex, pageSize, out total);
                return JsonManager.CreateJSONMessageWithRows("rows", JsonManager.ConvertObjectToJSON(lista), total);
            });
        }

        public JsonDataResult ObtenerComprobantesPreImpresos(string serie = "-1", int folio = 0, DateTime? fechaInicio = null, DateTime? fechaFin = null,
            string metodoPago = "", decimal montoOperacion = 0, decimal montoImpuesto = 0, string emisorRFC = "", string emisorNombre = "", string receptorRFC = "",
            string receptorNombre = "", bool emitidos = true, bool estado = true, long iIdDocto = 0)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerComprobantesPreImpresos(serie, folio, fechaInicio, fechaFin, metodoPago, montoOperacion,
                montoImpuesto, emisorRFC, emisorNombre, receptorRFC, receptorNombre, emitidos, estado, iIdDocto)));
        }

        /// <summary>The month's totals for the SAT report; with insertarEnTabla the documents are also written to the report table.</summary>
        public JsonDataResult ObtenerTotalesReporteMensualCFD(string rfc, int anio, int mes, int esquema, bool insertarEnTabla = false)
        {
            return Responder(() =>
            {
                IList<string> errores;
                decimal importeSinIVA;
                var totales = Servicios.ObtenerTotalesReporteMensualCFD(rfc, anio, mes, esquema, out errores, out importeSinIVA, insertarEnTabla,
                    (PostedFile)Session["file_anexar"]);
                return ComoJson(new { success = true, totales, errores, importeSinIVA });
            });
        }

        public JsonDataResult ObtenerComprobantesTablaReporteMensualCFD(string rfcEmisor = "", int anioGenerado = -1, int mesGenerado = -1, int esquema = 1)
        {
            return Responder(() => ComoJson(Servicios.ObtenerComprobantesTablaReporteMensualCFD(rfcEmisor: rfcEmisor, anioGenerado: anioGenerado, mesGenerado: mesGenerado, esquema: esquema)));
        }

        [HttpPost]
        public JsonDataResult EliminarComprobantesReporteMensualCFD(string rfc, int anio, int mes, int esquema)
        {
            return Responder(() => { Servicios.EliminarComprobantesReporteMensualCFD(rfc, anio, mes, esquema); return Exito(); });
        }

        public JsonDataResult ExistenComprobantesInsertadosCFD(string rfc, int anio, int mes, int esquema)
        {
            return Responder(() => JsonManager.CreateJSONMessage(true, "", "existen: " + Servicios.ExistenComprobantesInsertadosCFD(rfc, anio, mes, esquema).ToString().ToLower()));
        }

        /// <summary>Writes the month's report files (merged with a previous report uploaded through AnexarArchivo) and answers their totals.</summary>
        [HttpPost]
        public JsonDataResult ExportarComprobantes(int anio, int mes, string rfcEmisor, int idEmpresa, int esquema, int numeroComplementaria = 0)
        {
            return Responder(() =>
            {
                int registrosAnterior, registrosAdicionado, vigentes, cancelados, canceladosAnterior, vigentesAnterior;
                decimal importeAnterior, importeAdicionado, totalVigente, totalCancelado, impuestoVigente, impuestoCancelado, vigenteAnterior, canceladoAnterior,
                    impuestoVigenteAnterior, impuestoCanceladoAnterior;
                var resultado = Servicios.ExportarComprobantes(anio, mes, rfcEmisor, idEmpresa, esquema, out registrosAnterior, out registrosAdicionado, out importeAnterior,
                    out importeAdicionado, out totalVigente, out totalCancelado, out impuestoVigente, out impuestoCancelado, out vigentes, out cancelados, out canceladosAnterior,
                    out vigentesAnterior, out vigenteAnterior, out canceladoAnterior, out impuestoVigenteAnterior, out impuestoCanceladoAnterior, numeroComplementaria);
                return ComoJson(new
                {
                    success = true, resultado, totales = new
                    {
                        registrosAnterior, registrosAdicionado, importeAnterior, importeAdicionado, totalVigente, totalCancelado, impuestoVigente, impuestoCancelado,
                        vigentes, cancelados, canceladosAnterior, vigentesAnterior, vigenteAnterior, canceladoAnterior, impuestoVigenteAnterior, impuestoCanceladoAnterior
                    }
                });
            });
        }

        /// <summary>The previous month's report (or the file the report merges) the next ExportarComprobantes reads from the session.</summary>
        [HttpPost]
        public JsonDataResult AnexarArchivo()
        {
            return Responder(() =>
            {
                var archivo = Request.Files[0];
                var copia = new MemoryStream();
                archivo.InputStream.CopyTo(copia);
                copia.Position = 0;
                Session["file_anexar"] = new PostedFile { FileName = archivo.FileName, FileFisic = copia };
                return Exito();
            });
        }

        /// <summary>A zip (under CFD\Temp\) with the files of the documents chosen from the last query's list; the answer names it.</summary>
        [HttpPost]
        public JsonDataResult ObtenerZipComprobantes(string ids, EnumTipoBusquedaComprobante tipoBusqueda, EnumTipoArchivo tipoArchivo, string fisicPath = "", bool imprimir24horas = false)
        {
            return Responder(() =>
            {
                var archivos = Servicios.ObtenerRutaZipComprobantesFisicos(Lista(ids), tipoBusqueda, tipoArchivo, fisicPath, null, true, imprimir24horas);
                var nombre = "Comprobantes_" + tipoBusqueda + "s_" + Tools.ObtenerNombreArchivoHoy() + ".zip";
                Tools.EmpaquetarZIP(archivos, AppDomain.CurrentDomain.BaseDirectory + "CFD\\Temp\\", nombre);
                return JsonManager.CreateJSONMessage(true, "CFD/Temp/" + nombre, "");
            });
        }

        /// <summary>Sends the documents by e-mail through the SMTP server of the appSettings SMTP.*.</summary>
        [HttpPost]
        public JsonDataResult EnviarComprobantes(string ids, string tipoBusqueda, string cuentaCorreo, string nombreEmpresa, string fisicPath = "",
            bool bEmpaquetar = true, string cuerpoCorreo = "", bool imprimir24horas = false)
        {
            return Responder(() =>
            {
                var ajustes = ConfigurationManager.AppSettings;
                Servicios.EnviarComprobantes(ids, tipoBusqueda, ajustes["SMTP.Remitente"], Lista(cuentaCorreo), nombreEmpresa, fisicPath, ajustes["SMTP.Servidor"],
                    int.Parse(ajustes["SMTP.Puerto"]), bool.Parse(ajustes["SMTP.SSL"]), ajustes["SMTP.Usuario"], ajustes["SMTP.Contrasena"], bEmpaquetar, null,
                    ajustes["SMTP.PaginaDistribuidor"], cuerpoCorreo, imprimir24horas);
                return Exito();
            });
        }

        public JsonDataResult ObtenerIdInternoCFD(long idDocto, string tipoBusqueda)
        {
            return Responder(() => JsonManager.CreateJSONMessage(true, "", "id: " + Servicios.ObtenerIdInternoCFD(idDocto, tipoBusqueda)));
        }

        public JsonDataResult ObtenerIdCFD(long idComprobante)
        {
            return Responder(() => JsonManager.CreateJSONMessage(true, "", "id: " + Servicios.ObtenerIdCFD(idComprobante, _sm.cadenaConexion)));
        }

        public JsonDataResult ObtenerCFDIDisponibles(string PAC, string usuarioPac, string passwordPac, string rfcEmisor)
        {
            return Responder(() =>
            {
                long usados, disponibles, contratados;
                Servicios.ObtenerCFDIDisponibles(PAC, usuarioPac, passwordPac, rfcEmisor, out usados, out disponibles, out contratados);
                return JsonManager.CreateJSONMessage(true, "", "usados: " + usados + ", disponibles: " + disponibles + ", contratados: " + contratados);
            });
        }

        public JsonDataResult ObtenerFechaServidorPac(string pac)
        {
            return Responder(() => JsonManager.CreateJSONMessage(true, Servicios.ObtenerFechaServidorPac(pac).ToString("yyyy-MM-ddTHH:mm:ss"), ""));
        }

        public JsonDataResult ObtenerCFDIsTimbrados(string PAC, string usuario, string password, DateTime? fechaEmisionInicio = null, DateTime? fechaEmisionFin = null,
            string uuid = null, string folio = null, int limit = 100)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerCFDIsTimbrados(new CFDIParametrosBuscar
            {
                PAC = PAC, Usuario = usuario, Password = password, fechaEmisionInicio = fechaEmisionInicio ?? DateTime.MinValue,
                fechaEmisionInicioSpecified = fechaEmisionInicio.HasValue, fechaEmisionFin = fechaEmisionFin ?? DateTime.MinValue,
                fechaEmisionFinSpecified = fechaEmisionFin.HasValue, uuid = uuid, folio = folio, limit = limit, limitSpecified = true
            })));
        }

    }
}
