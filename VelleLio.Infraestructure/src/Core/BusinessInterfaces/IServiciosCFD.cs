/*
 * Declares the service contract for electronic tax receipts. It covers issuing a receipt through
 * Guardar, regenerating its PDF, cancelling or changing its status, and querying or paging stored
 * receipts. It also covers receiving and validating incoming XML, building monthly report data and
 * exports, zipping and emailing files, and reading stamp counts from a PAC. A receipt is addressed
 * either by an id or by the issuer RFC, folio, approval number, series and approval year, and some
 * operations come in both forms. Most query members make their filters optional, so callers pass
 * named arguments for just the criteria they use.
 */
using System;
using System.Collections.Generic;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.Base.Sockets;
using VelleLio.CFDI.Core;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
    public interface IServiciosCFD
    {
        ResultadoImportacion MigrarCatalogosDesdeXML(String path, SocketImportacionComprobantesXML _socket, bool guardar, string rfcEmisor, Int32 idEmpresa, Int32 idSucursal, object configArticulo, object configCliente);

        /// <summary>
        /// The transaction is optional, so this update can either run alone on the connection
        /// string or join a caller's unit of work.
        /// </summary>
        void ActualizarDatosCancelacionCFDI(Int64 idCfdi, Boolean sincronizadoSAT, String mensaje, String cadenaConexion, SqlTransaction sqltran = null);

		Int64 ObtenerIdCFD(Int64 idComprobante, String conn);
		
		IList<Comprobante> ObtenerComprobanteEliminar(SqlTransaction sqlTrans, Int64 idDocumento);
		
		int ObtenerEsquemaComprobante(Int64 idComprobante, String conn);

        /// <summary>
        /// The first five parameters identify the receipt: issuer RFC, folio as a string, approval
        /// number as an Int64, series and approval year. Cancelar below takes the same key in the
        /// same order. Certificate, key, PAC and paging settings are optional and can be passed by
        /// name.
        /// </summary>
        void RegenerarPDF(
            string strEmiRfc
            , string strFolio
            , Int64 iNoAprobacion
            , string strSerie
            , Int32 iAnoAprobacion
            , string strComentario
            , string strRutaRpx
            , string strLogotipoRpx
            , string strRutaAlmacen
            , string rutaCer = ""
            , string rutaKey = ""
            , string contrasenaCSD = ""
            , string PAC = ""
            , string usuarioPAC = ""
            , string contrasenaPAC = ""
            , string razonCliente = ""
            , string observacionesCancelacion = ""
            , int numeroRegistrosPagina = 0);

        /// <summary>
        /// This member takes nearly the same filters as ObtenerComprobantes, including page index
        /// and size, but folio is a long here, iNoAprobacion is an int and there is no iEsquema. A
        /// caller pairing a count with a page must convert between these types and pass matching
        /// filters to both.
        /// </summary>
        long ObtenerTotalComprobantes(
            string serie = "-1"
            , long folio = 0
            , DateTime? fechaInicio = null
            , DateTime? fechaFin = null
            , TipoComprobante tipoComprobante = TipoComprobante.Todos
            , string metodoPago = ""
            , decimal importe = 0m
            , string emisorRFC = ""
            , string emisorNombre = ""
            , string receptorRFC = ""
            , string receptorNombre = ""
            , bool emitidos = true
            , EstatusDoc estatusDocumento = EstatusDoc.Todos
            , int iPageIndex = 0
            , int iPageSize = 0
            , long iId = 0
            , int iNoAprobacion = 0
            , int iAnoAprobacion = 0
            , long iIdDocto = 0
            , TipoCFD tipoCFD = TipoCFD.Ninguno
            , bool sinSerie = false);
        /// <summary>
        /// The required parameters run positionally from folio through the PAC password. They fall
        /// into groups: receipt header, issuer address, expedition address (plus
        /// bMismoDomicilioExpedicion), receiver address, certificate files, and the taxes and line
        /// items. Each tax and line-item row is a string array whose column layout this signature
        /// does not define. Postal codes are typed String. Everything from iComp onward is
        /// optional, so pass those values by name, because a positional slip would silently land a
        /// value in a neighbouring parameter of the same type.
        /// </summary>
        void Guardar(String strFolio                                ,DateTime dtFecha                                   ,Int64 iNoAprobacion                                ,
                     Int32 iAnoAprobacion                           ,String strFormaDePago                              ,Decimal dSubtotal                                  ,
                     Decimal dTotal                                 ,Int32 iTipoComprobante                             ,Int64 iIdDoc                                       ,
                     String strSerie                                ,String strCondPago                                 ,Decimal dDescuento                                 ,
                     String strMotDscto                             ,String strMetodoDePago                             ,String strEmiRfc                                   ,
                     String strEmiNombre                            ,String strEmiCalle                                 ,String strEmiMunicipio                             ,
                     String strEmiEstado                            ,String strEmiPais                                  ,String iEmiCodigoPostal                            ,
                     String strEmiNoExterior                        ,String strEmiNoInterior                            ,String strEmiColonia                               ,
                     String strEmiLocalidad                         ,String strEmiReferencia                            ,Boolean bMismoDomicilioExpedicion                  ,
                     String strExpPais                              ,String strExpCalle                                 ,String strExpNoExterior                            ,
                     String strExpNoInterior                        ,String strExpColonia                               ,String iExpCodigoPostal                            ,
                     String strExpMunicipio                         ,String strExpEstado                                ,String strExpLocalidad                             ,
                     String strExpReferencia                        ,String strRecRfc                                   ,String strRecPais                                  ,
                     String strRecNombre                            ,String strRecCalle                                 ,String strRecNoExterior                            ,
                     String strRecNoInterior                        ,String strRecColonia                               ,String iRecCodigoPostal                            ,
                     String strRecMunicipio                         ,String strRecEstado                                ,String strRecLocalidad                             ,
                     String strRecReferencia                        ,String strRutaCertificado                          ,String strRutaLlave                                ,
                     String strContrasenaLlave                      ,List<String[]>htImpTrasl                           ,List<String[]>htImpRet                             ,
                     List<String[]>htConceptos                      ,String strRutaRpx                                  ,String strRutaAlmacen                              ,
                     String strAddenda                              ,String strLogotipoRpx                              ,Boolean bValidarCSD                                ,
                     String rutaPAC                                 ,String usuarioPAC                                  ,String passwordPAC                                 ,
                     Int64 iComp=0                                  ,String TipoCambio=""                               ,String Moneda=""                                   , 
                     EnumTipoComprobanteEmitir tipoComprobanteEmitir = EnumTipoComprobanteEmitir.CFD, int tipoAddenda = 0
                    ,int idEmpresa = 0                              ,bool esInterfaz = false                            ,String razones = ""                                   
                    ,String etiquetaIVA = ""                        ,String etiquetaISR = ""                            ,String etiquetaIVARetenido = ""                    
                    ,String etiquetaIEPS = ""                       ,String razonCliente = ""                           ,String[] etiquetasExtras = null                    
                    ,bool esVistaPrevia = false                     ,String observacionesCancelacion = ""               ,String strXMLComplemento = ""                      
                    ,int tipoComplemento = 0                        ,IList<String> regimenesFiscales = null             ,int numeroRegistrosPagina = 0                      
                    ,String etiquetaRetencionLocal = ""             ,List<String[]> impRetLocal = null                  ,String nombreImpuestoRetencionLocal = ""           
                    ,List<String[]> htImpLoc = null                 ,String nombreImpuestoTrasladadoLocal = ""          ,String regimenFiscal = ""                          
                    ,String numeroCuenta = ""                       ,String horaVistaPrevia = ""                        ,Boolean permiteActualizar = false                  
                    ,bool imprimir24Horas = false                   ,DateTime? fechaCancelacion = null                  ,String etiquetaILT = ""                            
                    ,bool noGenerarPDF = false                      , bool bEsAmortizacion = false                      ,int idSucursal = 0                                 
                    ,decimal montoFolioFiscalOriginal = 0           ,DateTime? fechaFolioFiscalOriginal = null          ,string folioFiscalOriginal = ""                    
                    ,string retencionDevolucionArticulo = ""                      ,string strFormatoCantidad = ""                          
                    ,decimal totalSincargos = 0                     ,Hashtable datoscartaporte = null                   ,Hashtable textosSubtotales = null
                    ,bool mostrarRetencionDevolucionArticulo = false
                    );
				
		String RecibirValidarCFD(String strXml, String strRutaAlmacen);
		
		/// <summary>
		/// Only one page is returned, and the full match count comes back through totalCount, so a
		/// caller can work out the number of pages.
		/// </summary>
		IList<Comprobante> CFDConsultaRecibidos(String estatus, Int32 pageIndex, Int32 pageSize, out int totalCount);
		
		/// <summary>
		/// Here folio is a string and iNoAprobacion a long, which differ from the types in
		/// ObtenerTotalComprobantes. iEsquema is an extra optional filter at the end.
		/// </summary>
		IList<Comprobante> ObtenerComprobantes(
                String   serie = "-1",
				String   folio = "",
                DateTime? fechaInicio = null, 
                DateTime? fechaFin = null, 
                TipoComprobante tipoComprobante = TipoComprobante.Todos, 
                string metodoPago = "",
                decimal importe = 0,
                string emisorRFC = "",
                string emisorNombre = "",
                string receptorRFC = "",
                string receptorNombre = "",
                bool emitidos = true,
                EstatusDoc estatusDocumento = EstatusDoc.Todos,
                int iPageIndex = 0,
                int iPageSize = 0,
                long iId = 0,
				long iNoAprobacion = 0,
                int iAnoAprobacion = 0,
                long iIdDocto = 0,
                TipoCFD tipoCFD = TipoCFD.Ninguno,
			    bool sinSerie = false,
				int iEsquema = 0
				);
				
		/// <summary>
		/// The ids come as a string array whose meaning depends on tipoBusqueda, and tipoArchivo
		/// chooses the file kind. The transaction and the two flags are optional.
		/// </summary>
		IList<string> ObtenerRutaZipComprobantesFisicos(string[] strIds, EnumTipoBusquedaComprobante tipoBusqueda, EnumTipoArchivo tipoArchivo, string FisicPath, SqlTransaction trans = null, bool esDescarga = false, bool imprimir24horas = false);
		
		/// <summary>
		/// SMTP server, port, SSL and credentials are passed on every call rather than held by the
		/// service. Attachments can come as rutaArchivos, with an optional extra listaArchivos.
		/// </summary>
		void EnviarCorreoComprobantes(String correoelectronico, String servidorSMTP, Int32 puertoSMTP, bool SSL, string usuarioSMTP, String passwordSMTP, String[] para, List<String> rutaArchivos, String nombreEmpresa, String paginaDistribuidor, IList<string> listaArchivos = null, string cuerpoCorreoFactura = "");
		
		String ConsultarXML(Int64 iIdDocto);
		
		/// <summary>
		/// Besides the returned String, the method returns a list of errors and an amount without
		/// IVA through out parameters. insertarEnTabla defaults to false.
		/// EliminarComprobantesReporteMensualCFD, InsertarComprobantesTablaReporteMensualCFD and
		/// ExistenComprobantesInsertadosCFD share the same key of RFC, year, month and esquema.
		/// </summary>
		String ObtenerTotalesReporteMensualCFD(String rfc, Int32 anio, Int32 mes, int esquema, out IList<string> listaErrores, out decimal importeSinIVA, bool insertarEnTabla = false, PostedFile archivoAnexar = null);
		
		void EliminarComprobantesReporteMensualCFD(String rfc, Int32 anio, Int32 mes, int esquema);
		
		void InsertarComprobantesTablaReporteMensualCFD(IList<Comprobante> comprobantes, String rfc, Int32 anio, Int32 mes, int esquema);

        bool ExistenComprobantesInsertadosCFD(String rfc, Int32 anio, Int32 mes, int esquema);

        /// <summary>
        /// Every filter is optional. Ranges are given as Inicio and Fin pairs, and dates and times
        /// are plain strings whose format the signature does not fix. Unlike the report methods
        /// above, esquema has a default here.
        /// </summary>
        DataTable ObtenerComprobantesTablaReporteMensualCFD(
            String rfcReceptor = ""
            , String rfcEmisor = ""
            , String serie = ""
            , String folio = ""
            , Int32 anio = -1
            , Int32 noAprobacion = -1
            , String fechaExpedicionInicio = ""
            , String fechaExpedicionFin = ""
            , String horaExpedicionInicio = ""
            , String horaExpedicionFin = ""
            , Decimal montoTotalOperacionInicio = -1
            , Decimal montoTotalOperacionFin = -1
            , Decimal montoTotalIvaInicio = -1
            , Decimal montoTotalIvaFin = -1
            , Int32 tipoIva = -1
            , Int32 estatusDoc = -1
            , String tipoDoc = ""
            , Int32 numeroPedAduanal = -1
            , String fechaPedAduaneroInicio = ""
            , String fechaPedAduaneroFin = ""
            , String nombreAduana = ""
            , Int32 ordenarPor = -1
            , Int32 anioGenerado = -1
            , Int32 mesGenerado = -1
            , Int32 esquema = 1);

		/// <summary>
		/// All eighteen out parameters must be given variables at each call site. They report
		/// counts, amounts, and totals for in-force and cancelled receipts, both current and
		/// previous. numeroComplementaria is the last argument and comes after them.
		/// </summary>
		IList<String> ExportarComprobantes(int anio
               , int mes
               , String rfcEmisor
               , int idEmpresa
               , int esquema
               , out int numRegistrosAnterior
               , out int numRegistrosAdicionado
               , out Decimal importeAnterior
               , out Decimal importeAdicionado
               , out Decimal totalVigente
               , out Decimal totalCancelado
               , out Decimal totalImpuestoVigente
               , out Decimal totalImpuestoCancelado
               , out int totalComVig
               , out int totalComCan
               , out int totalComCanAnt
               , out int totalComVigAnt
               , out Decimal totalVigenteAnterior
               , out Decimal totalCanceladoAnterior
               , out Decimal totalImpuestoVigenteAnterior
               , out Decimal totalImpuestoCanceladoAnterior
               , int numeroComplementaria);
		
		String TextoValidacionParse(String strTipoVal, String strVal);
		
		/// <summary>
		/// Here tipoBusqueda is a string, whereas ObtenerRutaZipComprobantesFisicos takes an
		/// EnumTipoBusquedaComprobante.
		/// </summary>
		long ObtenerIdInternoCFD(long idDocto, string tipoBusqueda);

        /// <summary>
        /// The ids come as one string here rather than the string array used by
        /// ObtenerRutaZipComprobantesFisicos. bEmpaquetar defaults to true, and the transaction is
        /// optional.
        /// </summary>
        void EnviarComprobantes(
            string ids
            , string tipoBusqueda
            , string correoelectronico
            , string[] cuentaCorreo
            , string nombreEmpresa
            , string fisicPath
            , string servidorSMTP
            , int puertoSMTP
            , bool SSL
            , string usuarioSMTP
            , string password
            , bool bEmpaquetar = true
            , SqlTransaction trans = null
            , string paginaDistribuidor = "http://www.distribuidor.example"
            , string cuerpoCorreo = ""
            , bool imprimir24horas = false);
		
		Addenda ObtenerAddenda(string nombreAddenda);
		
		IList<Addenda> ObtenerAddendas();

        /// <summary>
        /// This key-based overload takes the approval number as Int32, while RegenerarPDF and
        /// Cancelar take Int64. The id-based overload below adds an optional cancellation date.
        /// </summary>
        void CambiarEstatus(
            String strEmiRfc
            , String strFolio
            , Int32 iNoAprobacion
            , String strSerie
            , Int32 iAnoAprobacion
            , EstatusDoc eEstatus
            , String strComentario);
		
		void CambiarEstatus(long id, EstatusDoc eEstatus, String strComentario, DateTime? fechaCancelacion = null);

        /// <summary>
        /// The parameters match RegenerarPDF in order, with fechaCancelacion inserted before
        /// observacionesCancelacion. Named arguments keep the optional values from shifting into
        /// the wrong slot.
        /// </summary>
        void Cancelar(String strEmiRfc
            , String strFolio
            , Int64 iNoAprobacion
            , String strSerie
            , Int32 iAnoAprobacion
            , String strComentario
            , String strRutaRpx
            , String strLogotipoRpx
            , String strRutaAlmacen
            , String rutaCer = ""
            , String rutaKey = ""
            , String contrasenaCSD = ""
            , String PAC = ""
            , String usuarioPAC = ""
            , String contrasenaPAC = ""
            , String razonCliente = ""
            , DateTime? fechaCancelacion = null
            , String observacionesCancelacion = ""
            , int numeroRegistrosPagina = 0);
		
		void ActualizarIdDocumento(SqlTransaction sqlTrans, long idDoc);
		
		Comprobante ConsultarCFD(
            string strEmiRfc
            , string strFolio
            , long iNoAprobacion
            , string strSerie
            , int iAnoAprobacion
            , EstatusDoc estatus = EstatusDoc.Vigente
            , TipoComprobante enumTipoComprobante = TipoComprobante.Todos
            , long iCom = 0);
		
		/// <summary>
		/// Eliminar has two overloads. This one takes the id first and the transaction as an
		/// optional last parameter, and adds the emitido flag. The overload below takes the
		/// transaction first and has no emitido flag.
		/// </summary>
		void Eliminar(Int64 iId, string strRutaArchivo = "", string strNombreArchivo = "", bool emitido = true, SqlTransaction sqlTrans = null);
		
		void Eliminar(SqlTransaction sqlTrans, Int64 iId, string strRutaArchivo = "", string strNombreArchivo = "");
		
		/// <summary>
		/// Used, available and contracted counts all come back through out parameters, and there is
		/// no return value.
		/// </summary>
		void ObtenerCFDIDisponibles(string PAC, string usuarioPac, string passwordPac, string rfcEmisor, out long usados, out long disponibles, out long contratados);
		
		DateTime ObtenerFechaServidorPac(string pac);
		
		void ExtensionXmlValida(PostedFile postedFile);
		
		/// <summary>
		/// The receipt list is returned, and the count and the summed amount come back through out
		/// parameters.
		/// </summary>
		IList<Comprobante> VistaPreviaXmlRecividos(PostedFile postedFile, out int totalComprobantes, out decimal montoComprobantes);
		
		/// <summary>
		/// xmls is an untyped System.Array and socket is an object, so the compiler checks neither
		/// element nor socket types. emitido defaults to false.
		/// </summary>
		void AlmacenarCFDRecibidos(System.Array xmls, bool emitido = false, object socket = null, int idEmpresa = 0, int idSucursal = 0);
		
		IList<CFDResultadoValidacion> ValidarComprobante(System.Array ids);
		
		/// <summary>
		/// In this method the approval number is a String and the folio an Int64, unlike the key
		/// types used by the other members.
		/// </summary>
		String CFDValidarPapel(String rfcEmisor, String serie, Int64 folio, String noAprobacion, Int32 anioAprobacion, DateTime fechaEmision, String noCertificado);
		
		CFDIResponseBuscar ObtenerCFDIsTimbrados(CFDIParametrosBuscar parametros);

	    IList<object> ObtenerDiarioCF(rptDiarioCFUI rptParametros);
    }
}
