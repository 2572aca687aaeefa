/*
 * Turns a fiscal document's XML into a PDF through an ActiveReports .rpx layout. Generar picks the
 * XML and the original string, strips namespaces, pads the Concepto rows, loads an XMLDataSource,
 * passes the original strings and image paths as report parameters, attaches the handlers, and
 * runs and exports the report. ReportStart loads the logo and QR image, and FetchData fills the
 * header and totals on the first row and the line items on each row, summing tax subtotals that it
 * prints at end of data. Section handlers hide, move or resize controls. The handlers share
 * oDatosExternos, rptCFD, the control cache and the counters, and no method resets them.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;

using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Utils;
using VelleLio.CFD.SubReportes;

using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Pdf;
using DataDynamics.ActiveReports.DataSources;

using System.Text.RegularExpressions;

namespace VelleLio.CFD.Generadores
{
    /// <summary>
    /// Holds one ActiveReport and the state its event handlers share, so one Generar call drives
    /// the whole render. Generar attaches the rows, parameters and handlers to rptCFD. The handlers
    /// get no arguments of their own beyond the sender, so they read the XML back from
    /// rptCFD.DataSource and the caller's settings from the oDatosExternos field.
    /// </summary>
    public class GeneradorPDF : GeneradorBase
    {
        /// <summary>
        /// Cache of every control in every section. ExisteControlAR fills it on its first call and
        /// nothing clears it, so all later name lookups search this list instead of walking the
        /// sections again.
        /// </summary>
        IList<ARControl> controles = new List<ARControl>();

        // Instanciacion de xpath usados
        readonly string xPathEmisor = @"*[local-name()='Comprobante']/*[local-name()='Emisor']";
        /// <summary>
        /// Each of these paths matches elements by local-name() only. It therefore selects the same
        /// nodes whether the XML still carries its CFD namespace or has had it removed, which is
        /// the form the data source holds during the run.
        /// </summary>
        readonly string xPathDomFiscal = @"*[local-name()='Comprobante']/*[local-name()='Emisor']/*[local-name()='DomicilioFiscal']";
        readonly string xPathExpEn = @"*[local-name()='Comprobante']/*[local-name()='Emisor']/*[local-name()='ExpedidoEn']";
        /// <summary>
        /// FetchData reads the receiver's nombre and rfc from this node, and ReportStart reads its
        /// rfc for the QR code. Both require the node to exist, because its attributes are read
        /// without checking it first.
        /// </summary>
        readonly string xPathReceptor = @"*[local-name()='Comprobante']/*[local-name()='Receptor']";
        readonly string xPathReceptorDom = @"*[local-name()='Comprobante']/*[local-name()='Receptor']/*[local-name()='Domicilio']";
        /// <summary>
        /// Selects every row the report fetches, including the blank Concepto elements that
        /// AgregarRenglones appends. FetchData can therefore index the list with contFetchData in
        /// step with the data source, and GroupFooter4 sums over real and blank rows alike.
        /// </summary>
        readonly string xPathConcepto = @"*[local-name()='Comprobante']/*[local-name()='Conceptos']/*[local-name()='Concepto']";
        /// <summary>
        /// This path has no impuesto filter, so it selects every Traslado. FetchData checks the
        /// impuesto itself and keeps only IVA entries whose tasa is above zero.
        /// </summary>
        readonly string xPathImpuestoTrasladadoIva16 = @"*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado']";
        /// <summary>
        /// Selects the ImpuestosLocales complement node itself. FetchData reads both
        /// TotaldeRetenciones and TotaldeTraslados from it, and its RetencionesLocales children for
        /// the itemised local retentions.
        /// </summary>
        readonly string xPathImpuestoRetencionLocal = @"*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='ImpuestosLocales']";
        readonly string xPathImpuestoTrasladadoIva = @"*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado'][@impuesto='IVA']";
        /// <summary>
        /// Serves only as a test that some IEPS transfer exists and has an importe. The amount
        /// printed is then summed over every IEPS child of Traslados, not taken from this single
        /// node.
        /// </summary>
        readonly string xPathImpuestoTrasladadoIeps = @"*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado'][@impuesto='IEPS']";
        /// <summary>
        /// FetchData reads this with SelectSingleNode, so the printed ISR retention is the importe
        /// of the first matching Retencion element.
        /// </summary>
        readonly string xPathImpuestoRetenidoIsr = @"*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Retenciones']/*[local-name()='Retencion'][@impuesto='ISR']";
        /// <summary>
        /// Read with SelectSingleNode as well, so the printed IVA retention comes from the first
        /// IVA Retencion element.
        /// </summary>
        readonly string xPathImpuestoRetenidoIva = @"*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Retenciones']/*[local-name()='Retencion'][@impuesto='IVA']";
        /// <summary>
        /// The addenda root. FetchData reads nombreDocumento, pagare, observaciones, bonificacion,
        /// otrasCondiciones, comentarioGlobal, leyendaCBB and the campoUno to campoVeinticinco
        /// attributes from it. Many blocks are skipped entirely when it is missing.
        /// </summary>
        readonly string xPathAddendaFactura = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']";
        /// <summary>
        /// Otro children carry etiqueta and descripcion pairs, which are appended to the
        /// txt_otros_addenda text after the source documents and conditions.
        /// </summary>
        readonly string xPathAddendaFacturaOtros = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='Otro']";
        readonly string xPathAddendaFacturaOC = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='OrdenCompra']";
        /// <summary>
        /// PersonaEmbarcar supplies the name, codigo and rfc for the shipping box. Its address
        /// attributes come from the Domicilio child selected by the next path.
        /// </summary>
        readonly string xPathAddendaFacturaPE = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='PersonaEmbarcar']";
        readonly string xPathAddendaFacturaPEDom = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='PersonaEmbarcar']/*[local-name()='Domicilio']";
        /// <summary>
        /// Each DocumentoFuente becomes one line of nombreDocumento, serie and folio at the start
        /// of the txt_otros_addenda text.
        /// </summary>
        readonly string xPathAddendaFacturaDocumentosFuente = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='DocumentoFuente']";
        /// <summary>
        /// Addenda Concepto nodes are matched to data rows either by position, using contFetchData,
        /// or by their renglon attribute. They are never matched by a key shared with the fiscal
        /// Conceptos.
        /// </summary>
        readonly string xPathAddendaFacturaConceptos = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='Concepto']";
        /// <summary>
        /// Moneda supplies totalLetra and tipoCambio for the amount-in-words box.
        /// </summary>
        readonly string xPathAddendaFacturaMoneda = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='Moneda']";
        /// <summary>
        /// The addenda Emisor adds curp, telefono, internet, eslogan and
        /// telefonoDomicilioExpedicion to the issuer block.
        /// </summary>
        readonly string xPathAddendaFacturaEmisor = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='Emisor']";
        /// <summary>
        /// The addenda Receptor supplies the customer codigo and curp that go into the receiver's
        /// HTML address.
        /// </summary>
        readonly string xPathAddendaFacturaReceptor = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='Receptor']";
        /// <summary>
        /// The addenda CartaPorte supplies the operator, tractor and trailer values that are
        /// appended to the amount-in-words text.
        /// </summary>
        readonly string xPathAddendaFacturaCP = "*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='CartaPorte']";

        /// <summary>
        /// Default pattern for the issue date. dd/MM/yyyy is followed by hh, a 12-hour hour, and
        /// tt, the AM/PM designator. A non-empty "FormatoFecha" in DatosExternos replaces this
        /// pattern in Generar.
        /// </summary>
        string strFormatoFecha = "dd/MM/yyyy hh:mm:ss tt";
        /// <summary>
        /// Original string of the TimbreFiscalDigital complement. It comes from
        /// "CadenaOriginalComplemento" in DatosExternos or is rebuilt from stored stamped XML. It
        /// reaches the stamp block through the cadenaOriginalComplemento report parameter.
        /// </summary>
        string cadenaOriginalComplemento = string.Empty;
        /// <summary>
        /// Exempt-IVA subtotal. Outside interface mode, FetchData adds the printed importe of each
        /// row whose addenda type is "E". In interface mode it holds the importe of the last exempt
        /// addenda concept.
        /// </summary>
        decimal subTotalIVAexento = 0;
        /// <summary>
        /// Zero-rate IVA subtotal. It is filled the same way as the exempt one, but for addenda
        /// type "T".
        /// </summary>
        decimal subTotalIVAtasacero = 0;
        /// <summary>
        /// IVA-taxed subtotal. Outside interface mode it sums subTotalQueGravaIva over rows of
        /// addenda type "G". In interface mode it starts as the invoice subtotal, and the document
        /// IEPS total is subtracted from it.
        /// </summary>
        decimal subTotalIVAgravado = 0;
        decimal subTotalIEPS = 0; //Para imprimir el IEPS que aplica para Gasolina y Diesel (Es el que se refiere en addenda)
        /// <summary>
        /// Document IEPS amount still to be taken off subTotalIEPS. It starts equal to the IEPS
        /// total on the first row. The first matched row that has no tipoIeps subtracts it once and
        /// sets it back to zero.
        /// </summary>
        decimal subTotalIEPSRestar = 0;
        /// <summary>
        /// Invoice subtotal read from the XML on the first row. At end of data, any breakdown
        /// subtotal equal to it is left out of the listing.
        /// </summary>
        decimal subTotalFactura = 0;
        /// <summary>
        /// Assigned at the start of Generar. The detail, group, fetch, data-source and end handlers
        /// all read it while the report runs, so it has to be set before rptCFD.Run.
        /// </summary>
        DatosExternos oDatosExternos = null;
        /// <summary>
        /// Replaced in every PageStart. GeneradorPDF_Format uses it only as a surface for
        /// MeasureText, so PageStart must have run before that handler.
        /// </summary>
        Page myPage;
        /// <summary>
        /// Set on the first fetch to the txt_emisor_nombre control. That control receives the
        /// issuer name with its parenthesised parts removed.
        /// </summary>
        TextBox txtNombreEmisor;
        /// <summary>
        /// Set on the first fetch to lbl_leyenda_cfd. GeneradorPDF_Format, which is attached during
        /// that same fetch, reads it and shrinks its font until the text fits the label's width.
        /// </summary>
        Label lblLeyendaCfd;
        /// <summary>
        /// Measured text width plus a 7.5% margin. GeneradorPDF_Format compares it with the label
        /// width on each pass of its loop.
        /// </summary>
        float fontWidth;
        SizeF sz;
        /// <summary>
        /// Created with the instance. Generar loads its layout, adds its parameters and attaches
        /// its handlers, and each handler receives it back as the sender.
        /// </summary>
        ActiveReport rptCFD = new ActiveReport();
        /// <summary>
        /// Set by FetchData when any addenda concept's tipoIvaTrasladado contains "NOIMPRIMIR".
        /// Nothing sets it back, so from then on no row writes its IVA type letter into
        /// txt_tipo_iva_trasladado.
        /// </summary>
        Boolean noImprimirTipoIva = false;
        /// <summary>
        /// Number of rows fetched so far. Only the first data row sees 0, which triggers the header
        /// and totals work. The value also indexes both the fiscal Concepto list and the addenda
        /// Concepto list for the current row.
        /// </summary>
        int contFetchData = 0;
        /// <summary>
        /// Agrega los renglones en blanco
        /// </summary>
        private string AgregarRenglones(string strXml, int numeroRegistros)
        {
            int iAgregaRenglones = 0;
            int iNroConceptosXml = 0;
            XmlDocument docXml = new XmlDocument();
            // External resolution is turned off, so loading the string cannot fetch DTDs or
            // entities from outside the document.
            docXml.XmlResolver = null;
            docXml.LoadXml(strXml);

            // The string is parsed before this check, so malformed XML throws even when no padding
            // is asked for. With 0 rows per page, the input is returned as it came, not
            // re-serialised.
            if (numeroRegistros == 0)
            {
                return strXml;
            }
            else
            {
                // This counts every child node under Conceptos, including any non-element
                // children, and compares that count with the requested number of rows.
                iNroConceptosXml = docXml.SelectSingleNode(@"*[local-name()='Comprobante']/*[local-name()='Conceptos']").ChildNodes.Count;

                // When the concepts already outnumber the page rows, nothing is added. With equal
                // counts, the loop below runs zero times and the re-serialised XML is returned
                // instead of the original string.
                if (iNroConceptosXml > numeroRegistros)
                {
                    return strXml;
                }
                else
                {
                    // Example: with 10 rows per page and 3 concepts, 7 blank rows are appended.
                    iAgregaRenglones = numeroRegistros - iNroConceptosXml;
                    // Appending under Conceptos puts the blank rows after the real concepts. The
                    // real rows keep their positions, and so their contFetchData indexes in
                    // FetchData.
                    XmlNode myConceptos = docXml.SelectSingleNode(@"*[local-name()='Comprobante']/*[local-name()='Conceptos']");

                    for (int i = 0; i < iAgregaRenglones; i++)
                    {
                        // The created element has no namespace, which matches the
                        // namespace-stripped XML used for the data source. Its inner marker
                        // element carries conceptoEnBlanco, which rptCFD_FetchData looks for in
                        // the InnerXml of the row to hide that row's controls.
                        XmlElement el = docXml.CreateElement("Concepto");
                        // The outer Concepto element has no attributes. Every attribute read on a
                        // blank row therefore falls back to its default, such as nothing added to
                        // the cantidad and valorUnitario sums in GroupFooter4.
                        el.InnerXml = "<Concepto conceptoEnBlanco=\"true\"/>";
                        myConceptos.AppendChild(el);
                    }
                    // InnerXml of the document serialises the whole tree, including any XML
                    // declaration the string had. This text becomes the data source's input.
                    return docXml.InnerXml;
                }
            }
        }

        /// <summary>
        /// Genera Documento a partir de una xml
        /// </summary>
        public override void Generar(out Object oDocumentoSalida, Comprobante oComprobante, Stream oSalida, DatosExternos oDe, string strXmlTimbrado = "", bool escribirDatosAddenda = true)
        {
            // The out parameter is assigned first, as C# requires, even though the overload called
            // next assigns it again.
            oDocumentoSalida = null;
            // The simple overload always asks for the addenda data and ignores its own
            // escribirDatosAddenda argument. It also sets bEscribirInicioDocumento to false.
            Generar(out oDocumentoSalida, oComprobante, oSalida, oDe, false, null, strXmlTimbrado, true);
        }

        /// <summary>
        /// Builds the report from the .rpx template at "RutaRpx" and exports it as a PDF to
        /// oSalida. When "RutaRpx" is empty or points to a missing file, nothing is written and
        /// oDocumentoSalida stays null.
        /// </summary>
        public override void Generar(out Object oDocumentoSalida, Comprobante oComprobante, Stream oSalida, DatosExternos oDe, bool bEscribirInicioDocumento = true, IDatosDocumento oDocData = null, string strXmlTimbrado = "", bool escribirDatosAddenda = true)
        {
            oDocumentoSalida = null;
            // Kept in a field because the report's event handlers only receive a sender and event
            // arguments. They read the same settings back from here.
            oDatosExternos = oDe;
            String decodeCadenaOriginal = String.Empty;

            // Only a non-empty FormatoFecha replaces the default pattern. ToString is called on
            // the value directly, so a key that is present must not hold null.
            if (oDe.ContainsKey("FormatoFecha"))
            {
                if (!String.IsNullOrEmpty(oDe["FormatoFecha"].ToString()))
                    strFormatoFecha = oDe["FormatoFecha"].ToString();
            }

            // A supplied complement string is stored here. When stored stamped XML is given, this
            // field is passed by ref to GenerarCadenaOriginal below, so the rebuilt value can
            // replace it.
            if (oDe.ContainsKey("CadenaOriginalComplemento"))
            {
                if (!String.IsNullOrEmpty(oDe["CadenaOriginalComplemento"].ToString()))
                    cadenaOriginalComplemento = oDe["CadenaOriginalComplemento"].ToString();
            }

            // Stored XML takes priority over both the Comprobante object and any IDatosDocumento
            // passed in. The document data, the original strings and the report rows are all taken
            // from it.
            if (oDe.ContainsKey("XmlAlmacenado"))
            {
                // The value under XmlAlmacenado must not be null, since ToString is called on it
                // directly. Its text feeds the data source and the original-string builders alike.
                string xmlGuardado = oDe["XmlAlmacenado"].ToString();
                string cadenaOriginal = string.Empty;
                DateTime? dtFechaEmision = null;
                // With no stamped XML, the original string is built as a CFD. With stamped XML, it
                // is built as a CFDI, and the original string of the TimbreFiscalDigital
                // complement is built as well. That complement must be present, otherwise
                // SelectSingleNode returns null and OuterXml throws.
                if (string.IsNullOrEmpty(strXmlTimbrado))
                {
                    // The last argument is false for the document's own original string. It is
                    // true only for the TimbreFiscalDigital string built in the stamped branch.
                    ComprobanteFiscalBase.GenerarCadenaOriginal(xmlGuardado, ref cadenaOriginal, ref dtFechaEmision, EnumTipoComprobanteEmitir.CFD, false);
                }
                else
                {
                    ComprobanteFiscalBase.GenerarCadenaOriginal(xmlGuardado, ref cadenaOriginal, ref dtFechaEmision, EnumTipoComprobanteEmitir.CFDI, false);
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    // The stored XML is parsed a second time only to pull out the OuterXml of the
                    // TimbreFiscalDigital node for the complement's original string.
                    xdoc.LoadXml(xmlGuardado);
                    ComprobanteFiscalBase.GenerarCadenaOriginal(xdoc.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").OuterXml, ref cadenaOriginalComplemento, ref dtFechaEmision, EnumTipoComprobanteEmitir.CFDI, true);
                }
                // decodeCadenaOriginal becomes the cadenaOriginal report parameter. The first
                // fetch copies that parameter into txt_cadena_original.
                decodeCadenaOriginal = cadenaOriginal;
                // When stored XML is supplied, it replaces any stamped XML passed in, so the PDF
                // always reflects the stored document.
                _datos = new DatosDocumentoXml(xmlGuardado);
                strXmlTimbrado = xmlGuardado;
            }
            else
            {
                // Without stored XML, the document data comes from oDocData when given. Otherwise
                // it comes from the current context, looked up with a DatosDocumento built from
                // oComprobante.
                if (oDocData == null)
                {
                    _datos = Contexto.Current.ObtenerDocumento(new DatosDocumento(oComprobante));
                }
                else
                {
                    _datos = oDocData;
                }

                // When no stamped XML is passed, the XML is generated into this stream and decoded
                // as UTF-8. The stream is then closed.
                MemoryStream ms = new MemoryStream();
                // An empty strXmlTimbrado means no stamped XML was passed, so the document's XML
                // is generated from the Comprobante and the _datos just chosen.
                if (String.IsNullOrEmpty(strXmlTimbrado))
                {
                    // GeneradorXML writes into the memory stream using the same _datos. The PDF
                    // rows therefore come from the same data the XML was built from, and the bytes
                    // are read back from ms below.
                    GeneradorXML gXml = new GeneradorXML();
                    Object oDocSal = new Object();
                    gXml.Generar(out oDocSal, oComprobante, ms, oDe, false, _datos);
                    strXmlTimbrado = System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart(new char[] { });
                    ms.Close();
                }
                else
                {
                    // For a stamped input, the original string does not come from the XML. It
                    // comes only from the CadenaOriginal field of _datos, read just below.
                    decodeCadenaOriginal = string.Empty;
                    // The TrimStart call with an empty char array trims leading whitespace.
                    strXmlTimbrado = System.Text.Encoding.UTF8.GetString(Tools.StringToByte(strXmlTimbrado)).TrimStart(new char[] { });
                }

                // A CadenaOriginal stored in the document data overrides the value from either
                // branch above, including the one from generated XML. A stored empty value also
                // wins.
                if (_datos.ObtenerValorCampo("CadenaOriginal", 0) != null)
                {
                    decodeCadenaOriginal = _datos.ObtenerValorCampo("CadenaOriginal", 0).ToString();
                }
            }

            try
            {
                // Missing keys fall back to empty paths. With no template path nothing is rendered
                // at all. Empty logo or CBB paths make ReportStart leave those pictures without a
                // loaded image.
                string strRuta = (oDe.ContainsKey("RutaRpx")) ? oDe["RutaRpx"].ToString() : string.Empty;
                string strRutaLogotipo = (oDe.ContainsKey("RutaLogotipoRpx")) ? oDe["RutaLogotipoRpx"].ToString() : string.Empty;
                string strRutaCBB = (oDe.ContainsKey("RutaCBB")) ? oDe["RutaCBB"].ToString() : "";

                if (!String.IsNullOrEmpty(strRuta))
                {
                    // A template path that does not exist is skipped without an exception. The
                    // caller then gets an untouched output stream.
                    if (File.Exists(strRuta))
                    {
                        var xmlReader = XmlReader.Create(strRuta);
                        // The layout must be loaded first, because the sections and controls
                        // looked up by name below come from the .rpx file.
                        rptCFD.LoadLayout(xmlReader);
                        XMLDataSource dataSource = new XMLDataSource();
                        XmlDocument xmlDoc = new XmlDocument();
                        // The XML is parsed here only to read the root's namespace URI and outer
                        // XML. This parsed document is not the one bound to the report.
                        xmlDoc = Tools.StringToXMLParse(strXmlTimbrado);

                        // Remover atributo xmlns de xml del root element
                        if (xmlDoc.DocumentElement != null)
                        {
                            // The namespace URI is removed by plain string replacement over the
                            // whole outer XML. Any attribute value that contains the same URI text
                            // is changed as well.
                            strXmlTimbrado = !String.IsNullOrEmpty(xmlDoc.DocumentElement.NamespaceURI) ? xmlDoc.DocumentElement.OuterXml.Replace(xmlDoc.DocumentElement.NamespaceURI, "") : xmlDoc.DocumentElement.OuterXml;
                        }

                        //Remover namespace declaration de addenda
                        XmlDocument xmlDocNamesp = Tools.StripDocumentAddendaNamespace(strXmlTimbrado, true);
                        // InnerXml of the document returned by Tools.StripDocumentAddendaNamespace
                        // becomes the working string. The temporary document is then released.
                        strXmlTimbrado = xmlDocNamesp.InnerXml;
                        xmlDocNamesp = null;

                        // A rows-per-page of 0, the default here, makes AgregarRenglones return
                        // the XML without padding.
                        int iNroRegPag = 0;
                        // The indexer on DatosExternos is read directly here, so a missing key
                        // must come back as null for the padding to be skipped.
                        if (oDatosExternos["numeroRegistrosPagina"] != null)
                        {
                            // The cast unboxes, so the stored value must be a boxed int. Another
                            // numeric type, such as a long, throws InvalidCastException.
                            iNroRegPag = (int)oDatosExternos["numeroRegistrosPagina"];
                        }
                        // Padding happens after the namespaces are removed, so the added Concepto
                        // elements match the RecordsetPattern below, which has no prefixes.
                        strXmlTimbrado = AgregarRenglones(strXmlTimbrado, iNroRegPag);
                        // LoadXML parses the final string once. Every handler later reads that
                        // parsed copy through dataSource.Document rather than reparsing the text.
                        dataSource.LoadXML(strXmlTimbrado);
                        // With FileURL null, the data source uses only the XML loaded above and no
                        // file.
                        dataSource.FileURL = null;
                        // This pattern has no namespace prefixes. It only matches because the root
                        // namespace URI and the addenda namespaces were removed above.
                        dataSource.RecordsetPattern = "//Comprobante/Conceptos/Concepto";

                        var sParametro = new DataDynamics.ActiveReports.Parameter();
                        sParametro.Key = "cadenaOriginal";
                        // Empty for a stamped input unless the document data holds a
                        // CadenaOriginal. Empty text here prints an empty original-string box.
                        sParametro.Value = decodeCadenaOriginal;
                        // PromptUser false on each parameter keeps the report from asking for a
                        // value when it runs. All four values are fixed here in code.
                        sParametro.PromptUser = false;

                        DataDynamics.ActiveReports.Parameter sParametroComplemento = new DataDynamics.ActiveReports.Parameter();
                        sParametroComplemento.Key = "cadenaOriginalComplemento";
                        // Empty unless DatosExternos supplied the complement string or stored
                        // stamped XML had it rebuilt. The stamp block prints whatever is here.
                        sParametroComplemento.Value = cadenaOriginalComplemento;
                        sParametroComplemento.PromptUser = false;

                        DataDynamics.ActiveReports.Parameter sParametroLogotipo = new DataDynamics.ActiveReports.Parameter();
                        sParametroLogotipo.Key = "logotipo";
                        // A file path. ReportStart loads it into pic_logotipo only when it is
                        // non-empty and the file exists.
                        sParametroLogotipo.Value = strRutaLogotipo;
                        sParametroLogotipo.PromptUser = false;

                        DataDynamics.ActiveReports.Parameter sParametroCbb = new DataDynamics.ActiveReports.Parameter();
                        sParametroCbb.Key = "cbb";
                        // A file path for the CFD's CBB image. For a stamped CFDI, ReportStart
                        // only checks that it is non-empty before generating a QR code instead of
                        // loading the file.
                        sParametroCbb.Value = strRutaCBB;
                        sParametroCbb.PromptUser = false;

                        // These parameter keys are read back by name in ReportStart ("logotipo",
                        // "cbb") and FetchData ("cadenaOriginal", "cadenaOriginalComplemento").
                        // Renaming a key here requires renaming it there too.
                        rptCFD.Parameters.Add(sParametroComplemento);
                        rptCFD.Parameters.Add(sParametro);
                        rptCFD.Parameters.Add(sParametroLogotipo);
                        rptCFD.Parameters.Add(sParametroCbb);

                        // Binding the source makes the report raise one FetchData per Concepto
                        // matched by RecordsetPattern, plus a final call with EOF set.
                        rptCFD.DataSource = dataSource;
                        // PageStart creates the Page that GeneradorPDF_Format uses to measure the
                        // legend text.
                        rptCFD.PageStart += new EventHandler(rptCFD_PageStart);
                        // ReportStart runs before the first fetch, so the logo and QR image are
                        // set before any section renders.
                        rptCFD.ReportStart += new EventHandler(rptCFD_ReportStart);

                        bool esVistaPrevia = false;
                        // A present "esVistaPrevia" value must be a boxed bool, because the cast
                        // unboxes. A missing key means no preview.
                        if (oDatosExternos["esVistaPrevia"] != null)
                        {
                            esVistaPrevia = (bool)oDatosExternos["esVistaPrevia"];
                        }

                        // The watermark handler is attached only for cancelled documents or
                        // previews. ReportEnd then picks between the "CANCELADO" text and the
                        // preview text.
                        if (oComprobante.Estatus == Documentos.EstatusDoc.Cancelado || esVistaPrevia)
                        {
                            rptCFD.ReportEnd += new EventHandler(rptCFD_ReportEnd);
                        }

                        // FetchData is attached for every template. It fills the controls that are
                        // set by name instead of through a DataField.
                        rptCFD.FetchData += new ActiveReport.FetchEventHandler(rptCFD_FetchData);

                        // Each section-specific handler is attached only when the layout has a
                        // section with that exact name, so templates without it still run.
                        if (rptCFD.Sections["GroupFooter1"] != null)
                        {
                            rptCFD.Sections["GroupFooter1"].BeforePrint += rptCFD_GroupFooterBeforePrint;
                        }

                        if (rptCFD.Sections["GroupFooter4"] != null)
                        {
                            rptCFD.Sections["GroupFooter4"].BeforePrint += rptCFD_GroupFooter4BeforePrint;
                        }

                        if (rptCFD.Sections["Detail1"] != null)
                        {
                            rptCFD.Sections["Detail1"].BeforePrint += rptCFD_Detail1BeforePrint;
                        }

                        if (rptCFD.Sections["GroupHeader4"] != null)
                        {
                            rptCFD.Sections["GroupHeader4"].BeforePrint += rptCFD_GroupHeader4BeforePrint;
                        }
                        if (rptCFD.Sections["PageFooter1"] != null)
                        {
                            // PageFooter1 uses Format instead of BeforePrint. The handler receives
                            // the footer section as its sender.
                            rptCFD.Sections["PageFooter1"].Format += new EventHandler(rptCFD_PageFooterFormat);
                        }
                        //Evento Asignacion de DataSource en secciones para mostrar DataFields
                        for (int i = 0; i < rptCFD.Sections.Count; i++)
                        {
                            // This handler is attached to every section, in addition to the
                            // section-specific handlers above, so DataField text is refreshed each
                            // time any section prints.
                            rptCFD.Sections[i].BeforePrint += (s, a) => { SetDataSource((Section)s); };
                        }
                        // Run(false) renders the report synchronously. Every event handler above
                        // has to be attached before this call.
                        rptCFD.Run(false);
                        // The exporter is created even when the export below is skipped.
                        PdfExport exporter = new PdfExport();
                        // The rendered document is handed back through oDocumentoSalida whether or
                        // not PDF bytes are written to oSalida.
                        oDocumentoSalida = rptCFD.Document;
                        
                        // When "NoExportarPDF" is true, the rendered document is still returned
                        // through oDocumentoSalida, but oSalida receives no PDF bytes.
                        Boolean noExportarPDF = oDatosExternos["NoExportarPDF"] != null && (Boolean)oDatosExternos["NoExportarPDF"];
                        // A missing key counts as false. A present value must be a boxed Boolean,
                        // because it is unboxed.
                        if (!noExportarPDF)
                        {
                            exporter.Export(rptCFD.Document, oSalida);
                        }

                        // Flush and the rewind that follows run even when nothing was exported, so
                        // oSalida is left at position 0 either way.
                        oSalida.Flush();
                        // The output stream is rewound so the caller can read the PDF from the
                        // start. oSalida must therefore be seekable.
                        oSalida.Position = 0;
                    }
                }
            }
            catch (ReportException rep)
            {
                // Only ReportException is wrapped. Other exceptions, such as XML parse errors,
                // reach the caller unchanged.
                throw new CFDException("Hubo un error al generar el documento PDF del Comprobante Fiscal Digital. Probablemente la plantilla este mal diseñada no exista o se esta usando una incorrecta. No se guardo el Comprobante." + rep.Message, 0);
            }

        }
        /// <summary>
        /// Runs before each section prints. It shows "hd_" controls only when no "Razon" is given,
        /// and it fills every control that has a DataField and a Text property with the value
        /// resolved by ObtenerValor.
        /// </summary>
        private void SetDataSource(Section seccion)
        {
            // "Razon" is read again on every section print, so the hd_ visibility follows the
            // dictionary's value at that moment.
            string razon = oDatosExternos["Razon"] == null ? null : oDatosExternos["Razon"].ToString();
            foreach (ARControl ctrl in seccion.Controls)
            {
                // Controls whose names start with the "hd_" prefix are visible only when "Razon"
                // is null or empty.
                if (ctrl.Name.StartsWith("hd_"))
                {
                    ctrl.Visible = String.IsNullOrEmpty(razon);
                }

                // Controls with no DataField are left alone here. FetchData and the section
                // handlers fill them by name.
                if (!String.IsNullOrEmpty(ctrl.DataField))
                {
                    // Reflection is used because the control types differ. Controls without a Text
                    // property, such as pictures and shapes, keep their DataField binding
                    // untouched.
                    if (ctrl.GetType().GetProperty("Text") != null)
                    {
                        // A control that also has a DataField gets its Text overwritten with the
                        // resolved value each time its section prints.
                        ctrl.GetType().GetProperty("Text").SetValue(ctrl, ObtenerValor(ctrl.DataField), null);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a control's DataField expression against the loaded XML of the report's data
        /// source. The result is the concatenated text of all parts, or an empty string when
        /// nothing matches.
        /// </summary>
        public string ObtenerValor(string dataField)
        {
            // The template expression may start with "=". The "=" is removed, and the expression
            // is then split on "+" into separate parts that are joined together. For example,
            // "=Comprobante.serie+Comprobante.folio" yields the serie followed by the folio.
            dataField = dataField.Replace("=", "");
            string res = "";
            // The cast requires the report's data source to be the XMLDataSource set in Generar.
            // With anything else, dt is null and the next line throws.
            XMLDataSource dt = rptCFD.DataSource as XMLDataSource;
            // dt.Document is the namespace-stripped and padded XML, so the paths built below only
            // need local names.
            XmlDocument doc = dt.Document;
            // Each "+" part is resolved on its own and appended to res, so attribute values and
            // quoted literals can alternate. For example, Comprobante.serie+"-"+Comprobante.folio
            // with serie A and folio 123 gives "A-123".
            string[] strField = dataField.Split('+');
            string xPath = "";
            XmlNode node = null;
            for (int j = 0; j < strField.Length; j++)
            {
                // Each part starts its own XPath from the root. A part with a single segment never
                // selects a node, so it can only add a quoted literal.
                xPath = "*";
                // The split on '.' also happens inside quoted literals. A literal therefore cannot
                // contain a dot, a plus sign or an equals sign, because those are split out or
                // removed before it is read.
                string[] field = strField[j].Split('.');
                for (int i = 0; i < field.Length; i++)
                {
                    if (xPath == "*")
                    {
                        // The first segment is tested against the root element. With the document
                        // as context node, "*" selects the document element.
                        xPath += string.Format("[local-name()='{0}']", field[i].Trim());
                    }
                    else
                    {
                        xPath += string.Format("/*[local-name()='{0}']", field[i].Trim());
                    }

                    // The node lookup happens at the next-to-last segment, so for
                    // "Comprobante.Emisor.rfc" the path is built from "Comprobante" and "Emisor"
                    // and the node is selected, and the last segment "rfc" is then read as an
                    // attribute of that node.
                    if (i + 1 == field.Length - 1)
                    {
                        node = doc.SelectSingleNode(xPath);
                    }
                    else if (i == field.Length - 1)
                    {
                        // A node that matched nothing, or a missing attribute, adds an empty
                        // string, so an unknown field prints blank instead of failing.
                        if (node != null)
                        {
                            // Tools.ACI is applied to each attribute value before it is appended
                            // to the result.
                            res += node.Attributes[field[i]] != null ? Tools.ACI(node.Attributes[field[i]].Value) : string.Empty;
                            // The node is cleared after each part so that a later part whose path
                            // matches nothing does not read an attribute from an earlier node.
                            node = null;
                        }
                        else
                        {
                            // With no selected node, only a part that contains a double quote
                            // contributes. Its quotes are stripped and the rest is appended as
                            // literal text.
                            if (field[i].IndexOf("\"") != -1)
                            {
                                res += field[i].Replace("\"", "");
                            }
                        }
                    }
                }
            }
            // Empty when no part resolved to an attribute or a literal.
            return res;
        }

        /// <summary>
        /// Turns literal backslash-n pairs in a concept description into CR LF breaks. For example,
        /// the text A, backslash, n, B becomes "A" CR LF "B" CR LF, since every piece, including
        /// the last, gets a line ending. Text with no separator is returned unchanged, and null or
        /// empty text yields an empty string.
        /// </summary>
        private string LeerSaltosLinea(String strTexto)
        {
            String strRetorno = "";

            if (!String.IsNullOrEmpty(strTexto))
            {
                // Literal backslash-n sequences are turned into line breaks. Any "*" already in
                // the text is treated as a break too, because the text is split on "*". Pieces
                // that already contain "\r" are appended without an extra line ending.
                String[] arrTexto = strTexto.Replace("\\n", "*").Split('*');

                // A single piece means no separator was found. The original text is then returned
                // without an added line ending.
                if (arrTexto.Length > 1)
                {
                    for (Int32 i = 0; i < arrTexto.Length; i++)
                    {
                        if (i < arrTexto.Length)
                        {
                            if (arrTexto[i].ToString().IndexOf("\r") == -1)
                            {
                                // Each piece without a carriage return gets CR LF appended,
                                // including the final one, so a split text always ends with a line
                                // break.
                                strRetorno += arrTexto[i].ToString() + "\r\n";
                            }
                            else
                            {
                                // A piece that already contains a carriage return is appended as
                                // it is. Its own carriage return separates it from the next piece.
                                strRetorno += arrTexto[i].ToString();
                            }
                        }
                        else
                        {
                            strRetorno += arrTexto[i].ToString();
                        }
                    }
                }
                else {
                    strRetorno = strTexto;
                }
            }

            return strRetorno;
        }

        /// <summary>
        /// Looks up a control by name across all sections. The first call caches every control in
        /// the "controles" list, so controls added to sections later are not found, and when names
        /// repeat, the first match in section order wins.
        /// </summary>
        private ARControl ExisteControlAR(ActiveReport rpt, String control)
        {
            // An empty cache triggers a walk of every section. A layout with no controls at all is
            // walked again on each call, because the list stays empty.
            if (controles.Count == 0)
            {
                foreach (Section seccion in rpt.Sections)
                {
                    foreach (ARControl ctrl in seccion.Controls)
                    {
                        controles.Add(ctrl);
                    }
                }
            }

            // Linear search by exact, case-sensitive name over the cached list.
            foreach (ARControl ctl in controles)
            {
                if (ctl.Name == control)
                {
                    return ctl;
                }
            }

            // A null result tells the caller that the template has no control of that name.
            return null;
        }

        /// <summary>
        /// Looks up a control by name in a single section only. It returns null when no control has
        /// that name.
        /// </summary>
        private ARControl ExisteControlSeccionAR(Section seccion, String control)
        {
            ARControl retorno = null;
            Boolean bEncuentroControl = false;

            try
            {
                // Only this section's controls are searched. The same name in another section is
                // not found here, which lets handlers work on their own copy of a control.
                foreach (ARControl ctrl in seccion.Controls)
                {
                    if (ctrl.Name.Equals(control))
                    {
                        retorno = ctrl;
                        bEncuentroControl = true;
                        // The first control with the exact name wins, and the search stops there.
                        break;
                    }

                    if (bEncuentroControl)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while walking the controls becomes a null result, the same as not
                // found.
                retorno = null;
            }

            return retorno;
        }

        /// <summary>
        /// Builds the issuer's address block as plain text. Its first line is "R.F.C. " plus the
        /// RFC, optionally followed by ", C.U.R.P. " and the CURP. The caller relies on this exact
        /// prefix when it makes the RFC and CURP bold.
        /// </summary>
        private string ParametrizarDomicilioFiscal(String strCalle, String strNoExt, String strNoInt, String strColonia, String strLocalidad,
            String strEstado, String strPais, String strMunicipio, String strCodigoPostal, String strRfc, String strCurp, String strTelefono,
            String strInternet, String strReferencia, String strEslogan, ActiveReport rpt)
        {
            // Example: rfc R, calle C, noExt 10, no colonia, localidad equal to municipio M,
            // estado E, pais P and codigoPostal 1 give "R.F.C. R", an empty line, "C 10, M, E" and
            // "P, C.P. 1".
            StringBuilder strBuilder = new StringBuilder("");

            strBuilder.Append(!String.IsNullOrEmpty(strRfc) ? "R.F.C. " + strRfc : "");
            // The newline after the RFC/CURP line is written even when both are empty, so the
            // address always starts on a later line.
            strBuilder.Append(!String.IsNullOrEmpty(strCurp) ? ", C.U.R.P. " + strCurp + "\n" : "\n");
            // The street starts with its own newline. Together with the newline after the RFC
            // line, this leaves an empty line before the address.
            strBuilder.Append(!String.IsNullOrEmpty(strCalle) ? "\n" + strCalle.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strNoExt) ? " " + strNoExt.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strNoInt) ? " " + strNoInt.Trim() : "");
            // A colonia ends its line, so the place names start on a new line. Without one only ",
            // " is added, and the place names continue the street line.
            strBuilder.Append(!String.IsNullOrEmpty(strColonia) ? ", " + strColonia.Trim() + "\n" : ", ");

            // strLocalidad and strMunicipio must not be null. The callers pass string.Empty for
            // missing attributes.
            string sLocalidad = strLocalidad.ToUpper().Trim();
            string sMunicipio = strMunicipio.ToUpper().Trim();
            // The locality is printed only when it differs from the municipality, ignoring case
            // and surrounding spaces. This avoids printing the same place twice, for example
            // "Monterrey, Monterrey".
            strBuilder.Append(!sLocalidad.Equals(sMunicipio) ? (!String.IsNullOrEmpty(strLocalidad) ? strLocalidad.Trim() + ", " : ""): "");
            // Municipality and state share one line as "municipio, estado". An empty state leaves
            // that line ending in ", ".
            strBuilder.Append(!String.IsNullOrEmpty(strMunicipio) ? strMunicipio.Trim() + ", " : "");
            strBuilder.Append(!String.IsNullOrEmpty(strEstado) ? strEstado.Trim() : "");
            // Country and postal code form their own line, as "pais, C.P. codigo".
            strBuilder.Append(!String.IsNullOrEmpty(strPais) ? "\n" + strPais.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strCodigoPostal) ? ", C.P. " + strCodigoPostal : "");
            // Telephone and internet address each start a new line when present.
            strBuilder.Append(!String.IsNullOrEmpty(strTelefono) ? "\n" + strTelefono : "");
            strBuilder.Append(!String.IsNullOrEmpty(strInternet) ? "\n" + strInternet : "");

            // When the template has a dedicated reference box, the reference goes there. Otherwise
            // it is appended to the address text.
            TextBox txtEmisorReferencia = (TextBox)ExisteControlAR(rpt, "txt_emisor_referencia");
            //Significa que el reporte NO contiene el textbox txt_emisor_referencia (Es versión reducida probablemente)
            if (txtEmisorReferencia == null)
            {
                // Without the dedicated box, the reference goes into the address text on its own
                // line, before the slogan.
                strBuilder.Append(!String.IsNullOrEmpty(strReferencia) ? "\n" + strReferencia : "");
            }
            else
            {
                // The box receives the value even when it is empty, which replaces any text it had
                // from the layout.
                txtEmisorReferencia.Text = strReferencia;
            }

            // The slogan is always the last part. FetchData depends on this when it bolds the
            // slogan by counting back from the end of the text.
            strBuilder.Append(!String.IsNullOrEmpty(strEslogan) ? "\n" + strEslogan : "");

            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds a plain-text address with the RFC, CURP and customer code after the place lines.
        /// The same rule about the locality and municipality applies.
        /// </summary>
        private string ParametrizarDomicilio(String strCalle, String strNoExt, String strNoInt, String strColonia, String strLocalidad,
            String strEstado, String strPais, String strMunicipio, String strCodigoPostal, String strRfc, String strCodigo, String strCurp, String strReferencia)
        {
            // Example: calle C, noExt 10, no noInt, colonia K, localidad L, municipio M, estado E,
            // pais P, cp 1 and rfc R give the lines "C 10", "K", "L, M, E", "P, C.P. 1" and
            // "R.F.C. R".
            StringBuilder strBuilder = new StringBuilder("");
            strBuilder.Append(!String.IsNullOrEmpty(strCalle) ? strCalle.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strNoExt) ? " " + strNoExt.Trim() : "");
            // The newline after the street line is written even without noInt, so the colonia
            // always starts on the next line.
            strBuilder.Append(!String.IsNullOrEmpty(strNoInt) ? " " + strNoInt.Trim() + "\n" : "\n");
            strBuilder.Append(!String.IsNullOrEmpty(strColonia) ? strColonia.Trim() + "\n" : "");

            string sLocalidad = strLocalidad.ToUpper().Trim();
            string sMunicipio = strMunicipio.ToUpper().Trim();
            strBuilder.Append(!sLocalidad.Equals(sMunicipio) ? (!String.IsNullOrEmpty(strLocalidad) ? strLocalidad.Trim() + ", " : "") : "");
            // Unlike the fiscal version, the municipality has no trailing comma here. The state
            // brings its own leading ", ".
            strBuilder.Append(!String.IsNullOrEmpty(strMunicipio) ? strMunicipio.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strEstado) ? ", " + strEstado.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strPais) ? "\n" + strPais.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strCodigoPostal) ? ", C.P. " + strCodigoPostal : "");
            strBuilder.Append(!String.IsNullOrEmpty(strRfc) ? "\nR.F.C. " + strRfc : "");
            strBuilder.Append(!String.IsNullOrEmpty(strCurp) ? ", C.U.R.P. " + strCurp : "");
            // The customer code follows the RFC and CURP on the same line, after a run of spaces.
            strBuilder.Append(!String.IsNullOrEmpty(strCodigo) ? "                    Código: " + strCodigo : "");
            // The reference, when present, is the last line.
            strBuilder.Append(!String.IsNullOrEmpty(strReferencia) ? "\n" + strReferencia : "");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds the same address as HTML for rich text boxes, using br tags for line breaks and
        /// putting the RFC, CURP and code in bold.
        /// </summary>
        private string ParametrizarDomicilioHTML(String strCalle, String strNoExt, String strNoInt, String strColonia, String strLocalidad,
            String strEstado, String strPais, String strMunicipio, String strCodigoPostal, String strRfc, String strCodigo, String strCurp, String strReferencia)
        {
            // Same layout as ParametrizarDomicilio, with br tags for line breaks. The postal-code
            // prefix depends on "TextoCP" and the country, and the RFC, CURP and code are in bold.
            StringBuilder strBuilder = new StringBuilder("");
            strBuilder.Append(!String.IsNullOrEmpty(strCalle) ? strCalle.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strNoExt) ? " " + strNoExt.Trim() : "");
            // A br tag ends the street line even without noInt, so the colonia always starts on a
            // new line.
            strBuilder.Append(!String.IsNullOrEmpty(strNoInt) ? " " + strNoInt.Trim() + "<br/>" : "<br/>");
            strBuilder.Append(!String.IsNullOrEmpty(strColonia) ? strColonia.Trim() + "<br/>" : "");

            string sLocalidad = strLocalidad.ToUpper().Trim();
            string sMunicipio = strMunicipio.ToUpper().Trim();
            strBuilder.Append(!sLocalidad.Equals(sMunicipio) ? (!String.IsNullOrEmpty(strLocalidad) ? strLocalidad.Trim() + ", " : "") : "");
            strBuilder.Append(!String.IsNullOrEmpty(strMunicipio) ? strMunicipio.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strEstado) ? ", " + strEstado.Trim() : "");
            strBuilder.Append(!String.IsNullOrEmpty(strPais) ? "<br/>" + strPais.Trim() : "");
            if (!String.IsNullOrEmpty(strCodigoPostal))
            {
                string sCP = "";

                // A "TextoCP" value, when given, replaces the postal-code prefix. Otherwise "C.P."
                // is used only when the country is Mexico, written with or without the accent, and
                // any other country gets no prefix.
                sCP = (oDatosExternos["TextoCP"] != null) ? (!String.IsNullOrEmpty(oDatosExternos["TextoCP"].ToString()) ? oDatosExternos["TextoCP"].ToString() : "") : "";
                sCP = String.IsNullOrEmpty(sCP) ? ((strPais.ToLower().Equals("mexico") || strPais.ToLower().Equals("méxico")) ? "C.P." : "") : sCP;

                // For pais México and cp 100 this adds ", C.P. 100". For another country without
                // TextoCP, sCP is empty, so ", " is followed by an extra space before 100.
                strBuilder.Append(", " + sCP + " " + strCodigoPostal);
            }
            // The RFC starts a new line in bold, and the CURP and code continue that line, each in
            // its own b tag.
            strBuilder.Append(!String.IsNullOrEmpty(strRfc) ? "<br/><b>R.F.C. " + strRfc + "</b>" : "");
            strBuilder.Append(!String.IsNullOrEmpty(strCurp) ? "<b>, C.U.R.P. " + strCurp + "</b>" : "");
            strBuilder.Append(!String.IsNullOrEmpty(strCodigo) ? "<b>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Código: " + strCodigo + "</b>" : "");
            // The reference, when present, is the last line after a br tag.
            strBuilder.Append(!String.IsNullOrEmpty(strReferencia) ? "<br/>" + strReferencia : "");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Attached to the Format event of PageFooter1, so it runs for that footer each time it
        /// formats, with the section as sender.
        /// </summary>
        private void rptCFD_PageFooterFormat(Object o, EventArgs e)
        {
            // The "txtRazon" control in the page footer is always hidden when the footer formats.
            TextBox txt = (TextBox)ExisteControlSeccionAR((Section)o, "txtRazon");
            if (txt != null)
            {
                txt.Visible = false;
            }
        }

        private void rptCFD_PageStart(Object o, EventArgs e)
        {
            // A new Page object is created for each page, only so that GeneradorPDF_Format can
            // measure text.
            myPage = new Page();
        }

        /// <summary>
        /// Loads the logo and the QR image once, before any data is fetched.
        /// </summary>
        private void rptCFD_ReportStart(Object o, EventArgs e)
        {
            // This local rptCFD hides the field of the same name. Both refer to the report that
            // raised the event.
            ActiveReport rptCFD = (ActiveReport)o;
            XMLDataSource dataSource = rptCFD.DataSource as XMLDataSource;
            // dataSource.Document is the XML loaded in Generar, already stripped of namespaces and
            // padded.
            XmlDocument xmlDoc = dataSource.Document;
            // The cast requires a control named pic_logotipo to be a Picture, since a control of
            // any other type throws InvalidCastException.
            DataDynamics.ActiveReports.Picture objPictureLogotipo = (DataDynamics.ActiveReports.Picture)ExisteControlAR(rptCFD, "pic_logotipo");

            if (objPictureLogotipo != null)
            {
                // The background is made transparent whether or not an image loads.
                objPictureLogotipo.BackColor = System.Drawing.Color.Transparent;
                if (rptCFD.Parameters[@"logotipo"] != null)
                {
                    if (!String.IsNullOrEmpty(rptCFD.Parameters[@"logotipo"].Value))
                    {
                        // A path to a missing file is skipped without an error, and the picture
                        // gets no image from it.
                        if (File.Exists(rptCFD.Parameters[@"logotipo"].Value))
                        {
                            try
                            {
                                objPictureLogotipo.Image = Image.FromFile(rptCFD.Parameters[@"logotipo"].Value);
                                objPictureLogotipo.PictureAlignment = PictureAlignment.Center;
                                // Zoom scales the logo to fit the control while keeping its
                                // proportions. The QR image below uses Stretch instead.
                                objPictureLogotipo.SizeMode = SizeModes.Zoom;
                            }
                            catch (OutOfMemoryException)
                            {
                            }
                        }
                    }
                }
            }

            // The cast requires a control named pic_cbb to be a Picture.
            DataDynamics.ActiveReports.Picture objPictureQR = (DataDynamics.ActiveReports.Picture)ExisteControlAR(rptCFD, "pic_cbb");

            if (objPictureQR != null)
            {
                objPictureQR.BackColor = System.Drawing.Color.Transparent;
                if (rptCFD.Parameters[@"cbb"] != null)
                {
                    if (!String.IsNullOrEmpty(rptCFD.Parameters[@"cbb"].Value))
                    {
                        try
                        {
                            // The stamp is looked up under the root's Complemento, relative to the
                            // document element.
                            XmlNode nodoCFDITimbrado = xmlDoc.DocumentElement.SelectSingleNode("*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']");
                            XmlNode nodoEmisor = xmlDoc.SelectSingleNode(xPathEmisor);
                            XmlNode nodoReceptor = xmlDoc.SelectSingleNode(xPathReceptor);
                            // A document without a TimbreFiscalDigital is treated as a CFD, so the
                            // CBB image is loaded from the "cbb" path. A stamped CFDI gets its QR
                            // code generated instead.
                            if (nodoCFDITimbrado == null)
                            {
                                // For a CFD, the CBB file is loaded only when it exists. A missing
                                // file leaves the picture empty without an error.
                                if (File.Exists(rptCFD.Parameters[@"cbb"].Value))
                                {
                                    objPictureQR.Image = Image.FromFile(rptCFD.Parameters[@"cbb"].Value);
                                }
                            }
                            else
                            {
                                try
                                {
                                    #region Instanciacion de parametros para CFDI
                                    // The total is formatted with 10 integer digits and 6 decimals
                                    // for the QR code. For example, 1160.5 becomes
                                    // "0000001160.500000".
                                    string total = decimal.Parse(xmlDoc.DocumentElement.Attributes["total"] != null ? xmlDoc.DocumentElement.Attributes["total"].Value : "0").ToString("0000000000.000000");
                                    string uuid = (nodoCFDITimbrado.Attributes["UUID"].Value == null) ? "" : nodoCFDITimbrado.Attributes["UUID"].Value.ToString();
                                    // Both RFCs go through Tools.ACI and default to empty strings.
                                    // nodoEmisor and nodoReceptor themselves must exist, or this
                                    // line throws and becomes the CFDIException below.
                                    string id = nodoEmisor.Attributes["rfc"] != null ? Tools.ACI(nodoEmisor.Attributes["rfc"].Value) : string.Empty;
                                    string ir = nodoReceptor.Attributes["rfc"] != null ? Tools.ACI(nodoReceptor.Attributes["rfc"].Value) : string.Empty;
                                    #endregion Termina instanciacion de parametros para CFDI

                                    // GeneradorQRCode builds the image from the issuer RFC, the
                                    // receiver RFC, the padded total and the UUID, passed in that
                                    // order.
                                    objPictureQR.Image = GeneradorQRCode.GenerarQRCode(id, ir, total, uuid);
                                }
                                catch (Exception ex)                            
                                {
                                    // Any failure while building the QR code, such as a missing
                                    // UUID or a missing emitter, is reported as a CFDIException,
                                    // which aborts the report.
                                    throw new CFDIException("No se pudo crear la imagen CBB, ERROR:" + ex.Message, 0);
                                }
                            }
                            // Alignment and size mode are applied to both the CBB file and the
                            // generated QR image.
                            objPictureQR.PictureAlignment = PictureAlignment.Center;
                            // Stretch fills the whole control and does not keep the image's
                            // proportions.
                            objPictureQR.SizeMode = SizeModes.Stretch;
                        }
                        catch (OutOfMemoryException)
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Shrinks the font of the document-name label by one point at a time until its measured
        /// width, plus a 7.5% margin, fits the label width. For example, a text measured at 4
        /// inches counts as 4.3 inches.
        /// </summary>
        private void GeneradorPDF_Format(Object o, EventArgs e)
        {
            // Nothing happens when the template has no lbl_leyenda_cfd, or before the first fetch
            // has assigned it.
            if (lblLeyendaCfd != null)
            {
                // myPage comes from PageStart. Setting its font makes MeasureText measure with the
                // label's current font.
                myPage.Font = lblLeyendaCfd.Font;
                sz = myPage.MeasureText(lblLeyendaCfd.Text);
                fontWidth = sz.Width + ((sz.Width) * 0.075f);

                // Each pass measures again with the font set on the previous pass. The loop ends
                // once the padded width is no larger than the label width.
                while (fontWidth > lblLeyendaCfd.Width)
                {
                    myPage.Font = lblLeyendaCfd.Font;
                    sz = myPage.MeasureText(Tools.ACI(lblLeyendaCfd.Text));
                    fontWidth = sz.Width + ((sz.Width) * 0.075f);

                    if (fontWidth > lblLeyendaCfd.Width)
                    {
                        // Each step replaces the font with bold Cambria, whatever family the
                        // template used.
                        lblLeyendaCfd.Font = new Font("Cambria", lblLeyendaCfd.Font.Size - 1, FontStyle.Bold);
                    }
                }
            }
        }

        /// <summary>
        /// When prices are hidden, the amount box is hidden and the quantity is moved just to the
        /// right of where the amount was.
        /// </summary>
        private void rptCFD_Detail1BeforePrint(object o, EventArgs e)
        {
            Boolean bNoImprimirPrecios = false;
            // A missing key means prices are printed. A present value must be a boxed Boolean.
            if (oDatosExternos["noImprimirPrecios"] != null)
            {
                bNoImprimirPrecios = (Boolean)oDatosExternos["noImprimirPrecios"];
            }

            if (bNoImprimirPrecios)
            {
                // The lookup is limited to the detail section being printed, so it finds that
                // section's own txt_importe.
                TextBox txt_importe = (TextBox)ExisteControlSeccionAR((Section)o, "txt_importe");
                if (txt_importe != null)
                {
                    txt_importe.Visible = false;
                    TextBox txt_cantidad = (TextBox)ExisteControlSeccionAR((Section)o, "txt_cantidad");
                    if (txt_cantidad != null)
                    {
                        // Example: with txt_importe at X 6.0 inches, txt_cantidad moves to X 6.1
                        // at txt_importe's height.
                        txt_cantidad.Location = new PointF(txt_importe.Location.X + 0.1f, txt_importe.Location.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Sums valorUnitario and cantidad over every Concepto, including the blank rows added for
        /// padding. Blank rows have no valorUnitario, so that attribute is read only when it is
        /// present.
        /// </summary>
        private void rptCFD_GroupFooter4BeforePrint(object o, EventArgs e)
        {
            // Both totals are computed from the data-source XML, not from the rendered rows, so
            // each footer print covers every Concepto at once.
            TextBox txt_total_cantidad = (TextBox)ExisteControlSeccionAR((Section)o, "txt_total_cantidad");
            TextBox txt_total_total = (TextBox)ExisteControlSeccionAR((Section)o, "txt_total_total");
            XMLDataSource dataSource = rptCFD.DataSource as XMLDataSource;
            XmlDocument xmlDoc = dataSource.Document;

            if (txt_total_total != null)
            {
                decimal valorTotal = 0;
                // Example: unit prices 10 and 5.50 give 15.50. The importe of each row is not used
                // in this total.
                XmlNodeList nlConceptosIngreso = xmlDoc.SelectNodes(xPathConcepto);
                foreach (XmlNode childrenNode in nlConceptosIngreso)
                {
                    if (childrenNode.Attributes[@"valorUnitario"] != null)
                    {
                        // Each present value must parse as a decimal, or decimal.Parse throws
                        // FormatException.
                        valorTotal += decimal.Parse(childrenNode.Attributes[@"valorUnitario"].Value.ToString());
                    }
                }
                // Shown with thousands separators and two decimals, such as 1,234.50.
                txt_total_total.Text = valorTotal.ToString("#,##0.00");
            }

            if (txt_total_cantidad != null)
            {
                decimal cantidad = 0;
                XmlNodeList nlConceptosIngreso = xmlDoc.SelectNodes(xPathConcepto);
                foreach (XmlNode childrenNode in nlConceptosIngreso)
                {
                    if (childrenNode.Attributes[@"cantidad"] != null)
                    {
                        cantidad += decimal.Parse(childrenNode.Attributes[@"cantidad"].Value.ToString());
                    }
                }
                // Example: quantities 3 and 2.5 give "5.50".
                txt_total_cantidad.Text = cantidad.ToString("#,##0.00");
            }
        }

        /// <summary>
        /// When prices are hidden, the unit-price column header is hidden, and the TextBox23 header
        /// takes the position of TextBox26.
        /// </summary>
        private void rptCFD_GroupHeader4BeforePrint(object o, EventArgs e)
        {
            Boolean bNoImprimirPrecios = false;
            if (oDatosExternos["noImprimirPrecios"] != null)
            {
                bNoImprimirPrecios = (Boolean)oDatosExternos["noImprimirPrecios"];
            }

            //Se quitan estas etiquetas siempre y cuando no se impriman precios
            if (bNoImprimirPrecios)
            {
                // This lookup is limited to the header section, unlike the report-wide lookup
                // FetchData uses for a control with the same name.
                TextBox txt_valor_unitario = (TextBox)ExisteControlSeccionAR((Section)o, "txt_valor_unitario");
                if (txt_valor_unitario != null)
                {
                    txt_valor_unitario.Visible = false;
                }

                TextBox txt23 = (TextBox)ExisteControlSeccionAR((Section)o, "TextBox23");
                if (txt23 != null)
                {
                    TextBox txt26 = (TextBox)ExisteControlSeccionAR((Section)o, "TextBox26");
                    if (txt26 != null)
                    {
                        // TextBox23 takes TextBox26's exact position. TextBox25 is hidden only
                        // when TextBox23 exists.
                        txt23.Location = new PointF(txt26.Location.X, txt26.Location.Y);
                    }

                    TextBox txt25 = (TextBox)ExisteControlSeccionAR((Section)o, "TextBox25");
                    if (txt25 != null)
                    {
                        txt25.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resizes the frames around the stamp, the donee complement and the seal/original-string
        /// block after their rich text has been laid out. Every size is in inches.
        /// </summary>
        void rptCFD_GroupFooterBeforePrint(object o, EventArgs e)
        {
            // All of these lookups are limited to the footer section being printed. Missing
            // controls simply skip the steps that need them.
            RichTextBox rtb_rimbre = (RichTextBox)ExisteControlSeccionAR((Section)o, "rtb_rimbre");
            RichTextBox rtb_complemento_donataria = (RichTextBox)ExisteControlSeccionAR((Section)o, "rtb_complemento_donataria");
            TextBox txt_sello = (TextBox)ExisteControlSeccionAR((Section)o, "txt_sello");
            TextBox txt_cadena = (TextBox)ExisteControlSeccionAR((Section)o, "txt_cadena_original");
            Shape shape_cadena_sello = (Shape)ExisteControlSeccionAR((Section)o, "shape_cadena_sello");
            // The stamp frame is the control named Shape5.
            Shape shape_rimbre = (Shape)ExisteControlSeccionAR((Section)o, "Shape5");
            Shape shape_complemento_donataria = (Shape)ExisteControlSeccionAR((Section)o, "shape_complemento_donataria");
            Shape shape_green = (Shape)ExisteControlSeccionAR((Section)o, "shape_green");

            //Para mantener tamaño del shape que rodea al rimbre según el tamaño de la impresión del rimbre
            if (rtb_rimbre != null && shape_rimbre != null)
            {
                if (rtb_rimbre.Height > shape_rimbre.Height)
                {
                    // The stamp frame ends up 0.1 inch shorter than the text box, but only when
                    // the text box is taller than the frame.
                    shape_rimbre.Height = (rtb_rimbre.Height - 0.1f);
                }
            }

            //Para mantener tamaño del shape que rodea al shape_rimbre. Si no se valida, queda fuera del área del shape_rimbre 
            if (shape_green != null && shape_rimbre != null && rtb_rimbre != null)
            {
                // Example: when the stamp text is 1.5 inches high, the outer green frame grows to
                // 1.863 inches.
                if ((shape_rimbre.Height + 0.363f) > shape_green.Height)
                {
                    shape_green.Height = (rtb_rimbre.Height + 0.363f);
                }
            }

            //Para mantener tamaño del shape que rodea al complemento de donataria según el tamaño de la impresión del rimbre
            if (rtb_complemento_donataria != null && shape_complemento_donataria != null)
            {
                if (rtb_complemento_donataria.Height > shape_complemento_donataria.Height)
                {
                    // Example: a 1.2-inch complement text makes its frame 1.23 inches tall, and
                    // only when the text is taller than the frame.
                    shape_complemento_donataria.Height = (rtb_complemento_donataria.Height + 0.03f);
                }
            }

            //Para imprimir cadena original y sello en mismo fondo gris
            if (shape_cadena_sello != null && shape_complemento_donataria != null)
            {
                // The seal/original-string frame is placed directly under the donee complement and
                // resized to fit both text blocks plus 0.4 inch.
                shape_cadena_sello.Location = new PointF(shape_cadena_sello.Location.X, (shape_complemento_donataria.Location.Y + shape_complemento_donataria.Height));
                // This step requires both txt_cadena_original and txt_sello to exist whenever
                // shape_cadena_sello does.
                shape_cadena_sello.Height = txt_cadena.Height + txt_sello.Height + 0.4f;
            }

            if (shape_cadena_sello != null && shape_complemento_donataria == null)
            {
                // Without a donee complement, only the height changes: the cadena and sello text
                // heights plus 0.3 inch. For example, 0.5 + 0.4 + 0.3 gives 1.2. Both text boxes
                // must exist here too.
                shape_cadena_sello.Height = (txt_cadena.Height + txt_sello.Height + 0.3f);
            }

            //Para aumentar tamaño de shape de pagare/recibo según tamaño de leyenda introducida y remover una que otra línea física
            Shape shapePagare = (Shape)ExisteControlSeccionAR((Section)o, "shape_pagare");
            // Cargo names and amounts are appended to whatever text the two boxes already hold,
            // one entry per line.
            TextBox txtCargoNombre = (TextBox)ExisteControlSeccionAR((Section)o, "txtCargoNombre");
            TextBox txtCargoImporte = (TextBox)ExisteControlSeccionAR((Section)o, "txtCargoImporte");
            if (txtCargoNombre != null && txtCargoImporte != null)
            {
                // Both arrays must be present in DatosExternos whenever the template has the cargo
                // boxes. Names and amounts are listed one per line, and empty entries are skipped.
                string[] arrCargosExtrasNombres = (string[])oDatosExternos["cargosExtrasNombres"];
                string[] arrCargosExtrasValores = (string[])oDatosExternos["cargosExtrasValores"];

                foreach (string cargoNombre in arrCargosExtrasNombres)
                {
                    if (!String.IsNullOrEmpty(cargoNombre))
                    {
                        txtCargoNombre.Text += cargoNombre + "\n";
                    }
                }

                foreach (string cargoValor in arrCargosExtrasValores)
                {
                    if (!String.IsNullOrEmpty(cargoValor))
                    {
                        txtCargoImporte.Text += cargoValor + "\n";
                    }
                }
            }

            // The pagaré logic runs only when the template has shape_pagare.
            if (shapePagare != null)
            {
                RichTextBox rtb_pagare = (RichTextBox)ExisteControlSeccionAR((Section)o, "rtb_pagare");
                Line line_dot = (Line)ExisteControlSeccionAR((Section)o, "line_dot");

                if (rtb_pagare != null)
                {
                    // The pagaré frame follows the height of its text. When there is no pagaré
                    // text or no text box, both the frame and the dotted line are hidden.
                    if (rtb_pagare.Html != "")
                    {
                        // Example: a 1.0-inch pagaré text gives a frame of 0.82 inch.
                        shapePagare.Height = rtb_pagare.Height - 0.18f;
                    }
                    else
                    {
                        if (line_dot != null)
                        {
                            line_dot.Visible = false;
                        }
                        shapePagare.Visible = false;
                    }
                }
                else
                {
                    if (line_dot != null)
                    {
                        line_dot.Visible = false;
                    }
                    shapePagare.Visible = false;
                }

                // "EsInterfaz" is cast without a null check, so it must be present in
                // DatosExternos. Interface documents never show the pagaré frame.
                if ((Boolean)oDatosExternos["EsInterfaz"])
                {
                    shapePagare.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs once per data row. The header, totals and tax labels are filled only on the first
        /// row (contFetchData 0), line-item fields on every row, and the tax-breakdown subtotals at
        /// end of data.
        /// </summary>
        private void rptCFD_FetchData(object o, ActiveReport.FetchEventArgs e)
        {
            // Read on every fetch, including the end-of-data call that does not use it.
            bool bNoImprimirPrecios = false;
            if (oDatosExternos["noImprimirPrecios"] != null)
            {
                bNoImprimirPrecios = (Boolean)oDatosExternos["noImprimirPrecios"];
            }

            // e.EOF is set on the call after the last row. That call only prints the tax-breakdown
            // subtotals.
            if (!e.EOF)
            {
                ActiveReport rptCFD = (ActiveReport)o;
                XMLDataSource dataSource = rptCFD.DataSource as XMLDataSource;
                XmlDocument xmlDoc = dataSource.Document;
                // These lookups repeat on every row, although most of the nodes are used only in
                // the first-row block.
                XmlNode nDomicilio = xmlDoc.SelectSingleNode(xPathDomFiscal);
                XmlNode nEmisor = xmlDoc.SelectSingleNode(xPathEmisor);
                XmlNode nReceptor = xmlDoc.SelectSingleNode(xPathReceptor);
                XmlNode nDomicilioExpedicion = xmlDoc.SelectSingleNode(xPathExpEn);
                XmlNode nReceptorDomicilio = xmlDoc.SelectSingleNode(xPathReceptorDom);
                XmlNode nAddenda = xmlDoc.SelectSingleNode(xPathAddendaFactura);
                XmlNode nAddendaPersonaEmbarcar = xmlDoc.SelectSingleNode(xPathAddendaFacturaPE);
                XmlNode nAddendaPersonaEmbarcarDom = xmlDoc.SelectSingleNode(xPathAddendaFacturaPEDom);
                XmlNode nAddendaEmisor = xmlDoc.SelectSingleNode(xPathAddendaFacturaEmisor);
                XmlNode nAddendaReceptor = xmlDoc.SelectSingleNode(xPathAddendaFacturaReceptor);

                // contFetchData is both the first-row flag and the index into the Concepto list,
                // so it must go up exactly once per fetched row.
                if (contFetchData.Equals(0))
                {
                    #region Ajuste del tamaño de fuente de la leyenda del documento

                    // The legend can only be shrunk when the layout has a section named
                    // GroupHeader1.
                    if (rptCFD.Sections["GroupHeader1"] != null)
                    {
                        // The label-shrinking handler is attached on the first fetch, which comes
                        // before GroupHeader1 formats.
                        rptCFD.Sections["GroupHeader1"].Format += new System.EventHandler(GeneradorPDF_Format);
                    }
                    #endregion

                    #region Generacion de etiquetas e información de Emisor (Nombre, Domicilio, Referencia)

                    // nEmisor must exist, since its attributes are read directly. The name is
                    // passed through Tools.ACI before the regex removes its parentheses.
                    var nombreEmisor = nEmisor.Attributes["nombre"] != null ? Tools.ACI(nEmisor.Attributes["nombre"].Value) : string.Empty;
                    // The balanced-group regex removes every parenthesized part of the issuer
                    // name, including nested ones. For example, "ACME (Matriz (Norte))" becomes
                    // "ACME ".
                    nombreEmisor = (!String.IsNullOrEmpty(nombreEmisor) ? System.Text.RegularExpressions.Regex.Replace(nombreEmisor, @"\([^()]*(((?<Open>\()[^()]*)+((?<Close-Open>\))[^()]*)+)*(?(Open)(?!))\)", "") : nombreEmisor);
                    txtNombreEmisor = (TextBox)ExisteControlAR(rptCFD, "txt_emisor_nombre");
                    if (txtNombreEmisor != null)
                    {
                        txtNombreEmisor.Text = nombreEmisor;
                    }
                    #region Asignación de variables Domicilio Fiscal
                    // The Emisor/DomicilioFiscal node must exist. Each missing attribute becomes
                    // an empty string, which ParametrizarDomicilioFiscal requires.
                    var calle = nDomicilio.Attributes["calle"] != null ? Tools.ACI(nDomicilio.Attributes["calle"].Value) : string.Empty;
                    var noExt = nDomicilio.Attributes["noExterior"] != null ? Tools.ACI(nDomicilio.Attributes["noExterior"].Value) : string.Empty;
                    var noInt = nDomicilio.Attributes["noInterior"] != null ? Tools.ACI(nDomicilio.Attributes["noInterior"].Value) : string.Empty;
                    var colonia = nDomicilio.Attributes["colonia"] != null ? Tools.ACI(nDomicilio.Attributes["colonia"].Value) : string.Empty;
                    var localidad = nDomicilio.Attributes["localidad"] != null ? Tools.ACI(nDomicilio.Attributes["localidad"].Value) : string.Empty;
                    var estado = nDomicilio.Attributes["estado"] != null ? Tools.ACI(nDomicilio.Attributes["estado"].Value) : string.Empty;
                    var pais = nDomicilio.Attributes["pais"] != null ? Tools.ACI(nDomicilio.Attributes["pais"].Value) : string.Empty;
                    var municipio = nDomicilio.Attributes["municipio"] != null ? Tools.ACI(nDomicilio.Attributes["municipio"].Value) : string.Empty;
                    var cp = nDomicilio.Attributes["codigoPostal"] != null ? Tools.ACI(nDomicilio.Attributes["codigoPostal"].Value) : string.Empty;
                    var rfc = nEmisor.Attributes["rfc"] != null ? Tools.ACI(nEmisor.Attributes["rfc"].Value) : string.Empty;
                    var referencia = nDomicilio.Attributes["referencia"] != null ? Tools.ACI(nDomicilio.Attributes["referencia"].Value) : string.Empty;
                    // The addenda-only values start empty, so ParametrizarDomicilioFiscal never
                    // receives null even without an addenda Emisor.
                    string curp = string.Empty;
                    string telefono = string.Empty;
                    string internet = string.Empty;
                    string eslogan = string.Empty;

                    // Without an addenda Emisor, there is no CURP, telephone, web address or
                    // slogan in the issuer block.
                    if (nAddendaEmisor != null)
                    {
                        // Agregar la curp del emisor de datos de addenda EMISOR
                        curp = nAddendaEmisor.Attributes["curp"] != null ? Tools.ACI(nAddendaEmisor.Attributes["curp"].Value) : string.Empty;
                        telefono = nAddendaEmisor.Attributes["telefono"] != null ? Tools.ACI(nAddendaEmisor.Attributes["telefono"].Value) : string.Empty;
                        internet = nAddendaEmisor.Attributes["internet"] != null ? Tools.ACI(nAddendaEmisor.Attributes["internet"].Value) : string.Empty;
                        eslogan = nAddendaEmisor.Attributes["eslogan"] != null ? Tools.ACI(nAddendaEmisor.Attributes["eslogan"].Value) : string.Empty;
                    }

                    // A literal backslash-n in the slogan becomes a real line break.
                    eslogan = eslogan.Replace("\\n", "\r\n");

                    #endregion

                    ActiveReport rpt = (ActiveReport)o;
                    // Tools.ACI is applied to the whole assembled text, in addition to the calls
                    // on each field above.
                    string domicilioFiscal = Tools.ACI(ParametrizarDomicilioFiscal(calle, noExt, noInt, colonia, localidad, estado, pais, municipio, cp, rfc, curp, telefono, internet, referencia, eslogan, rpt));
                    RichTextBox rtb_dom_emisor = (RichTextBox)ExisteControlAR(rptCFD, "rtb_emisor");
                    TextBox txt_emisor_lema = (TextBox)ExisteControlAR(rptCFD, "txt_emisor_lema");
                    TextBox txt_emisor_domicilio = (TextBox)ExisteControlAR(rptCFD, "txt_emisor_domicilio");
                    if (rtb_dom_emisor != null)
                    {
                        // The first pass formats the whole text in 8-point Cambria and centres it.
                        // The later passes only change the font on sub-ranges.
                        rtb_dom_emisor.Text = domicilioFiscal;
                        rtb_dom_emisor.SelectionStart = 0;
                        rtb_dom_emisor.SelectionLength = rtb_dom_emisor.Text.Length;
                        rtb_dom_emisor.SelectionAlignment = TextAlignment.Center;
                        rtb_dom_emisor.SelectionFont = new Font("Cambria", 8f);

                        rtb_dom_emisor.SelectionStart = 0;
                        // The first 7 characters are "R.F.C. ". For example, with a 13-character
                        // RFC, characters 0 to 19 become bold at 10 points.
                        rtb_dom_emisor.SelectionLength = rfc.Length + 7;
                        rtb_dom_emisor.SelectionFont = new Font("Cambria", 10f, FontStyle.Bold);

                        if (!String.IsNullOrEmpty(curp))
                        {
                            // The CURP bold range starts right after the RFC and is 11 characters
                            // longer than the CURP, counting the ", C.U.R.P. " prefix. That 11
                            // counts all of ", C.U.R.P. ".
                            rtb_dom_emisor.SelectionStart = rfc.Length + 7; // R.F.C. + Longitud de RFC
                            rtb_dom_emisor.SelectionLength = curp.Length + 11; // Longitud de strCurp + ", C.U.R.P. " 
                            // Example: with a 13-character RFC and an 18-character CURP,
                            // characters 20 to 48 become bold.
                            rtb_dom_emisor.SelectionFont = new Font("Cambria", 10f, FontStyle.Bold);
                        }

                        if (!String.IsNullOrEmpty(eslogan))
                        {
                            // The slogan is assumed to be the tail of the text. Its length is
                            // counted without line feeds, to match the rich text box, which stores
                            // line breaks differently.
                            rtb_dom_emisor.SelectionStart = rtb_dom_emisor.Text.Length - eslogan.Replace("\n", "").Length;
                            rtb_dom_emisor.SelectionLength = rtb_dom_emisor.Text.Length;
                            // The slogan range uses bold 8-point Cambria, the same size as the
                            // body text, so it stands out by weight only.
                            rtb_dom_emisor.SelectionFont = new Font("Cambria", 8f, FontStyle.Bold);
                        }
                    }

                    //Mostrar eslogan en control dedicado
                    if (txt_emisor_lema != null)
                    {
                        // The dedicated slogan box gets the slogan with the CR LF breaks made from
                        // literal backslash-n.
                        txt_emisor_lema.Text = (!String.IsNullOrEmpty(eslogan) ? eslogan : "");
                    }

                    //Mostrar domicilio (sin eslogan) en control dedicado
                    if (txt_emisor_domicilio != null)
                    {
                        // The dedicated address box shows three lines: street, number and colonia;
                        // then C.P., telephone, locality and state; then the RFC. noInterior and
                        // the municipality are not included.
                        txt_emisor_domicilio.Text = calle + " " + noExt + " " + colonia + " \r\n" + (cp != "" ? "C.P. " + cp : "") + " " + telefono + " " + localidad + ", " + estado + "\r\n R.F.C. " + rfc;
                    }

                    #region Asignación de variables Domicilio Expedicion
                    TextBox txt_domicilio_expedicion = (TextBox)ExisteControlAR(rptCFD, "txt_domicilio_expedicion");
                    TextBox txt_domicilio_expedicion_dos = (TextBox)ExisteControlAR(rptCFD, "txt_domicilio_expedicion_dos");
                    // An ExpedidoEn node gives a full place of issue. Without one, only the fiscal
                    // locality or municipality and the state are shown.
                    if (nDomicilioExpedicion != null)
                    {
                        // The street has no leading separator because it always comes first in the
                        // joined text.
                        string calleExpedicion = nDomicilioExpedicion.Attributes["calle"] != null ? Tools.ACI(nDomicilioExpedicion.Attributes["calle"].Value) : string.Empty;
                        // Each part except the street and the country carries its own leading
                        // separator, so the parts can be joined directly.
                        string noExtExpedicion = nDomicilioExpedicion.Attributes["noExterior"] != null ? " " + Tools.ACI(nDomicilioExpedicion.Attributes["noExterior"].Value) : string.Empty;
                        string noIntExpedicion = nDomicilioExpedicion.Attributes["noInterior"] != null ? " " + Tools.ACI(nDomicilioExpedicion.Attributes["noInterior"].Value) : string.Empty;
                        string coloniaExpedicion = nDomicilioExpedicion.Attributes["colonia"] != null ? ", " + Tools.ACI(nDomicilioExpedicion.Attributes["colonia"].Value) : string.Empty;
                        string localidadExpedicion = nDomicilioExpedicion.Attributes["localidad"] != null ? ", " + Tools.ACI(nDomicilioExpedicion.Attributes["localidad"].Value) : string.Empty;
                        string municipioExpedicion = nDomicilioExpedicion.Attributes["municipio"] != null ? ", " + Tools.ACI(nDomicilioExpedicion.Attributes["municipio"].Value) : string.Empty;
                        string estadoExpedicion = nDomicilioExpedicion.Attributes["estado"] != null ? ", " + Tools.ACI(nDomicilioExpedicion.Attributes["estado"].Value) : string.Empty;
                        string paisExpedicion = nDomicilioExpedicion.Attributes["pais"] != null ? Tools.ACI(nDomicilioExpedicion.Attributes["pais"].Value) : string.Empty;
                        string cpExpedicion = nDomicilioExpedicion.Attributes["codigoPostal"] != null ? ", C.P. " + Tools.ACI(nDomicilioExpedicion.Attributes["codigoPostal"].Value) : string.Empty;
                        string telefonoExpedicion = string.Empty;

                        // The telephone comes from the addenda Emisor, not from ExpedidoEn, and
                        // carries its own ", " prefix.
                        if (nAddendaEmisor != null) telefonoExpedicion = nAddendaEmisor.Attributes["telefonoDomicilioExpedicion"] != null ? ", " + Tools.ACI(nAddendaEmisor.Attributes["telefonoDomicilioExpedicion"].Value) : string.Empty;

                        string sNombreLocalidad = localidadExpedicion.ToUpper().Trim();
                        string sNombreMunicipio = municipioExpedicion.ToUpper().Trim();
                        // The locality and the municipality both have the ", " prefix, so
                        // comparing them in upper case still drops a locality that equals the
                        // municipality.
                        if (sNombreLocalidad.Equals(sNombreMunicipio)) localidadExpedicion = string.Empty;

                        // txt_domicilio_expedicion wins when both boxes exist. Only that box gets
                        // the "Lugar de Expedición:" prefix.
                        if (txt_domicilio_expedicion != null)
                        {
                            txt_domicilio_expedicion.Text = "Lugar de Expedición: " +
                                (!String.IsNullOrEmpty(calleExpedicion) ? calleExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(noExtExpedicion) ? noExtExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(noIntExpedicion) ? noIntExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(coloniaExpedicion) ? coloniaExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(localidadExpedicion) ? localidadExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(municipioExpedicion) ? municipioExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(estadoExpedicion) ? estadoExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(cpExpedicion) ? cpExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(telefonoExpedicion) ? telefonoExpedicion : string.Empty);
                        }
                        else if (txt_domicilio_expedicion_dos != null)
                        {
                            txt_domicilio_expedicion_dos.Text =
                                (!String.IsNullOrEmpty(calleExpedicion) ? calleExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(noExtExpedicion) ? noExtExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(noIntExpedicion) ? noIntExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(coloniaExpedicion) ? coloniaExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(localidadExpedicion) ? localidadExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(municipioExpedicion) ? municipioExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(estadoExpedicion) ? estadoExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(cpExpedicion) ? cpExpedicion : string.Empty) +
                                (!String.IsNullOrEmpty(telefonoExpedicion) ? telefonoExpedicion : string.Empty);
                        }
                    }
                    else
                    {
                        //Mostrar letra lugar de expedicion
                        string sLugar = "";
                        // Without an ExpedidoEn node, the issuer's fiscal locality is used as the
                        // place of issue, or its municipality when the locality is empty.
                        sLugar = String.IsNullOrEmpty(localidad) ? Tools.ACI(municipio) : Tools.ACI(localidad);

                        // When the place and the state are both empty, neither box is written.
                        if (!String.IsNullOrEmpty(sLugar) || !String.IsNullOrEmpty(estado))
                        {
                            if (txt_domicilio_expedicion != null)
                            {
                                // An empty state leaves a trailing ", " after the place name.
                                txt_domicilio_expedicion.Text = "Lugar de Expedición: " + sLugar + ", " + estado;
                            }
                            else if (txt_domicilio_expedicion_dos != null)
                            {
                                txt_domicilio_expedicion_dos.Text = sLugar + ", " + estado;
                            }
                        }
                    }
                    #endregion

                    //Instanciación de la serie y folio del comprobante fiscal
                    String serie = (xmlDoc.DocumentElement).Attributes["serie"] != null ? (xmlDoc.DocumentElement).Attributes["serie"].Value : string.Empty;
                    // The folio attribute is read without a null check, so the root must have one.
                    var folio = xmlDoc.DocumentElement.Attributes["folio"].Value;

                    //Asignación de datos de CP
                    Hashtable htDatosCartaPorte = (Hashtable)oDatosExternos["DatosCartaPorte"];
                    if (htDatosCartaPorte != null)
                    {
                        TextBox txtTipoCP = (TextBox)ExisteControlAR(rptCFD, "txtTipoCartaPorte");
                        TextBox txtReferenciaCP = (TextBox)ExisteControlAR(rptCFD, "txtReferenciaCartaPorte");
                        
                        if (txtTipoCP != null)
                        {
                            // Every key read from DatosCartaPorte must be present, since each
                            // value is converted with ToString without a null check.
                            txtTipoCP.Text = htDatosCartaPorte["tipoCartaPorte"].ToString();
                        }
                        if (txtReferenciaCP != null)
                        {
                            // The reference gets a "Ref. CP: " prefix and is written only when it
                            // is non-empty.
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["referenciaCartaPorte"].ToString()))
                            {
                                txtReferenciaCP.Text = "Ref. CP: " + htDatosCartaPorte["referenciaCartaPorte"].ToString();
                            }
                        }

                        #region Asignación de CP
                        TextBox txt_tractor = (TextBox)ExisteControlAR(rptCFD, "txt_tractor");
                        TextBox txt_operador = (TextBox)ExisteControlAR(rptCFD, "txt_operador");
                        TextBox txt_remolque = (TextBox)ExisteControlAR(rptCFD, "txt_remolque");
                        TextBox txt_referencia_viaje = (TextBox)ExisteControlAR(rptCFD, "txt_referencia_viaje");
                        TextBox txt_embarque = (TextBox)ExisteControlAR(rptCFD, "txt_embarque");
                        TextBox txt_tipo_mov = (TextBox)ExisteControlAR(rptCFD, "txt_tipo_mov");
                        TextBox txt_otro_viaje = (TextBox)ExisteControlAR(rptCFD, "txt_otro_viaje");
                        TextBox txt_emite_cartaporte = (TextBox)ExisteControlAR(rptCFD, "txt_emite_cartaporte");
                        TextBox txt_autoriza_cartaporte = (TextBox)ExisteControlAR(rptCFD, "txt_autoriza_cartaporte");
                        TextBox txt_determinante_remitente = (TextBox)ExisteControlAR(rptCFD, "txt_determinante_remitente");
                        TextBox txt_determinante_destinatario = (TextBox)ExisteControlAR(rptCFD, "txt_determinante_destinatario");
                        TextBox txt_plazo_entrega = (TextBox)ExisteControlAR(rptCFD, "txt_plazo_entrega");

                        // Each of these boxes is written only when the template has it and the
                        // value is non-empty. An empty value keeps the box's layout text.
                        if (txt_operador != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["operador"].ToString()))
                            {
                                txt_operador.Text = htDatosCartaPorte["operador"].ToString();
                            }
                        }

                        if (txt_tractor != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["tractor"].ToString()))
                            {
                                txt_tractor.Text = htDatosCartaPorte["tractor"].ToString();
                            }
                        }

                        if (txt_remolque != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["remolque"].ToString()))
                            {
                                txt_remolque.Text = htDatosCartaPorte["remolque"].ToString();
                            }
                        }

                        if (txt_referencia_viaje != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["referencia"].ToString()))
                            {
                                txt_referencia_viaje.Text = htDatosCartaPorte["referencia"].ToString();
                            }
                        }

                        if (txt_embarque != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["embarque"].ToString()))
                            {
                                txt_embarque.Text = htDatosCartaPorte["embarque"].ToString();
                            }
                        }

                        if (txt_tipo_mov != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["tipomov"].ToString()))
                            {
                                txt_tipo_mov.Text = htDatosCartaPorte["tipomov"].ToString();
                            }
                        }

                        if (txt_otro_viaje != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["otros"].ToString()))
                            {
                                txt_otro_viaje.Text = htDatosCartaPorte["otros"].ToString();
                            }
                        }

                        if (txt_emite_cartaporte != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["emitido"].ToString()))
                            {
                                txt_emite_cartaporte.Text = htDatosCartaPorte["emitido"].ToString();
                            }
                        }

                        if (txt_autoriza_cartaporte != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["autoriza"].ToString()))
                            {
                                txt_autoriza_cartaporte.Text = htDatosCartaPorte["autoriza"].ToString();
                            }
                        }

                        if (txt_determinante_remitente != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["determinanteRemitente"].ToString()))
                            {
                                txt_determinante_remitente.Text = htDatosCartaPorte["determinanteRemitente"].ToString();
                            }
                        }

                        if (txt_determinante_destinatario != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["determinanteDestinatario"].ToString()))
                            {
                                txt_determinante_destinatario.Text = htDatosCartaPorte["determinanteDestinatario"].ToString();
                            }
                        }

                        if (txt_plazo_entrega != null)
                        {
                            if (!String.IsNullOrEmpty(htDatosCartaPorte["plazoEntrega"].ToString()))
                            {
                                txt_plazo_entrega.Text = htDatosCartaPorte["plazoEntrega"].ToString();
                            }
                        }

                        // The goods-detail subreport gets a new SubrptDetalleMercancia report
                        // whose data source is the detail list.
                        if (htDatosCartaPorte["detalleCartaPorte"] != null)
                        {
                            SubReport subrptDetalleCP = (SubReport)ExisteControlAR(rptCFD, "subrptDetalleMercancia");
                            if (subrptDetalleCP != null)
                            {
                                // The value must be an IList of CartaPorteDetalle, or the cast
                                // throws.
                                IList<VelleLio.CFD.Core.CartaPorte.CartaPorteDetalle> lstCartaPorteDetalle = (IList<VelleLio.CFD.Core.CartaPorte.CartaPorteDetalle>)htDatosCartaPorte["detalleCartaPorte"];
                                subrptDetalleCP.Report = new SubrptDetalleMercancia();
                                subrptDetalleCP.Report.DataSource = lstCartaPorteDetalle;
                            }
                        }
                        #endregion
                    }

                    //Set the color of the textbox based on a condition.
                    RichTextBox txt_serie_folio = (RichTextBox)ExisteControlAR(rptCFD, "txt_serie_folio");
                    // 12 points is the default size for the serie and folio text.
                    Int32 iTamanioNroComprobante = 12;
                    if (oDatosExternos["RutaRpx"] != null)
                    {
                        // A template path containing "reducido" gets a 6-point serie/folio instead
                        // of 12-point.
                        if (oDatosExternos["RutaRpx"].ToString().ToLower().IndexOf("reducido") != -1)
                        {
                            iTamanioNroComprobante = 6;
                        }
                    }

                    if (txt_serie_folio != null)
                    {
                        // Example: serie A and folio 123 give "A123". Character 0 gets the serie
                        // style, and characters 1 to 3 get the folio style.
                        txt_serie_folio.Text = serie + folio;
                        txt_serie_folio.SelectionStart = 0;
                        // An empty serie gives a zero-length first range, so only the folio
                        // styling shows.
                        txt_serie_folio.SelectionLength = serie.Length;
                        txt_serie_folio.SelectionFont = new Font("Cambria", iTamanioNroComprobante, FontStyle.Bold);
                        txt_serie_folio.SelectionColor = System.Drawing.Color.Black;

                        txt_serie_folio.SelectionStart = serie.Length;
                        // The folio is red and bold unless "FolioNegrita" is explicitly false, in
                        // which case it is regular black.
                        txt_serie_folio.SelectionLength = folio.Length;

                        // A present "FolioNegrita" must be a boxed Boolean.
                        if (oDatosExternos["FolioNegrita"] != null)
                        {
                            if ((Boolean)oDatosExternos["FolioNegrita"])
                            {
                                txt_serie_folio.SelectionFont = new Font("Cambria", iTamanioNroComprobante, FontStyle.Bold);
                                txt_serie_folio.SelectionColor = System.Drawing.Color.Red;
                            }
                            else
                            {
                                txt_serie_folio.SelectionFont = new Font("Cambria", iTamanioNroComprobante, FontStyle.Regular);
                                txt_serie_folio.SelectionColor = System.Drawing.Color.Black;
                            }
                        }
                        else
                        {
                            txt_serie_folio.SelectionFont = new Font("Cambria", iTamanioNroComprobante, FontStyle.Bold);
                            txt_serie_folio.SelectionColor = System.Drawing.Color.Red;
                        }

                        txt_serie_folio.SelectionStart = 0;
                        txt_serie_folio.SelectionLength = (serie + folio).Length;
                        // The whole text is selected again, so the centring applies to both parts.
                        txt_serie_folio.SelectionAlignment = TextAlignment.Center;
                    }
                    TextBox txt_fecha = (TextBox)ExisteControlAR(rptCFD, "txt_fecha");
                    // Convert.ToDateTime parses the fecha with the current culture. The result is
                    // then formatted with strFormatoFecha, which defaults to a 12-hour clock with
                    // AM/PM.
                    DateTime dtFecha = Convert.ToDateTime((xmlDoc.DocumentElement).Attributes["fecha"].Value);
                    // sfecha feeds txt_fecha. dtFecha itself is reused later for the day, month
                    // and year boxes and for the year test of the printed legend.
                    string sfecha = dtFecha.ToString(strFormatoFecha);

                    TextBox txtRemision = (TextBox)ExisteControlAR(rptCFD, "txtRemision");
                    if (txtRemision != null)
                    {
                        // The remission number is written whenever the key holds a value, using
                        // its ToString.
                        if (oDatosExternos["NumeroRemision"] != null)
                        {
                            txtRemision.Text = oDatosExternos["NumeroRemision"].ToString();
                        }
                    }

                    if (txt_fecha != null)
                    {
                        txt_fecha.Text = sfecha;
                    }

                    // The document title comes from the addenda nombreDocumento. It is empty when
                    // there is no addenda or no such attribute.
                    String sLeyendaCFD = nAddenda != null ? nAddenda.Attributes["nombreDocumento"] != null ? nAddenda.Attributes["nombreDocumento"].Value : "" : "";

                    lblLeyendaCfd = (Label)ExisteControlAR(rptCFD, "lbl_leyenda_cfd");
                    if (lblLeyendaCfd != null)
                    {
                        // The title is set after the Format handler was attached earlier in this
                        // fetch, so that handler measures the final text.
                        lblLeyendaCfd.Text = Tools.ACI(sLeyendaCFD);
                    }

                    // The pagaré is set as HTML. The group footer handler later sizes shape_pagare
                    // from rtb_pagare's height, or hides it when Html is empty.
                    String sPagare = nAddenda != null ? nAddenda.Attributes["pagare"] != null ? nAddenda.Attributes["pagare"].Value : string.Empty : "";
                    if (!String.IsNullOrEmpty(sPagare))
                    {
                        RichTextBox rtb_pagare = (RichTextBox)ExisteControlAR(rptCFD, "rtb_pagare");
                        if (rtb_pagare != null)
                        {
                            rtb_pagare.Html = sPagare;
                        }
                    }

                    //Asignación de observaciones desde addenda
                    String sObservaciones = nAddenda != null ? nAddenda.Attributes["observaciones"] != null ? nAddenda.Attributes["observaciones"].Value : string.Empty : "";
                    // Observations are written only when present. They go into
                    // rtb_observaciones_final as HTML after Tools.ACI.
                    if (!String.IsNullOrEmpty(sObservaciones))
                    {
                        RichTextBox rtb_observacionesFinal = (RichTextBox)ExisteControlAR(rptCFD, "rtb_observaciones_final");
                        if (rtb_observacionesFinal != null)
                        {
                            rtb_observacionesFinal.Html = Tools.ACI(sObservaciones);
                        }
                    }

                    #region Asignación de variables Receptor
                    // nReceptor and nReceptorDomicilio are used without null checks, so both nodes
                    // must exist. Any of their attributes may be missing.
                    var nombreReceptor = nReceptor.Attributes["nombre"] != null ? Tools.ACI(nReceptor.Attributes["nombre"].Value) : string.Empty;
                    // The Receptor/Domicilio node must exist, because its attributes are read
                    // without checking the node.
                    var calleReceptor = nReceptorDomicilio.Attributes["calle"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["calle"].Value) : string.Empty;
                    var noExtReceptor = nReceptorDomicilio.Attributes["noExterior"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["noExterior"].Value) : string.Empty;
                    var noIntReceptor = nReceptorDomicilio.Attributes["noInterior"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["noInterior"].Value) : string.Empty;
                    var localidadReceptor = nReceptorDomicilio.Attributes["localidad"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["localidad"].Value) : string.Empty;
                    var estadoReceptor = nReceptorDomicilio.Attributes["estado"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["estado"].Value) : string.Empty;
                    var paisReceptor = nReceptorDomicilio.Attributes["pais"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["pais"].Value) : string.Empty;
                    var municipioReceptor = nReceptorDomicilio.Attributes["municipio"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["municipio"].Value) : string.Empty;
                    var coloniaReceptor = nReceptorDomicilio.Attributes["colonia"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["colonia"].Value) : string.Empty;
                    var referenciaReceptor = nReceptorDomicilio.Attributes["referencia"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["referencia"].Value) : string.Empty;
                    string claveReceptor = string.Empty;
                    // claveReceptor stays empty when there is no addenda Receptor or no codigo
                    // attribute.
                    claveReceptor = nAddendaReceptor != null ? nAddendaReceptor.Attributes["codigo"] != null ? Tools.ACI(nAddendaReceptor.Attributes["codigo"].Value) : string.Empty : claveReceptor;
                    var rfcReceptor = nReceptor.Attributes["rfc"] != null ? Tools.ACI(nReceptor.Attributes["rfc"].Value) : string.Empty;
                    var cpReceptor = nReceptorDomicilio.Attributes["codigoPostal"] != null ? Tools.ACI(nReceptorDomicilio.Attributes["codigoPostal"].Value) : string.Empty;
                    string curpReceptor = string.Empty;
                    //Actualmente al receptor no se le pone el curp en las vigentes validaciones de Formatos de Comprobantes (anexo 20)
                    curpReceptor = nAddendaReceptor != null ? nAddendaReceptor.Attributes["curp"] != null ? Tools.ACI(nAddendaReceptor.Attributes["curp"].Value) : string.Empty : curpReceptor;

                    // The HTML address includes the customer code and CURP. rtb_receptor and
                    // rtb_remitente share it, and the shipping box reuses it through
                    // rtb_remitente.
                    String sDomicilioHTML = ParametrizarDomicilioHTML(calleReceptor, noExtReceptor, noIntReceptor, coloniaReceptor, localidadReceptor, estadoReceptor, paisReceptor, municipioReceptor, cpReceptor, rfcReceptor, claveReceptor, curpReceptor, referenciaReceptor);
                    #endregion

                    // An empty receiver name is skipped, so the box keeps its layout text.
                    if (!String.IsNullOrEmpty(nombreReceptor))
                    {
                        TextBox txt_receptor_nombre = (TextBox)ExisteControlAR(rptCFD, "txt_nombre_receptor");
                        if (txt_receptor_nombre != null)
                        {
                            txt_receptor_nombre.Text = nombreReceptor;
                        }
                    }

                    if (!String.IsNullOrEmpty(paisReceptor))
                    {
                        TextBox txt_receptor_pais = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_pais");
                        if (txt_receptor_pais != null)
                        {
                            txt_receptor_pais.Text = paisReceptor;
                        }
                    }

                    if (!String.IsNullOrEmpty(claveReceptor))
                    {
                        TextBox txt_receptor_clave = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_clave");
                        if (txt_receptor_clave != null)
                        {
                            txt_receptor_clave.Text = claveReceptor;
                        }
                    }

                    // The receiver's name is written to two possible control names,
                    // txt_nombre_receptor and txt_receptor_nombre, which differ between templates.
                    if (!String.IsNullOrEmpty(nombreReceptor))
                    {
                        TextBox txt_receptor_nombre = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_nombre");
                        if (txt_receptor_nombre != null)
                        {
                            txt_receptor_nombre.Text = nombreReceptor;
                        }
                    }

                    TextBox txt_receptor_domicilio = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_domicilio");
                    if (txt_receptor_domicilio != null)
                    {
                        // Street, exterior number and interior number, separated by spaces. An
                        // empty exterior number still leaves its space.
                        txt_receptor_domicilio.Text = calleReceptor + " " + noExtReceptor + " " + (noIntReceptor != "" ? noIntReceptor + " " : "");
                    }

                    TextBox txt_receptor_colonia = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_colonia");
                    if (txt_receptor_colonia != null)
                    {
                        txt_receptor_colonia.Text = coloniaReceptor;
                    }

                    TextBox txt_receptor_ciudad = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_ciudad");
                    if (txt_receptor_ciudad != null)
                    {
                        txt_receptor_ciudad.Text = localidadReceptor;
                    }

                    TextBox txt_receptor_municipio = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_municipio");
                    if (txt_receptor_municipio != null)
                    {
                        txt_receptor_municipio.Text = municipioReceptor;
                    }

                    TextBox txt_receptor_estado = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_estado");
                    if (txt_receptor_estado != null)
                    {
                        txt_receptor_estado.Text = estadoReceptor;
                    }

                    TextBox txt_receptor_cp = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_cp");
                    if (txt_receptor_cp != null)
                    {
                        txt_receptor_cp.Text = cpReceptor;
                    }

                    TextBox txt_receptor_rfc = (TextBox)ExisteControlAR(rptCFD, "txt_receptor_rfc");
                    if (txt_receptor_rfc != null)
                    {
                        txt_receptor_rfc.Text = rfcReceptor;
                    }

                    RichTextBox rtb_domicilio_receptor = (RichTextBox)ExisteControlAR(rptCFD, "rtb_receptor");
                    if (rtb_domicilio_receptor != null)
                    {
                        // size=1 is the smallest HTML font size. It is used for the address block
                        // under the name.
                        rtb_domicilio_receptor.Html = "<div><font color=#000000 size=1 face=Cambria>" + sDomicilioHTML + "</font></div>";
                    }

                    // Prioridad de asigancion de cliente
                    // 1 Databox - 2 Box propio
                    if (ExisteControlAR(rptCFD, "rtb_receptor") == null && ExisteControlAR(rptCFD, "txt_nombre_receptor") == null)
                    {
                        // The sender box gets the name in bold at size 3, followed by the address
                        // block.
                        RichTextBox rtb_remitente = (RichTextBox)ExisteControlAR(rptCFD, "rtb_remitente");
                        if (!String.IsNullOrEmpty(nombreReceptor))
                        {
                            if (rtb_remitente != null)
                            {
                                rtb_remitente.Html = "<div><font color=#000000 size=3 face=Cambria><b>" + nombreReceptor + "</b></font></div><br>" +
                                                    "<div><font color=#000000 size=1 face=Cambria>" + sDomicilioHTML + "</font></div>";
                            }
                        }
                    }
                    #region Asignación de variables Persona a Embarcar
                    String sReceptorHTML = "";
                    if (nAddendaPersonaEmbarcar == null)
                    {
                        // Ocultar data group de persona a embarcar en caso de no contar con esos datos en la addenda
                        if (rptCFD.Sections["GroupHeader3"] != null)
                        {
                            // Hiding GroupHeader3 removes the whole shipping-person band from the
                            // page.
                            rptCFD.Sections["GroupHeader3"].Visible = false;
                        }

                        RichTextBox rtb_persona_embarcar = (RichTextBox)ExisteControlAR(rptCFD, "rtb_persona_embarcar");
                        RichTextBox rtb_remitente = (RichTextBox)ExisteControlAR(rptCFD, "rtb_remitente");

                        // El RTB persona a embarcar sera el RTB de remitente en caso que
                        // no contemos con datos de persona a embarcar en el XML.
                        if (rtb_persona_embarcar != null && rtb_remitente != null)
                        {
                            // Without shipping-person data, the shipping box repeats the sender
                            // box. This only works because rtb_remitente was filled just above.
                            rtb_persona_embarcar.Html = rtb_remitente.Html;
                        }
                    }
                    else
                    {
                        var nombre = nAddendaPersonaEmbarcar.Attributes["nombre"] != null ? Tools.ACI(nAddendaPersonaEmbarcar.Attributes["nombre"].Value) : string.Empty;
                        // An addenda PersonaEmbarcar node requires its Domicilio child.
                        var calleRemitente = nAddendaPersonaEmbarcarDom.Attributes["calle"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["calle"].Value) : string.Empty;
                        var noExtRemitente = nAddendaPersonaEmbarcarDom.Attributes["noExterior"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["noExterior"].Value) : string.Empty;
                        var noIntRemitente = nAddendaPersonaEmbarcarDom.Attributes["noInterior"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["noInterior"].Value) : string.Empty;
                        var localidadRemitente = nAddendaPersonaEmbarcarDom.Attributes["localidad"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["localidad"].Value) : string.Empty;
                        var estadoRemitente = nAddendaPersonaEmbarcarDom.Attributes["estado"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["estado"].Value) : string.Empty;
                        var paisRemitente = nAddendaPersonaEmbarcarDom.Attributes["pais"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["pais"].Value) : string.Empty;
                        var municipioRemitente = nAddendaPersonaEmbarcarDom.Attributes["municipio"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["municipio"].Value) : string.Empty;
                        var coloniaRemitente = nAddendaPersonaEmbarcarDom.Attributes["colonia"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["colonia"].Value) : string.Empty;
                        var claveRemitente = nAddendaPersonaEmbarcar.Attributes["codigo"] != null ? Tools.ACI(nAddendaPersonaEmbarcar.Attributes["codigo"].Value) : string.Empty;
                        var rfcRemitente = nAddendaPersonaEmbarcar.Attributes["rfc"] != null ? Tools.ACI(nAddendaPersonaEmbarcar.Attributes["rfc"].Value) : string.Empty;
                        var cpRemitente = nAddendaPersonaEmbarcarDom.Attributes["codigoPostal"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["codigoPostal"].Value) : string.Empty;
                        var referenciaRemitente = nAddendaPersonaEmbarcarDom.Attributes["referencia"] != null ? Tools.ACI(nAddendaPersonaEmbarcarDom.Attributes["referencia"].Value) : string.Empty;

                        // The shipping address uses the addenda codigo as its code and passes no
                        // CURP.
                        sReceptorHTML = Tools.ACI(ParametrizarDomicilioHTML(calleRemitente, noExtRemitente, noIntRemitente, coloniaRemitente, localidadRemitente, estadoRemitente, paisRemitente, municipioRemitente, cpRemitente, rfcRemitente, claveRemitente, "", referenciaRemitente));

                        // The shipping box is filled only when a name is present. Without a name
                        // it is left as it is, even when an address exists.
                        if (!String.IsNullOrEmpty(nombre))
                        {
                            TextBox sNombrePersonaEmbarcar = (TextBox)ExisteControlAR(rptCFD, "txt_nombre_persona_embarcar");
                            if (sNombrePersonaEmbarcar != null)
                            {
                                sNombrePersonaEmbarcar.Text = nombre;
                                // When the name has its own box, it is cleared so that it is not
                                // repeated in the HTML block.
                                nombre = string.Empty;
                            }
                            else
                            {
                                // Without a dedicated name box, the name is wrapped in the same
                                // bold size-3 markup used for the sender.
                                nombre = "<div><font color=#000000 size=3 face=Cambria><b>" + nombre + "</b></font></div><br>";
                            }

                            RichTextBox rtb_persona_embarcar = (RichTextBox)ExisteControlAR(rptCFD, "rtb_persona_embarcar");
                            if (rtb_persona_embarcar != null)
                            {
                                rtb_persona_embarcar.Html =
                                    nombre +
                                    "<div><font color=#000000 size=1 face=Cambria>" + sReceptorHTML + "</font></div>";
                            }
                        }
                    }
                    #endregion
                    #endregion

                    RichTextBox txtDatosDestinatario = (RichTextBox)ExisteControlAR(rptCFD, "txt_destinatario");
                    if (txtDatosDestinatario != null && htDatosCartaPorte != null)
                    {
                        // Nothing is written unless "destinatario" has a value.
                        // "consignadoDestinatario" must then be present as a key, because it is
                        // converted with ToString.
                        if (htDatosCartaPorte["destinatario"] != null)
                        {
                            txtDatosDestinatario.Html = htDatosCartaPorte["destinatario"].ToString();
                            RichTextBox txtConsignadoDestinatario = (RichTextBox)ExisteControlAR(rptCFD, "txt_consignado_destinatario");
                            if (txtConsignadoDestinatario != null)
                            {
                                if (!String.IsNullOrEmpty(htDatosCartaPorte["consignadoDestinatario"].ToString()))
                                {
                                    txtConsignadoDestinatario.Html = htDatosCartaPorte["consignadoDestinatario"].ToString();
                                }
                                else
                                {
                                    // An empty consignee falls back to the recipient's HTML.
                                    txtConsignadoDestinatario.Html = htDatosCartaPorte["destinatario"].ToString();
                                }
                            }
                        }
                    }

                    #region Construccion de etiquetas "Subtotal, Total, IVA, etc."
                    // Labels and values are built as two parallel texts, one line per entry. Every
                    // label line must be matched by exactly one value line, or the two columns
                    // fall out of step.
                    StringBuilder etiquetasImpuestos = new StringBuilder("");
                    StringBuilder etiquetasImpuestosPrecio = new StringBuilder("");

                    // The "normal" boxes get a shorter listing: the subtotal after discount, the
                    // IVA and the total.
                    TextBox txtTotalesNormales = (TextBox)ExisteControlAR(rptCFD, "txt_totales_normales");
                    TextBox txtEtiquetasNormales = (TextBox)ExisteControlAR(rptCFD, "txt_etiquetas_normales");

                    string sSubtotal = xmlDoc.DocumentElement.Attributes["subTotal"] != null ? xmlDoc.DocumentElement.Attributes["subTotal"].Value : "";
                    string sDescuento = xmlDoc.DocumentElement.Attributes["descuento"] != null ? xmlDoc.DocumentElement.Attributes["descuento"].Value : "";

                    TextBox txt_descuento_global = (TextBox)ExisteControlAR(rptCFD, "txt_descuento_global");
                    if (txt_descuento_global != null)
                    {
                        // The global discount box shows "0" when there is no descuento attribute,
                        // and otherwise the value with two decimals.
                        txt_descuento_global.Text = String.IsNullOrEmpty(sDescuento) ? "0" : decimal.Parse(sDescuento).ToString("#,##0.00");
                    }

                    if (!String.IsNullOrEmpty(sSubtotal))
                    {
                        // A subtotal of zero or less adds no Subtotal line to either listing.
                        if (decimal.Parse(sSubtotal) > 0)
                        {
                            if (txtEtiquetasNormales != null && txtTotalesNormales != null)
                            {
                                decimal dDescuento = String.IsNullOrEmpty(sDescuento) ? 0 : decimal.Parse(sDescuento);
                                txtEtiquetasNormales.Text += "Subtotal\n";
                                // The normal totals box shows the subtotal after the discount,
                                // rounded to 2 decimals. For example, 1000.00 minus 50.00 shows
                                // 950.00.
                                txtTotalesNormales.Text += (Math.Round((decimal.Parse(sSubtotal) - dDescuento), 2)).ToString("#,##0.00") + "\n";
                            }
                            bool bEsAmortizacion = oDatosExternos["EsAmortizacion"] != null ? (bool)oDatosExternos["EsAmortizacion"] : false;

                            if (bEsAmortizacion)
                            {
                                string sTextoImporteEstimado = oDatosExternos["textoImporteEstimado"] != null ? oDatosExternos["textoImporteEstimado"].ToString() : "";
                                etiquetasImpuestos.Append((String.IsNullOrEmpty(sTextoImporteEstimado) ? "Importe Estimado" : sTextoImporteEstimado) + "\n");
                            }
                            else 
                            {
                                etiquetasImpuestos.Append("Subtotal\n");
                            }
                            
                            // The first value line is the subtotal before discount. The normal box
                            // above shows it after discount.
                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sSubtotal).ToString("#,##0.00") + "\n");
                            // subTotalFactura is set only when the subtotal is positive. Otherwise
                            // it keeps its initial 0 for the end-of-data comparisons.
                            subTotalFactura = Convert.ToDecimal(sSubtotal);
                            // In interface mode, the whole invoice subtotal starts as the
                            // IVA-taxed subtotal. The IEPS amount is subtracted from it further
                            // down.
                            if ((Boolean)oDatosExternos["EsInterfaz"])
                            {
                                subTotalIVAgravado = subTotalFactura;
                            }
                        }
                    }

                    if (oDatosExternos["RetencionDevolucionArticulo"] != null)
                    {
                        // The return or withholding line is shown only when
                        // MostrarRetencionDevolucionArticulo is true, the document is amortising
                        // and the amount text is non-empty.
                        Boolean mostrarRetencionDevolucionArticulo = oDatosExternos["MostrarRetencionDevolucionArticulo"] != null && (Boolean)oDatosExternos["MostrarRetencionDevolucionArticulo"];
                        if (mostrarRetencionDevolucionArticulo)
                        {
                            bool bEsAmortizacion = oDatosExternos["EsAmortizacion"] != null ? (bool)oDatosExternos["EsAmortizacion"] : false;
                            if (bEsAmortizacion)
                            {
                                if (!String.IsNullOrEmpty(oDatosExternos["RetencionDevolucionArticulo"].ToString()))
                                {
                                    etiquetasImpuestos.Append("Retención/Dev\n");

                                    decimal dVarRDA;
                                    dVarRDA = Convert.ToDecimal(oDatosExternos["RetencionDevolucionArticulo"].ToString());
                                    // The return or withholding amount is always shown as a
                                    // positive value.
                                    if (dVarRDA < 0)
                                    {
                                        etiquetasImpuestosPrecio.Append((dVarRDA * -1).ToString("#,##0.00") + "\n");
                                    }
                                    else
                                    {
                                        etiquetasImpuestosPrecio.Append((dVarRDA).ToString("#,##0.00") + "\n");
                                    }
                                }
                            }

                        }
                    }

                    #region Campos adicionales de la addenda
                    // This is the same node as nAddenda. When it is absent, none of the campo
                    // boxes is written.
                    XmlNode nodoAddenda = xmlDoc.SelectSingleNode(xPathAddendaFactura);
                    if (nodoAddenda != null)
                    {
                        string campoUno = nodoAddenda.Attributes["campoUno"] != null ? nodoAddenda.Attributes["campoUno"].Value : "";
                        string campoDos = nodoAddenda.Attributes["campoDos"] != null ? nodoAddenda.Attributes["campoDos"].Value : "";
                        string campoTres = nodoAddenda.Attributes["campoTres"] != null ? nodoAddenda.Attributes["campoTres"].Value : "";
                        string campoCuatro = nodoAddenda.Attributes["campoCuatro"] != null ? nodoAddenda.Attributes["campoCuatro"].Value : "";
                        string campoCinco = nodoAddenda.Attributes["campoCinco"] != null ? nodoAddenda.Attributes["campoCinco"].Value : "";
                        string campoSeis = nodoAddenda.Attributes["campoSeis"] != null ? nodoAddenda.Attributes["campoSeis"].Value : "";
                        string campoSiete = nodoAddenda.Attributes["campoSiete"] != null ? nodoAddenda.Attributes["campoSiete"].Value : "";
                        string campoOcho = nodoAddenda.Attributes["campoOcho"] != null ? nodoAddenda.Attributes["campoOcho"].Value : "";
                        string campoNueve = nodoAddenda.Attributes["campoNueve"] != null ? nodoAddenda.Attributes["campoNueve"].Value : "";
                        string campoDiez = nodoAddenda.Attributes["campoDiez"] != null ? nodoAddenda.Attributes["campoDiez"].Value : "";
                        string campoOnce = nodoAddenda.Attributes["campoOnce"] != null ? nodoAddenda.Attributes["campoOnce"].Value : "";
                        string campoDoce = nodoAddenda.Attributes["campoDoce"] != null ? nodoAddenda.Attributes["campoDoce"].Value : "";
                        string campoTrece = nodoAddenda.Attributes["campoTrece"] != null ? nodoAddenda.Attributes["campoTrece"].Value : "";
                        string campoCatorce = nodoAddenda.Attributes["campoCatorce"] != null ? nodoAddenda.Attributes["campoCatorce"].Value : "";
                        string campoQuince = nodoAddenda.Attributes["campoQuince"] != null ? nodoAddenda.Attributes["campoQuince"].Value : "";
                        string campoDiesiseis = nodoAddenda.Attributes["campoDiesiseis"] != null ? nodoAddenda.Attributes["campoDiesiseis"].Value : "";
                        string campoDiesisiete = nodoAddenda.Attributes["campoDiesisiete"] != null ? nodoAddenda.Attributes["campoDiesisiete"].Value : "";
                        string campoDiesiocho = nodoAddenda.Attributes["campoDiesiocho"] != null ? nodoAddenda.Attributes["campoDiesiocho"].Value : "";
                        string campoDiesinueve = nodoAddenda.Attributes["campoDiesinueve"] != null ? nodoAddenda.Attributes["campoDiesinueve"].Value : "";
                        string campoVeinte = nodoAddenda.Attributes["campoVeinte"] != null ? nodoAddenda.Attributes["campoVeinte"].Value : "";
                        string campoVeintiuno = nodoAddenda.Attributes["campoVeintiuno"] != null ? nodoAddenda.Attributes["campoVeintiuno"].Value : "";
                        string campoVeintidos = nodoAddenda.Attributes["campoVeintidos"] != null ? nodoAddenda.Attributes["campoVeintidos"].Value : "";
                        string campoVeintitres = nodoAddenda.Attributes["campoVeintitres"] != null ? nodoAddenda.Attributes["campoVeintitres"].Value : "";
                        string campoVeinticuatro = nodoAddenda.Attributes["campoVeinticuatro"] != null ? nodoAddenda.Attributes["campoVeinticuatro"].Value : "";
                        string campoVeinticinco = nodoAddenda.Attributes["campoVeinticinco"] != null ? nodoAddenda.Attributes["campoVeinticinco"].Value : "";

                        TextBox txt_campo_uno = (TextBox)ExisteControlAR(rptCFD, "txt_campo_uno");
                        TextBox txt_campo_dos = (TextBox)ExisteControlAR(rptCFD, "txt_campo_dos");
                        TextBox txt_campo_tres = (TextBox)ExisteControlAR(rptCFD, "txt_campo_tres");
                        TextBox txt_campo_cuatro = (TextBox)ExisteControlAR(rptCFD, "txt_campo_cuatro");
                        TextBox txt_campo_cinco = (TextBox)ExisteControlAR(rptCFD, "txt_campo_cinco");
                        TextBox txt_campo_seis = (TextBox)ExisteControlAR(rptCFD, "txt_campo_seis");
                        TextBox txt_campo_siete = (TextBox)ExisteControlAR(rptCFD, "txt_campo_siete");
                        TextBox txt_campo_ocho = (TextBox)ExisteControlAR(rptCFD, "txt_campo_ocho");
                        TextBox txt_campo_nueve = (TextBox)ExisteControlAR(rptCFD, "txt_campo_nueve");
                        TextBox txt_campo_diez = (TextBox)ExisteControlAR(rptCFD, "txt_campo_diez");
                        TextBox txt_campo_once = (TextBox)ExisteControlAR(rptCFD, "txt_campo_once");
                        TextBox txt_campo_doce = (TextBox)ExisteControlAR(rptCFD, "txt_campo_doce");
                        TextBox txt_campo_trece = (TextBox)ExisteControlAR(rptCFD, "txt_campo_trece");
                        TextBox txt_campo_catorce = (TextBox)ExisteControlAR(rptCFD, "txt_campo_catorce");
                        TextBox txt_campo_quince = (TextBox)ExisteControlAR(rptCFD, "txt_campo_quince");
                        TextBox txt_campo_diesiseis = (TextBox)ExisteControlAR(rptCFD, "txt_campo_diesiseis");
                        TextBox txt_campo_diesisiete = (TextBox)ExisteControlAR(rptCFD, "txt_campo_diesisiete");
                        TextBox txt_campo_diesiocho = (TextBox)ExisteControlAR(rptCFD, "txt_campo_diesiocho");
                        TextBox txt_campo_diesinueve = (TextBox)ExisteControlAR(rptCFD, "txt_campo_diesinueve");
                        TextBox txt_campo_veinte = (TextBox)ExisteControlAR(rptCFD, "txt_campo_veinte");
                        TextBox txt_campo_veintiuno = (TextBox)ExisteControlAR(rptCFD, "txt_campo_veintiuno");
                        TextBox txt_campo_veintidos = (TextBox)ExisteControlAR(rptCFD, "txt_campo_veintidos");
                        TextBox txt_campo_veintitres = (TextBox)ExisteControlAR(rptCFD, "txt_campo_veintitres");
                        TextBox txt_campo_veinticuatro = (TextBox)ExisteControlAR(rptCFD, "txt_campo_veinticuatro");
                        TextBox txt_campo_veinticinco = (TextBox)ExisteControlAR(rptCFD, "txt_campo_veinticinco");

                        // Each of the 25 campo boxes receives its attribute or an empty string,
                        // which clears any layout text.
                        if (txt_campo_uno != null)
                        {
                            txt_campo_uno.Text = campoUno;
                        }
                        if (txt_campo_dos != null)
                        {
                            txt_campo_dos.Text = campoDos;
                        }
                        if (txt_campo_tres != null)
                        {
                            txt_campo_tres.Text = campoTres;
                        }
                        if (txt_campo_cuatro != null)
                        {
                            txt_campo_cuatro.Text = campoCuatro;
                        }
                        if (txt_campo_cinco != null)
                        {
                            txt_campo_cinco.Text = campoCinco;
                        }
                        if (txt_campo_seis != null)
                        {
                            txt_campo_seis.Text = campoSeis;
                        }
                        if (txt_campo_siete != null)
                        {
                            txt_campo_siete.Text = campoSiete;
                        }
                        if (txt_campo_ocho != null)
                        {
                            txt_campo_ocho.Text = campoOcho;
                        }
                        if (txt_campo_nueve != null)
                        {
                            txt_campo_nueve.Text = campoNueve;
                        }
                        if (txt_campo_diez != null)
                        {
                            txt_campo_diez.Text = campoDiez;
                        }
                        if (txt_campo_once != null)
                        {
                            txt_campo_once.Text = campoOnce;
                        }
                        if (txt_campo_doce != null)
                        {
                            txt_campo_doce.Text = campoDoce;
                        }
                        if (txt_campo_trece != null)
                        {
                            txt_campo_trece.Text = campoTrece;
                        }
                        if (txt_campo_catorce != null)
                        {
                            txt_campo_catorce.Text = campoCatorce;
                        }
                        if (txt_campo_quince != null)
                        {
                            txt_campo_quince.Text = campoQuince;
                        }
                        if (txt_campo_diesiseis != null)
                        {
                            txt_campo_diesiseis.Text = campoDiesiseis;
                        }
                        if (txt_campo_diesisiete != null)
                        {
                            txt_campo_diesisiete.Text = campoDiesisiete;
                        }
                        if (txt_campo_diesiocho != null)
                        {
                            txt_campo_diesiocho.Text = campoDiesiocho;
                        }
                        if (txt_campo_diesinueve != null)
                        {
                            txt_campo_diesinueve.Text = campoDiesinueve;
                        }
                        if (txt_campo_veinte != null)
                        {
                            txt_campo_veinte.Text = campoVeinte;
                        }
                        if (txt_campo_veintiuno != null)
                        {
                            txt_campo_veintiuno.Text = campoVeintiuno;
                        }
                        if (txt_campo_veintidos != null)
                        {
                            txt_campo_veintidos.Text = campoVeintidos;
                        }
                        if (txt_campo_veintitres != null)
                        {
                            txt_campo_veintitres.Text = campoVeintitres;
                        }
                        if (txt_campo_veinticuatro != null)
                        {
                            txt_campo_veinticuatro.Text = campoVeinticuatro;
                        }
                        if (txt_campo_veinticinco != null)
                        {
                            txt_campo_veinticinco.Text = campoVeinticinco;
                        }
                    }
                    #endregion

                    //Etiquetas de día, mes y año de expedición
                    TextBox txtExpedicionDia = (TextBox)ExisteControlAR(rptCFD, "txt_expedicion_dia");
                    TextBox txtExpedicionMes = (TextBox)ExisteControlAR(rptCFD, "txt_expedicion_mes");
                    TextBox txtExpedicionAnio = (TextBox)ExisteControlAR(rptCFD, "txt_expedicion_anio");
                    if (txtExpedicionDia != null)
                    {
                        // The day has no leading zero, for example 7.
                        txtExpedicionDia.Text = dtFecha.Day.ToString();
                    }
                    if (txtExpedicionMes != null)
                    {
                        System.Globalization.CultureInfo cul = new System.Globalization.CultureInfo("es-MX");
                        // The month name comes from the es-MX culture and is cut to three letters.
                        // For example, month 1 gives "ene".
                        txtExpedicionMes.Text = cul.DateTimeFormat.GetMonthName(dtFecha.Month).ToString().Substring(0, 3);
                    }
                    if (txtExpedicionAnio != null)
                    {
                        txtExpedicionAnio.Text = dtFecha.Year.ToString().ToLower();
                    }

                    // The bonus is read only from the addenda node and listed only when it is
                    // nonzero.
                    string sBonificacion = nodoAddenda != null ? nodoAddenda.Attributes["bonificacion"] != null ? nodoAddenda.Attributes["bonificacion"].Value : "" : "";
                    if (!String.IsNullOrEmpty(sBonificacion))
                    {
                        if (decimal.Parse(sBonificacion) != 0)
                        {
                            etiquetasImpuestos.Append("Bonificación\n");
                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sBonificacion).ToString("#,##0.00") + "\n");
                        }
                    }

                    string sDescuentoGlobal = xmlDoc.DocumentElement.Attributes["descuento"] != null ? xmlDoc.DocumentElement.Attributes["descuento"].Value : "";
                    // The discount rows are added only when there is no bonus. The subtotal after
                    // the discount is the subtotal minus the discount, adjusted by the signed
                    // return or withholding amount when amortizing. For example, 1000 - 100 +
                    // (-20) = 880.
                    if (String.IsNullOrEmpty(sBonificacion))
                    {
                        if (!String.IsNullOrEmpty(sDescuentoGlobal))
                        {
                            bool bEsAmortizacion = oDatosExternos["EsAmortizacion"] != null ? (bool)oDatosExternos["EsAmortizacion"] : false;
                            
                            if (bEsAmortizacion)
                            {
                                string sTextoAmortizado = oDatosExternos["textoAmortizado"] != null ? oDatosExternos["textoAmortizado"].ToString() : "";
                                etiquetasImpuestos.Append((String.IsNullOrEmpty(sTextoAmortizado) ? "Amortizado" : sTextoAmortizado) + "\n");
                            }
                            else
                            {
                                etiquetasImpuestos.Append("Descuento\n");
                            }
                            
                            // The discount is printed with two decimals, for example 100 shows
                            // 100.00. A second Subtotal label follows for the amount after
                            // discount.
                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sDescuentoGlobal).ToString("#,##0.00") + "\n");
                            etiquetasImpuestos.Append("Subtotal\n");

                            decimal subTotalFinal = new decimal(0);
                            // The subtotal must be present here, because Convert.ToDecimal cannot
                            // convert an empty string.
                            subTotalFinal = Convert.ToDecimal(sSubtotal) - Convert.ToDecimal(sDescuentoGlobal);

                            if (oDatosExternos["RetencionDevolucionArticulo"] != null)
                            {
                                if (bEsAmortizacion)
                                {
                                    if (!String.IsNullOrEmpty(oDatosExternos["RetencionDevolucionArticulo"].ToString()))
                                    {
                                        decimal dVarRDA;
                                        dVarRDA = Convert.ToDecimal(oDatosExternos["RetencionDevolucionArticulo"].ToString());

                                        if (dVarRDA < 0)
                                        {
                                            subTotalFinal = subTotalFinal - (dVarRDA * -1);
                                        }
                                        else
                                        {
                                            subTotalFinal = subTotalFinal + dVarRDA;
                                        }
                                    }
                                }

                            }


                            etiquetasImpuestosPrecio.Append(subTotalFinal.ToString("#,##0.00") + "\n");
                        }
                        else
                        {
                            // Without a descuento, an amortising document still gets an
                            // "Amortizado" line of 0.00 and a Subtotal line.
                            bool bEsAmortizacion = oDatosExternos["EsAmortizacion"] != null ? (bool)oDatosExternos["EsAmortizacion"] : false;
                            if (bEsAmortizacion)
                            {
                                etiquetasImpuestos.Append("Amortizado\n");
                                etiquetasImpuestosPrecio.Append("0.00\n");
                                etiquetasImpuestos.Append("Subtotal\n");
                                // Here the subtotal is copied as written in the XML, without the
                                // #,##0.00 formatting used on the other lines.
                                etiquetasImpuestosPrecio.Append(sSubtotal + "\n");
                            }
                        }
                    }

                    #region Instanciación de tipos de impuestos para pintar etiquetas

                    string sMontoIvaTrasladado = string.Empty;
                    string sPorcentajeIvaTrasladado = string.Empty;
                    string sImpuestoRetenLocal = string.Empty;
                    string sImpuestoTrasladoLocal = string.Empty;

                    // The IVA types come from the addenda concepts, not from the fiscal Conceptos.
                    XmlNodeList nlConceptos = xmlDoc.SelectNodes(xPathAddendaFacturaConceptos);

                    if (xmlDoc.SelectSingleNode(xPathImpuestoTrasladadoIva16) != null)
                    {
                        foreach (XmlNode nodoTraslados in xmlDoc.SelectNodes(xPathImpuestoTrasladadoIva16))
                        {
                            if (nodoTraslados.Attributes != null)
                            {
                                // The rate and amount of the last IVA transfer with a positive
                                // rate are the ones kept.
                                if (nodoTraslados.Attributes[@"impuesto"].Value.Equals(TipoImpuestoTraslado.IVA.ToString()))
                                {
                                    if (Convert.ToDecimal(nodoTraslados.Attributes[@"tasa"].Value) > 0)
                                    {
                                        sPorcentajeIvaTrasladado = nodoTraslados.Attributes[@"tasa"].Value;
                                        sMontoIvaTrasladado = nodoTraslados.Attributes[@"importe"].Value;
                                    }
                                }
                            }
                        }
                    }

                    if (xmlDoc.SelectSingleNode(xPathImpuestoRetencionLocal) != null)
                    {
                        // The ImpuestosLocales complement must carry both TotaldeRetenciones and
                        // TotaldeTraslados when it is present.
                        sImpuestoRetenLocal = xmlDoc.SelectSingleNode(xPathImpuestoRetencionLocal).Attributes[@"TotaldeRetenciones"].Value.ToString();
                    }
                    if (xmlDoc.SelectSingleNode(xPathImpuestoRetencionLocal) != null)
                    {
                        sImpuestoTrasladoLocal = xmlDoc.SelectSingleNode(xPathImpuestoRetencionLocal).Attributes[@"TotaldeTraslados"].Value.ToString();
                    }

                    // The two flags record whether any addenda concept is of type T or E. They
                    // choose the IVA 0% or IVA Exento line when there is no IVA amount.
                    string tipoTrasladoIva = "";
                    bool tieneTasaIVA = false;
                    bool tieneTasaIVAExento = false;
                    foreach (XmlNode nodoConcepto in nlConceptos)
                    {
                        tipoTrasladoIva = nodoConcepto.Attributes["tipoIvaTrasladado"] != null ? nodoConcepto.Attributes["tipoIvaTrasladado"].Value : "";

                        // A "_NOIMPRIMIR" suffix, as in "T_NOIMPRIMIR", keeps the type letter and
                        // sets a flag that hides the per-line IVA type for the rest of the report.
                        if (!tipoTrasladoIva.IndexOf("NOIMPRIMIR").Equals(-1))
                        {
                            tipoTrasladoIva = tipoTrasladoIva.Split('_')[0];
                            noImprimirTipoIva = true;
                        }

                        if (tipoTrasladoIva.Equals("T"))
                        {
                            tieneTasaIVA = true;
                            if ((Boolean)oDatosExternos["EsInterfaz"])
                            {
                                if (nodoConcepto.Attributes["importe"] != null)
                                {
                                    // In interface mode, this keeps the importe of the last
                                    // zero-rate concept. It is not a sum.
                                    subTotalIVAtasacero = decimal.Parse(nodoConcepto.Attributes["importe"].Value);
                                }
                            }
                        }
                    }

                    // A second pass looks for type "E", with the same suffix handling and the same
                    // interface-mode assignment.
                    foreach (XmlNode nodoConcepto in nlConceptos)
                    {
                        tipoTrasladoIva = nodoConcepto.Attributes["tipoIvaTrasladado"] != null ? nodoConcepto.Attributes["tipoIvaTrasladado"].Value : "";

                        if (!tipoTrasladoIva.IndexOf("NOIMPRIMIR").Equals(-1))
                        {
                            tipoTrasladoIva = tipoTrasladoIva.Split('_')[0];
                            noImprimirTipoIva = true;
                        }

                        if (tipoTrasladoIva.Equals("E"))
                        {
                            tieneTasaIVAExento = true;
                            if ((Boolean)oDatosExternos["EsInterfaz"])
                            {
                                if (nodoConcepto.Attributes["importe"] != null)
                                {
                                    subTotalIVAexento = decimal.Parse(nodoConcepto.Attributes["importe"].Value);
                                }
                            }
                        }

                    }

                    decimal montoIepsTraslado = 0;
                    if (xmlDoc.SelectSingleNode(xPathImpuestoTrasladadoIeps) != null)
                    {
                        if (xmlDoc.SelectSingleNode(xPathImpuestoTrasladadoIeps).Attributes[@"importe"] != null)
                        {
                            XmlNodeList nTrasladosImpuestos = xmlDoc.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']").ChildNodes;
                            foreach (XmlNode cnTrasladosImpuestos in nTrasladosImpuestos)
                            {
                                if (cnTrasladosImpuestos.Attributes["impuesto"] != null)
                                {
                                    if (cnTrasladosImpuestos.Attributes["impuesto"].Value.Equals(TipoImpuestoTraslado.IEPS.ToString()))
                                    {
                                        // All IEPS transfers are summed. The xPath check above
                                        // only confirms that at least one exists.
                                        montoIepsTraslado += decimal.Parse(cnTrasladosImpuestos.Attributes["importe"].Value);
                                    }
                                }
                            }
                            string sMontoIepsTraslado = montoIepsTraslado.ToString();
                            if (!String.IsNullOrEmpty(sMontoIepsTraslado))
                            {
                                //Si es timbrado no es necesario imprimir el subtotal de IEPS (si el addendaCliente lo requiere setear DatosExterno)
                                if (!(Boolean)oDatosExternos["EsInterfaz"])
                                {
                                    //Si ImpuestoIEPS no viene en datosExternos entonces pinto el IEPS entregado por el PAC de forma default
                                    if (oDatosExternos["ImpuestosIEPS"] == null)
                                    {
                                        // A zero IEPS total adds no line in the default case.
                                        if (Convert.ToDecimal(sMontoIepsTraslado) > 0)
                                        {
                                            // Only the presence of "usarEtiquetas" matters, and
                                            // its value is never read. With it, a non-empty
                                            // EtiquetaIEPS replaces the default "IEPS" label.
                                            if (oDatosExternos["usarEtiquetas"] != null)
                                            {
                                                if (oDatosExternos["EtiquetaIEPS"] != null)
                                                {
                                                    if (!String.IsNullOrEmpty(oDatosExternos["EtiquetaIEPS"].ToString()))
                                                    {
                                                        etiquetasImpuestos.Append(oDatosExternos["EtiquetaIEPS"] + " \n");
                                                    }
                                                    else
                                                    {
                                                        etiquetasImpuestos.Append("IEPS\n");
                                                    }
                                                }
                                                else
                                                {
                                                    etiquetasImpuestos.Append("IEPS\n");
                                                }
                                            }
                                            else
                                            {
                                                etiquetasImpuestos.Append("IEPS\n");
                                            }
                                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sMontoIepsTraslado).ToString("#,##0.00") + "\n");
                                        }
                                    }
                                    else
                                    {
                                        //Si ImpuestoIEPS viene en datosExternos entonces pinto el IEPS que el addendaCliente quiere pintar
                                        List<string[]> lImpuestosIeps = (List<string[]>)oDatosExternos["ImpuestosIEPS"];

                                        #region Agrupar ImpuestoIEPS por etiqueta

                                        List<string[]> lImpuestosIepsMapeo = new List<string[]>();
                                        // Groups the IEPS entries by their label at index 2 and
                                        // sums their amounts at index 1, keeping 2 decimals. Each
                                        // array is expected to hold the tax, the amount, the key
                                        // and the display text. The first entry is cloned so the
                                        // caller's list is not changed.
                                        foreach (string[] arrImpuestoIeps in lImpuestosIeps)
                                        {
                                            string[] strImpuestoIEPS = arrImpuestoIeps;
                                            if (strImpuestoIEPS[0].ToString() == TipoImpuestoTraslado.IEPS.ToString())
                                            {
                                                bool existeImpuestoMapeo = false;
                                                int iIndiceImpuestoMapeo = 0;
                                                foreach (string[] arrImpuestoIepsMapping in lImpuestosIepsMapeo)
                                                {
                                                    if (arrImpuestoIepsMapping[2].ToString() == strImpuestoIEPS[2].ToString())
                                                    {
                                                        existeImpuestoMapeo = true;
                                                        break;
                                                    }
                                                    iIndiceImpuestoMapeo++;
                                                }
                                                // Example: two entries with key A and amounts 10.00
                                                // and 5.50 become one entry of 15.50, which is
                                                // printed once with the first entry's display text.
                                                if (!existeImpuestoMapeo)
                                                {
                                                    lImpuestosIepsMapeo.Add((string[])strImpuestoIEPS.Clone());
                                                }
                                                else
                                                {
                                                    //Si ya existe el ImpuestoMapeo (Etiqueta), se suman las cantidades
                                                    lImpuestosIepsMapeo[iIndiceImpuestoMapeo][1] = (decimal.Parse(lImpuestosIepsMapeo[iIndiceImpuestoMapeo][1]) + decimal.Parse(strImpuestoIEPS[1])).ToString("0.00");
                                                }
                                            }
                                        }
                                        #endregion
                                        //Pintar los ImpuestosMapeados (Agrupados) cuando son de tipo IEPS
                                        foreach (string[] arrImpuestoIepsMapping in lImpuestosIepsMapeo)
                                        {
                                            string[] strImpuestoIEPS = arrImpuestoIepsMapping;
                                            if (strImpuestoIEPS[0].ToString() == TipoImpuestoTraslado.IEPS.ToString())
                                            {
                                                etiquetasImpuestos.Append(strImpuestoIEPS[3].ToString() + "\n");
                                                etiquetasImpuestosPrecio.Append(Convert.ToDecimal(strImpuestoIEPS[1]).ToString("#,##0.00") + "\n");
                                            }
                                        }
                                    }
                                    // Outside interface mode, the document IEPS total becomes the
                                    // starting value of subTotalIEPS and of the amount to remove
                                    // later.
                                    subTotalIEPS = Convert.ToDecimal(sMontoIepsTraslado);
                                    subTotalIEPSRestar = subTotalIEPS;
                                }
                                else
                                {
                                    //Si es timbrado no es necesario imprimir el subtotal de IEPS
                                    subTotalIEPS = Convert.ToDecimal(sMontoIepsTraslado);
                                    subTotalIEPSRestar = subTotalIEPS;
                                    // In interface mode, the IEPS amount is subtracted from the
                                    // taxed subtotal set earlier.
                                    subTotalIVAgravado = subTotalIVAgravado - subTotalIEPS;
                                }
                            }
                        }
                    }

                    if (!String.IsNullOrEmpty(sMontoIvaTrasladado))
                    {
                        // An IVA amount of zero is treated as no IVA, so the labels fall back to
                        // "IVA 0%" or "IVA Exento" when such concepts exist.
                        if (Convert.ToDecimal(sMontoIvaTrasladado) == 0)
                        {
                            sMontoIvaTrasladado = "";
                        }
                    }
                    if (!String.IsNullOrEmpty(sMontoIvaTrasladado))
                    {
                        // As with IEPS, EtiquetaIVA replaces the label only when usarEtiquetas is
                        // present and the label is non-empty.
                        if (oDatosExternos["usarEtiquetas"] != null)
                        {
                            if (oDatosExternos["EtiquetaIVA"] != null)
                            {
                                if (!String.IsNullOrEmpty(oDatosExternos["EtiquetaIVA"].ToString()))
                                {
                                    etiquetasImpuestos.Append(oDatosExternos["EtiquetaIVA"].ToString() + " \n");
                                }
                                else
                                {
                                    // The rate prints without decimals. For example, a tasa of
                                    // 16.00 gives "IVA 16%".
                                    etiquetasImpuestos.Append("IVA " + Convert.ToDecimal(sPorcentajeIvaTrasladado).ToString("#,##0") + "%\n");
                                }
                            }
                            else
                            {
                                etiquetasImpuestos.Append("IVA " + Convert.ToDecimal(sPorcentajeIvaTrasladado).ToString("#,##0") + "%\n");
                            }
                        }
                        else
                        {
                            etiquetasImpuestos.Append("IVA " + Convert.ToDecimal(sPorcentajeIvaTrasladado).ToString("#,##0") + "%\n");
                        }

                        // The normal boxes always get the computed IVA label, never EtiquetaIVA.
                        if (txtEtiquetasNormales != null && txtTotalesNormales != null)
                        {
                            txtEtiquetasNormales.Text += "IVA " + Convert.ToDecimal(sPorcentajeIvaTrasladado).ToString("#,##0") + "%\n";
                            txtTotalesNormales.Text += Convert.ToDecimal(sMontoIvaTrasladado).ToString("#,##0.00") + "\n";
                        }

                        etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sMontoIvaTrasladado).ToString("#,##0.00") + "\n");
                    }
                    else if (tieneTasaIVA)
                    {
                        // With no IVA amount but a zero-rate concept, an IVA 0% line with 0.00 is
                        // shown. The zero-rate line takes precedence over the exempt one.
                        etiquetasImpuestos.Append("IVA 0%\n");
                        etiquetasImpuestosPrecio.Append(Convert.ToDecimal(0).ToString("#,##0.00") + "\n");
                    }
                    else if (tieneTasaIVAExento)
                    {
                        etiquetasImpuestos.Append("IVA Exento\n");
                        etiquetasImpuestosPrecio.Append(Convert.ToDecimal(0).ToString("#,##0.00") + "\n");
                    }

                    // Local retentions are printed only when TotaldeRetenciones is above zero.
                    if (!String.IsNullOrEmpty(sImpuestoRetenLocal))
                    {
                        if (decimal.Parse(sImpuestoRetenLocal) > 0)
                        {
                            // dRDA stays 0 unless RetencionDevolucionArticulo is present and
                            // non-empty and the document is amortising.
                            decimal dRDA = new decimal(0);
                            if (oDatosExternos["RetencionDevolucionArticulo"] != null)
                            {
                                bool bEsAmortizacion = oDatosExternos["EsAmortizacion"] != null ? (bool)oDatosExternos["EsAmortizacion"] : false;
                                if (bEsAmortizacion)
                                {
                                    if (!String.IsNullOrEmpty(oDatosExternos["RetencionDevolucionArticulo"].ToString()))
                                    {
                                        dRDA = Convert.ToDecimal(oDatosExternos["RetencionDevolucionArticulo"].ToString());
                                    }
                                }

                            }

                            string sTextoTotalBruto = oDatosExternos["textoTotalBruto"] != null ? oDatosExternos["textoTotalBruto"].ToString() : "";
                            // Without textoTotalBruto, no gross-total line is added to either
                            // column.
                            etiquetasImpuestos.Append((String.IsNullOrEmpty(sTextoTotalBruto) ? "" : sTextoTotalBruto + "\n"));

                            if (!String.IsNullOrEmpty(sTextoTotalBruto))
                            {
                                // The gross-total line is the IVA plus (subtotal minus discount)
                                // plus the signed return amount. For example, 160 + (1000 - 0) + 0
                                // = 1160.00.
                                etiquetasImpuestosPrecio.Append(((Convert.ToDecimal(String.IsNullOrEmpty(sMontoIvaTrasladado) ? "0" : sMontoIvaTrasladado)) + (Convert.ToDecimal(sSubtotal) - Convert.ToDecimal(String.IsNullOrEmpty(sDescuentoGlobal) ? "0" : sDescuentoGlobal)) + dRDA).ToString("#,##0.00") + "\n");
                            }

                            // Each RetencionesLocales child prints its ImpLocRetenido name and its
                            // formatted Importe. Both attributes must exist.
                            XmlNodeList nlRetencionesLocales = xmlDoc.SelectSingleNode(xPathImpuestoRetencionLocal).SelectNodes("*[local-name()='RetencionesLocales']");
                            string textoTituloRetensiones = (oDatosExternos["textoTituloRetensiones"] != null) ? (oDatosExternos["textoTituloRetensiones"].ToString()) : "";

                            // The retention heading pairs with an empty value line, which keeps
                            // the two columns aligned.
                            etiquetasImpuestos.Append((String.IsNullOrEmpty(textoTituloRetensiones) ? "\n" : textoTituloRetensiones + "\n"));
                            etiquetasImpuestosPrecio.Append("\n");

                            foreach (XmlNode xNode in nlRetencionesLocales)
                            {
                                etiquetasImpuestos.Append(String.Format("{0}\n", xNode.Attributes["ImpLocRetenido"].Value.ToString()));
                                etiquetasImpuestosPrecio.Append(String.Format("{0}\n", Convert.ToDecimal(xNode.Attributes["Importe"].Value.ToString()).ToString("#,##0.00")));
                            }
                        }
                    }

                    // Local transfers are printed only when TotaldeTraslados is above zero. Their
                    // label follows the same usarEtiquetas rule with etiquetaTrasladoLocal.
                    if (!String.IsNullOrEmpty(sImpuestoTrasladoLocal))
                    {
                        if (decimal.Parse(sImpuestoTrasladoLocal) > 0)
                        {

                            if (oDatosExternos["usarEtiquetas"] != null)
                            {
                                if (oDatosExternos["etiquetaTrasladoLocal"] != null)
                                {
                                    if (!String.IsNullOrEmpty(oDatosExternos["etiquetaTrasladoLocal"].ToString()))
                                    {
                                        etiquetasImpuestos.Append(oDatosExternos["etiquetaTrasladoLocal"].ToString() + " \n");
                                    }
                                    else
                                    {
                                        etiquetasImpuestos.Append("Imp Tras Local \n");
                                    }
                                }
                                else
                                {
                                    etiquetasImpuestos.Append("Imp Tras Local \n");
                                }
                            }
                            else
                            {
                                etiquetasImpuestos.Append("Imp Tras Local \n");
                            }
                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sImpuestoTrasladoLocal).ToString("#,##0.00") + "\n");

                        }
                    }
                    #endregion

                    #region Impuestos retenidos
                    if (xmlDoc.SelectSingleNode(xPathImpuestoRetenidoIsr) != null)
                    {
                        if (xmlDoc.SelectSingleNode(xPathImpuestoRetenidoIsr).Attributes[@"importe"] != null)
                        {
                            // The ISR retention is listed whenever an importe attribute is
                            // present, even when its value is zero.
                            string sMontoIsrRetenido = xmlDoc.SelectSingleNode(xPathImpuestoRetenidoIsr).Attributes[@"importe"].Value;
                            if (!String.IsNullOrEmpty(sMontoIsrRetenido))
                            {
                                if (oDatosExternos["usarEtiquetas"] != null)
                                {
                                    if (oDatosExternos["EtiquetaISR"] != null)
                                    {
                                        if (!String.IsNullOrEmpty(oDatosExternos["EtiquetaISR"].ToString()))
                                        {
                                            etiquetasImpuestos.Append(oDatosExternos["EtiquetaISR"].ToString() + " \n");
                                        }
                                        else
                                        {
                                            etiquetasImpuestos.Append("ISR Retenido\n");
                                        }
                                    }
                                    else
                                    {
                                        etiquetasImpuestos.Append("ISR Retenido\n");
                                    }
                                }
                                else
                                {
                                    etiquetasImpuestos.Append("ISR Retenido\n");
                                }
                                etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sMontoIsrRetenido).ToString("#,##0.00") + "\n");
                            }
                        }
                    }

                    if (xmlDoc.SelectSingleNode(xPathImpuestoRetenidoIva) != null)
                    {
                        if (xmlDoc.SelectSingleNode(xPathImpuestoRetenidoIva).Attributes[@"importe"] != null)
                        {
                            // The IVA retention follows the same rule, with EtiquetaIVARetenido as
                            // its label override.
                            string sImporteIvaRetenido = xmlDoc.SelectSingleNode(xPathImpuestoRetenidoIva).Attributes[@"importe"].Value;
                            if (!String.IsNullOrEmpty(sImporteIvaRetenido))
                            {
                                if (oDatosExternos["usarEtiquetas"] != null)
                                {
                                    if (oDatosExternos["EtiquetaIVARetenido"] != null)
                                    {
                                        if (!String.IsNullOrEmpty(oDatosExternos["EtiquetaIVARetenido"].ToString()))
                                        {
                                            etiquetasImpuestos.Append(oDatosExternos["EtiquetaIVARetenido"] + " \n");
                                        }
                                        else
                                        {
                                            etiquetasImpuestos.Append("IVA Retenido\n");
                                        }
                                    }
                                    else
                                    {
                                        etiquetasImpuestos.Append("IVA Retenido\n");
                                    }
                                }
                                else
                                {
                                    etiquetasImpuestos.Append("IVA Retenido\n");
                                }
                                etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sImporteIvaRetenido).ToString("#,##0.00") + "\n");
                            }
                        }
                    }
                    #endregion
                    string total = xmlDoc.DocumentElement.Attributes["total"] != null ? xmlDoc.DocumentElement.Attributes["total"].Value : "";

                    if (!String.IsNullOrEmpty(total))
                    {
                        bool bEsAmortizacion = oDatosExternos["EsAmortizacion"] != null ? (bool)oDatosExternos["EsAmortizacion"] : false;
                        
                        if (bEsAmortizacion)
                        {
                            string sTextoTotalNeto = oDatosExternos["textoTotalNeto"] != null ? oDatosExternos["textoTotalNeto"].ToString() : "";
                            etiquetasImpuestos.Append((String.IsNullOrEmpty(sTextoTotalNeto) ? "Total Neto" : sTextoTotalNeto) + "\n");

                            // A present totalSinCargos must be a boxed decimal, because the cast
                            // unboxes.
                            decimal dTotalSinCargos = oDatosExternos["totalSinCargos"] != null ? (decimal)oDatosExternos["totalSinCargos"] : 0;
                            // When amortizing, a nonzero "totalSinCargos" replaces the XML total
                            // on the net-total line.
                            if (dTotalSinCargos != 0)
                            {
                                etiquetasImpuestosPrecio.Append(dTotalSinCargos.ToString("#,##0.00") + "\n");
                            }
                            else
                            {
                                etiquetasImpuestosPrecio.Append(Convert.ToDecimal(total).ToString("#,##0.00") + "\n");
                            }
                        }
                        else
                        {
                            // Non-amortising documents end with Total, and the normal boxes get
                            // the same total line.
                            etiquetasImpuestos.Append("Total\n");
                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(total).ToString("#,##0.00") + "\n");
                            if (txtEtiquetasNormales != null && txtTotalesNormales != null)
                            {
                                txtEtiquetasNormales.Text += "Total\n";
                                txtTotalesNormales.Text += Convert.ToDecimal(total).ToString("#,##0.00") + "\n";
                            }
                        }
                    }

                    if (oDatosExternos["EtiquetasExtras"] != null)
                    {
                        // EtiquetasExtras must be a string array. Each entry needs a "|"
                        // separator, or the index 1 read fails.
                        string[] arrEtiquetasExtras = (string[])oDatosExternos["EtiquetasExtras"];
                        foreach (string sEtiqueta in arrEtiquetasExtras)
                        {
                            etiquetasImpuestos.Append(sEtiqueta.Split('|')[0] + "\n");
                            // Each extra entry has the form "label|amount", for example
                            // "Flete|150" shows "Flete" and 150.00.
                            etiquetasImpuestosPrecio.Append(Convert.ToDecimal(sEtiqueta.Split('|')[1]).ToString("#,##0.00") + "\n");
                        }
                    }

                    //Etiqeta de Subtotal, IVA, Total..
                    TextBox txtEtiquetaTotal = (TextBox)ExisteControlAR(rptCFD, "txt_etiqueta_total");
                    if (txtEtiquetaTotal != null)
                    {
                        txtEtiquetaTotal.Text = etiquetasImpuestos.ToString();
                    }

                    TextBox txtValorTotal = (TextBox)ExisteControlAR(rptCFD, "txt_valor_total");
                    if (txtValorTotal != null)
                    {
                        txtValorTotal.Text = etiquetasImpuestosPrecio.ToString();
                    }

                    //Sobreecribir la etiqueta subtotal en funcion de EtiquetaSubtotal de addendaCliente
                    if (oDatosExternos["EtiquetaSubtotal"] != null)
                    {
                        // These settings replace the whole label or value column, not just the
                        // subtotal line.
                        if (txtEtiquetaTotal != null)
                            txtEtiquetaTotal.Text = oDatosExternos["EtiquetaSubtotal"].ToString();
                    }

                    //Sobreescribir valor de subtotal en funcion de ValoresTotales de addendaCliente
                    if (oDatosExternos["EtiquetaValoresTotales"] != null)
                    {
                        if (txtValorTotal != null)
                            txtValorTotal.Text = oDatosExternos["EtiquetaValoresTotales"].ToString();
                    }
                    #endregion

                    #region Asignación variables, folio fiscal, certificado, etc.

                    // The approval number and year go into two labels when both exist, or together
                    // into one label when only the number label exists.
                    Label lblNumAprobacion = (Label)ExisteControlAR(rptCFD, "txt_no_aprobacion");
                    Label lblAnioAprobacion = (Label)ExisteControlAR(rptCFD, "txt_ano_aprobacion");
                    if (lblNumAprobacion != null && lblAnioAprobacion != null)
                    {
                        lblNumAprobacion.Text = xmlDoc.DocumentElement.Attributes["noAprobacion"] != null ? xmlDoc.DocumentElement.Attributes["noAprobacion"].Value : "";
                        lblAnioAprobacion.Text = xmlDoc.DocumentElement.Attributes["anoAprobacion"] != null ? xmlDoc.DocumentElement.Attributes["anoAprobacion"].Value : "";
                        // An anoAprobacion of 0 is shown as empty. The year must be numeric when
                        // present, and the label becomes empty when the attribute is missing.
                        if (!String.IsNullOrEmpty(lblAnioAprobacion.Text) && Int32.Parse(lblAnioAprobacion.Text).Equals(0))
                        {
                            lblAnioAprobacion.Text = "";
                        }
                    }
                    else if (lblNumAprobacion != null && lblAnioAprobacion == null)
                    {
                        // Example: noAprobacion 123 with anoAprobacion 0 gives "123" followed by
                        // three spaces.
                        lblNumAprobacion.Text = (xmlDoc.DocumentElement.Attributes["noAprobacion"] != null ? xmlDoc.DocumentElement.Attributes["noAprobacion"].Value : "") + "   " + (xmlDoc.DocumentElement.Attributes["anoAprobacion"] != null ? Int32.Parse(xmlDoc.DocumentElement.Attributes["anoAprobacion"].Value) == 0 ? "" : xmlDoc.DocumentElement.Attributes["anoAprobacion"].Value : "");
                    }

                    Label lblNumCertifiado = (Label)ExisteControlAR(rptCFD, "txt_no_certificado");
                    if (lblNumCertifiado != null) lblNumCertifiado.Text = xmlDoc.DocumentElement.Attributes["noCertificado"] != null ? xmlDoc.DocumentElement.Attributes["noCertificado"].Value : "";
                    Label lblFormaDePago = (Label)ExisteControlAR(rptCFD, "txt_forma_de_pago");
                    if (lblFormaDePago != null) lblFormaDePago.Text = xmlDoc.DocumentElement.Attributes["formaDePago"] != null ? xmlDoc.DocumentElement.Attributes["formaDePago"].Value : "";
                    TextBox txt_sello = (TextBox)ExisteControlAR(rptCFD, "txt_sello");
                    // The seal box receives the root's sello attribute, or an empty string when it
                    // is missing.
                    if (txt_sello != null) txt_sello.Text = xmlDoc.DocumentElement.Attributes["sello"] != null ? xmlDoc.DocumentElement.Attributes["sello"].Value : "";
                    TextBox txt_cadena_original = (TextBox)ExisteControlAR(rptCFD, "txt_cadena_original");
                    // The original string comes from the cadenaOriginal report parameter set in
                    // Generar.
                    if (txt_cadena_original != null) txt_cadena_original.Text = rptCFD.Parameters["cadenaOriginal"].Value;

                    #region Pintar complemento Donatarias
                    RichTextBox rtb_complemento = (RichTextBox)ExisteControlAR(rptCFD, "rtb_complemento_donataria");
                    if (rtb_complemento != null)
                    {
                        //Obtener complemento Donatarias
                        XmlNode nodoDonatarias = xmlDoc.DocumentElement.SelectSingleNode("*[local-name()='Complemento']/*[local-name()='Donatarias']");
                        // When the XML has no Donatarias complement, a "Complemento" string in
                        // DatosExternos is parsed as a fallback.
                        if (nodoDonatarias == null)
                        {
                            if (oDatosExternos["Complemento"] != null)
                            {
                                if ((oDatosExternos["Complemento"].ToString() != null))
                                {
                                    XmlDocument xmlComplemento = new XmlDocument();
                                    xmlComplemento.XmlResolver = null;
                                    // The "donat:" prefix is removed so the fallback complement
                                    // can be loaded without declaring its namespace.
                                    xmlComplemento.LoadXml(oDatosExternos["Complemento"].ToString().Replace("donat:", ""));
                                    // The fallback must have Donatarias as its root element to be
                                    // found.
                                    nodoDonatarias = xmlComplemento.SelectSingleNode(@"/*[local-name()='Donatarias']");
                                }
                            }
                        }

                        if (nodoDonatarias != null)
                        {
                            //Dar formato a la fecha
                            string fechaAutorizacion = "";
                            // fechaAutorizacion, noAutorizacion and leyenda are read without null
                            // checks, so all three are required. The date must contain two
                            // hyphens.
                            fechaAutorizacion = nodoDonatarias.Attributes["fechaAutorizacion"].Value.ToString();
                            // Converts a yyyy-mm-dd date to dd/mm/yyyy. For example, 2015-03-07
                            // becomes 07/03/2015.
                            fechaAutorizacion = string.Format("{0}/{1}/{2}", fechaAutorizacion.Split('-')[2], fechaAutorizacion.Split('-')[1], fechaAutorizacion.Split('-')[0]);

                            // The nobr wrapper and the &nbsp; replacements keep the number and the
                            // legend from wrapping. Only the br splits the block.
                            rtb_complemento.Html = string.Format(
                            "<nobr><font style=\"font-family:'Cambria'; font-size:8.0px; align:'left';valign='left';\"><b>Número y Fecha de autorización del SAT para recibir donativos deducibles:</b> {0}&nbsp;&nbsp;{1}.<br>{2}</font>",
                                nodoDonatarias.Attributes["noAutorizacion"].Value.ToString().TrimStart(new char[] { }).Replace(" ", "&nbsp;"),
                                fechaAutorizacion,
                                nodoDonatarias.Attributes["leyenda"].Value.ToString().TrimStart(new char[] { }).Replace(" ", "&nbsp;")).TrimStart(new char[] { });
                        }
                    }
                    #endregion

                    Label txtLblLeyendaCFDI = (Label)ExisteControlAR(rptCFD, "lbl_leyenda_impresion_cfd");
                    // Issue years up to 2010 get one legend, and later years get the other.
                    if (txtLblLeyendaCFDI != null) if (dtFecha.Year <= 2010) txtLblLeyendaCFDI.Text = @"Este documento es una impresión de un Comprobante Fiscal Digital"; else if (dtFecha.Year >= 2011) txtLblLeyendaCFDI.Text = @"Este documento es una representación impresa de un CFD";
                    Label txtLblLeyendaVigencia = (Label)ExisteControlAR(rptCFD, "lbl_leyenda_vigencia_cbb");
                    // The CBB validity legend comes only from the addenda's leyendaCBB attribute.
                    if (txtLblLeyendaVigencia != null) txtLblLeyendaVigencia.Text = nAddenda != null ? nAddenda.Attributes["leyendaCBB"] != null ? nAddenda.Attributes["leyendaCBB"].Value : string.Empty : string.Empty;
                    Label txtLblEfectosFiscales = (Label)ExisteControlAR(rptCFD, "lbl_efectos_fiscales_cbb");
                    if (txtLblEfectosFiscales != null)
                    {
                        // rfc here is the issuer RFC read earlier in this block.
                        string firmaSinIva = "^[a-zA-Z]{1,4}$";
                        // rfc.Substring(0, 4) requires an RFC of at least 4 characters. A match
                        // means the first 4 characters are all letters, and only then is the
                        // "payment" legend set.
                        if (System.Text.RegularExpressions.Regex.IsMatch(rfc.Substring(0, 4), firmaSinIva))
                        {
                            txtLblEfectosFiscales.Text = "Efectos fiscales al pago";
                        }
                    }

                    if (xmlDoc.DocumentElement.Attributes["version"] != null)
                    {
                        // The stamp fields are filled only for versions 3.0 and 3.2, and those
                        // versions require the TimbreFiscalDigital node.
                        if (xmlDoc.DocumentElement.Attributes["version"].Value.ToString() == "3.2" || xmlDoc.DocumentElement.Attributes["version"].Value.ToString() == "3.0")
                        {
                            XmlNode nodoCFDITimbrado = xmlDoc.DocumentElement.SelectSingleNode("*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']");
                            Label txt_numero_certificado = (Label)ExisteControlAR(rptCFD, "txt_certificado_emisor");
                            // noCertificado must exist for these versions, because its Value is
                            // read before the null test.
                            if (txt_numero_certificado != null) txt_numero_certificado.Text = (xmlDoc.DocumentElement.Attributes["noCertificado"].Value == null) ? "" : xmlDoc.DocumentElement.Attributes["noCertificado"].Value.ToString();

                            Label txt_tipo_comprobante = (Label)ExisteControlAR(rptCFD, "txt_tipo_comprobante");
                            // The first letter of tipoDeComprobante is upper-cased, so "ingreso"
                            // shows "Ingreso". The attribute must be non-empty.
                            if (txt_tipo_comprobante != null) txt_tipo_comprobante.Text = (xmlDoc.DocumentElement.Attributes["tipoDeComprobante"].Value == null) ? "" : xmlDoc.DocumentElement.Attributes["tipoDeComprobante"].Value.ToString().Substring(0, 1).ToUpper() + xmlDoc.DocumentElement.Attributes["tipoDeComprobante"].Value.ToString().Substring(1);
                            Label txt_folio_fiscal = (Label)ExisteControlAR(rptCFD, "txt_folio_fiscal");
                            if (txt_folio_fiscal != null) txt_folio_fiscal.Text = (nodoCFDITimbrado.Attributes["UUID"].Value == null) ? "" : nodoCFDITimbrado.Attributes["UUID"].Value.ToString();

                            Label txt_number_certificado_sat = (Label)ExisteControlAR(rptCFD, "txt_certificado_sat");
                            // noCertificadoSAT must exist on the stamp node.
                            if (txt_number_certificado_sat != null) txt_number_certificado_sat.Text = (nodoCFDITimbrado.Attributes["noCertificadoSAT"].Value == null) ? "" : nodoCFDITimbrado.Attributes["noCertificadoSAT"].Value.ToString();

                            Label txt_fecha_hora_expedicion = (Label)ExisteControlAR(rptCFD, "txt_fecha_hora_expedicion");
                            if (txt_fecha_hora_expedicion != null) if (nodoCFDITimbrado.Attributes["FechaTimbrado"].Value != null)
                                {
                                    // The stamp date is reformatted as dd/MM/yyyy, and the time
                                    // part after "T" is kept as it is.
                                    int diaFecha = Int32.Parse(nodoCFDITimbrado.Attributes["FechaTimbrado"].Value.ToString().Split('T')[0].Split('-')[2]);
                                    int mesFecha = Int32.Parse(nodoCFDITimbrado.Attributes["FechaTimbrado"].Value.ToString().Split('T')[0].Split('-')[1]);
                                    int anioFecha = Int32.Parse(nodoCFDITimbrado.Attributes["FechaTimbrado"].Value.ToString().Split('T')[0].Split('-')[0]);

                                    // Building a DateTime first checks that the day, month and
                                    // year form a real date. An invalid one throws.
                                    DateTime dtFechaConvert = new DateTime(anioFecha, mesFecha, diaFecha);
                                    txt_fecha_hora_expedicion.Text =
                                        dtFechaConvert.ToString(@"dd/MM/yyyy") + @" " +
                                        nodoCFDITimbrado.Attributes["FechaTimbrado"].Value.ToString().Split('T')[1];
                                }
                                else
                                {
                                    txt_fecha_hora_expedicion.Text = "";
                                }

                            #region Instanciación de parametros del timbre fiscal digital            

                            // The stamp block is built only for templates with rtb_rimbre. Its
                            // rendered height later drives the frame sizes in the group footer
                            // handler.
                            RichTextBox lblNumero = (RichTextBox)ExisteControlAR(rptCFD, "rtb_rimbre");
                            if (lblNumero != null)
                            {
                                // The table has three rows: the issuer's digital seal, the
                                // complement's original string from its report parameter, and the
                                // SAT seal. Spaces in each value become &nbsp;.
                                string sTextoCFDI = "<nobr><table border=\"0\" cellspacing=\"0\">" +
                                    string.Format("<tr><td style=\"padding-top:-13px; font-family:'Cambria'; font-size:7.0px; align:'left';valign='left';\"><b>Sello&nbsp;digital&nbsp;del&nbsp;emisor:</b><br>{0}</td></tr>", nodoCFDITimbrado.Attributes["selloCFD"].Value.ToString().TrimStart(new char[] { }).Replace(" ", "&nbsp;")) +
                                    string.Format("<tr><td style=\"padding-top:3px; font-family:'Cambria'; font-size:7.0px; align:'left';valign='left';\"><b>Cadena&nbsp;original&nbsp;del&nbsp;complemento&nbsp;de&nbsp;certificación&nbsp;digital&nbsp;del&nbsp;SAT:</b><br>{0}</td></tr>", rptCFD.Parameters["cadenaOriginalComplemento"].Value.ToString().TrimStart(new char[] { }).Replace(" ", "&nbsp;")) +
                                    string.Format("<tr><td style=\"padding-top:3px; padding-bottom:-2px; font-family:'Cambria'; font-size:7.0px; align:'left';valign='left';\"><b>Sello&nbsp;Digital&nbsp;del&nbsp;SAT:</b><br>{0}</td></tr>", nodoCFDITimbrado.Attributes["selloSAT"].Value.ToString().TrimStart(new char[] { }).Replace(" ", "&nbsp;")) +
                                    "</table>";

                                lblNumero.Html = sTextoCFDI.TrimStart(new char[] { });
                            }
                            #endregion

                        }
                    }

                    TextBox txtCodigoBarrasUnoPib = (TextBox)ExisteControlAR(rptCFD, "txt_codigo_barras_rastreo");
                    TextBox txtCodigoBarrasDosPib = (TextBox)ExisteControlAR(rptCFD, "txt_codigo_barras_rastreo_numero");
                    if (txtCodigoBarrasUnoPib != null)
                    {
                        // A positive document id from _datos gives the barcode text. With no
                        // ComprobanteFiscal, IdComprobanteVenta is used instead.
                        if (_datos.ComprobanteFiscal != null)
                        {
                            if (_datos.ComprobanteFiscal.IdDocumento > 0)
                            {
                                // The tracking code wraps the document id with A and B. For
                                // example, id 345 gives "A345B".
                                txtCodigoBarrasUnoPib.Text = string.Format("A{0}B", _datos.ComprobanteFiscal.IdDocumento.ToString());
                            }
                        }
                        else if (oDatosExternos["IdComprobanteVenta"] != null)
                        {
                            txtCodigoBarrasUnoPib.Text = string.Format("A{0}B", oDatosExternos["IdComprobanteVenta"].ToString());
                        }
                    }
                    // The numeric barcode box is filled only from _datos, never from
                    // IdComprobanteVenta.
                    if (txtCodigoBarrasDosPib != null)
                    {
                        if (_datos.ComprobanteFiscal != null)
                        {
                            if (_datos.ComprobanteFiscal.IdDocumento > 0)
                            {
                                txtCodigoBarrasDosPib.Text = _datos.ComprobanteFiscal.IdDocumento.ToString();
                            }
                        }
                    }
                    #endregion

                    // Everything from the source documents through the global comment is written
                    // only when the addenda exists, including the fiscal regime label.
                    if (nAddenda != null)
                    {
                        #region Instanciacion de etiquetas de documentos fuente
                        StringBuilder documentosFuente = new StringBuilder("");

                        XmlNodeList nlDocumentosFuente = xmlDoc.SelectNodes(xPathAddendaFacturaDocumentosFuente);
                        if (nlDocumentosFuente != null)
                        {
                            foreach (XmlNode nodoDocumento in nlDocumentosFuente)
                            {
                                // Instanciacion de literales de nombreDocumento, serie y folio
                                string sNombreDocumento = nodoDocumento.Attributes["nombreDocumento"] != null ? nodoDocumento.Attributes["nombreDocumento"].Value : "";
                                // Each DocumentoFuente adds one line, such as "Remisión A 10",
                                // with a space after each present part.
                                if (!String.IsNullOrEmpty(sNombreDocumento)) documentosFuente.Append(sNombreDocumento + " ");

                                string sSerieDocumento = nodoDocumento.Attributes["serie"] != null ? nodoDocumento.Attributes["serie"].Value : "";
                                if (!String.IsNullOrEmpty(sSerieDocumento)) documentosFuente.Append(sSerieDocumento + " ");

                                string sFolioDocumento = nodoDocumento.Attributes["folio"] != null ? nodoDocumento.Attributes["folio"].Value : "";
                                if (!String.IsNullOrEmpty(sFolioDocumento)) documentosFuente.Append(sFolioDocumento + "\n"); else documentosFuente.Append("\n");
                            }
                        }
                        else
                        {
                            documentosFuente.Append("\n");
                        }
                        #endregion

                        #region Instanciacion de etiquetas de orden de compra
                        XmlNodeList nlOrdenCompra = xmlDoc.SelectNodes(xPathAddendaFacturaOC);
                        if (nlOrdenCompra == null)
                        {
                            documentosFuente.Append("\n");
                        }

                        // otrasCondiciones is appended without a line ending. When it is absent, a
                        // bare newline is added instead.
                        XmlNode nodoAddendaOtrasCondiciones = xmlDoc.SelectSingleNode(xPathAddendaFactura);
                        string sOtrasCondiciones = nodoAddendaOtrasCondiciones.Attributes["otrasCondiciones"] != null ? nodoAddendaOtrasCondiciones.Attributes["otrasCondiciones"].Value : "";
                        if (!String.IsNullOrEmpty(sOtrasCondiciones))
                        {
                            documentosFuente.Append(sOtrasCondiciones);
                        }
                        else
                        {
                            documentosFuente.Append("\n");
                        }
                        #endregion

                        #region Instanciacion de etiquetas de otros documentos
                        XmlNodeList nlOtrosDocumentos = xmlDoc.SelectNodes(xPathAddendaFacturaOtros);
                        if (nlOtrosDocumentos != null)
                        {
                            bool seImprimioEtiqueta = false;
                            // Example: Otro nodes with A and x, then B and y, add a newline and
                            // then "A: x B: y ". Only the first label starts a new line.
                            foreach (XmlNode nodoOtros in nlOtrosDocumentos)
                            {
                                string sOtrasEtiquetas = nodoOtros.Attributes["etiqueta"] != null ? Tools.ACI(nodoOtros.Attributes["etiqueta"].Value) : "";
                                string sOtrasDescripciones = nodoOtros.Attributes["descripcion"] != null ? Tools.ACI(nodoOtros.Attributes["descripcion"].Value) : "";

                                if (!String.IsNullOrEmpty(sOtrasEtiquetas))
                                {
                                    if (!seImprimioEtiqueta)
                                    {
                                        documentosFuente.Append("\n");
                                    }
                                    documentosFuente.Append(sOtrasEtiquetas + ": ");
                                    seImprimioEtiqueta = true;
                                }

                                if (!String.IsNullOrEmpty(sOtrasDescripciones))
                                {
                                    documentosFuente.Append(sOtrasDescripciones + " ");
                                }
                            }
                        }
                        else
                        {
                            documentosFuente.Append("\n");
                        }
                        #endregion

                        string sMetodoDePago = xmlDoc.DocumentElement.Attributes["metodoDePago"] != null ? xmlDoc.DocumentElement.Attributes["metodoDePago"].Value : "";
                        if (!String.IsNullOrEmpty(sMetodoDePago))
                        {
                            // The payment method and the account number each start on a new line.
                            documentosFuente.Append(String.Format("\nMétodo de Pago: {0}", sMetodoDePago));
                        }

                        string sNumeroCuentaPago = xmlDoc.DocumentElement.Attributes["NumCtaPago"] != null ? xmlDoc.DocumentElement.Attributes["NumCtaPago"].Value : "";
                        if (!String.IsNullOrEmpty(sNumeroCuentaPago))
                        {
                            documentosFuente.Append(String.Format("\nCuenta: {0}", sNumeroCuentaPago));
                        }

                        // Only the first RegimenFiscal under the fiscal Emisor is shown.
                        XmlNode nRegimenF = nEmisor.SelectSingleNode("*[local-name()='RegimenFiscal']");

                        if (nRegimenF != null)
                        {
                            string strRegimen = nRegimenF.Attributes["Regimen"] != null ? nRegimenF.Attributes["Regimen"].Value : "";

                            if (!String.IsNullOrEmpty(strRegimen))
                            {
                                Label lblRegimenFiscal = (Label)ExisteControlAR(rptCFD, "lbl_regimen_fiscal");
                                if (lblRegimenFiscal != null)
                                {
                                    lblRegimenFiscal.Text = strRegimen;
                                }
                            }
                        }
                       

                        TextBox txtOtrosDatos = (TextBox)ExisteControlAR(rptCFD, "txt_otros_addenda");
                        // The collected source documents, conditions, other data, payment method
                        // and account go into txt_otros_addenda.
                        if (txtOtrosDatos != null) txtOtrosDatos.Text = documentosFuente.ToString();

                        //Asignación de comentario global desde addenda
                        try
                        {
                            RichTextBox txt_comentario_global = (RichTextBox)ExisteControlAR(rptCFD, "txt_comentario_global");
                            if (nAddenda != null)
                            {
                                if (nAddenda.Attributes["comentarioGlobal"] != null)
                                {
                                    if (txt_comentario_global != null)
                                        txt_comentario_global.Html = nAddenda.Attributes["comentarioGlobal"].Value.ToString().Replace("border=1", "").Replace("border=\"1\"", "");
                                }
                                else if (txt_comentario_global != null)
                                {
                                    txt_comentario_global.Visible = false;
                                }
                            }
                            else if (txt_comentario_global != null)
                            {
                                txt_comentario_global.Visible = false;
                            }
                        }
                        catch
                        {
                            // When the control is not a RichTextBox, the cast throws, and the
                            // comment is written again as plain text into the same control read as
                            // a TextBox.
                            TextBox txt_comentario_global = (TextBox)ExisteControlAR(rptCFD, "txt_comentario_global");
                            if (nAddenda != null)
                            {
                                if (nAddenda.Attributes["comentarioGlobal"] != null)
                                {
                                    if (txt_comentario_global != null)
                                        txt_comentario_global.Text = Tools.ACI(nAddenda.Attributes["comentarioGlobal"].Value);
                                }
                                else if (txt_comentario_global != null)
                                {
                                    txt_comentario_global.Visible = false;
                                }
                            }
                            else
                            {
                                txt_comentario_global.Visible = false;
                            }
                        }
                    }

                    #region Instanciación de total en letra

                    TextBox txtTotalLetra = (TextBox)ExisteControlAR(rptCFD, "txt_total_letra");

                    if (txtTotalLetra != null)
                    {
                        // Moneda supplies the amount in words and the exchange rate.
                        XmlNode nMoneda = xmlDoc.SelectSingleNode(xPathAddendaFacturaMoneda);

                        string strTotalLetra = string.Empty;
                        string strTipoCambio = string.Empty;

                        if (nMoneda != null)
                        {
                            strTotalLetra = nMoneda.Attributes["totalLetra"] != null ? nMoneda.Attributes["totalLetra"].Value : string.Empty;
                            strTipoCambio = nMoneda.Attributes["tipoCambio"] != null ? nMoneda.Attributes["tipoCambio"].Value : string.Empty;

                            if (!String.IsNullOrEmpty(strTipoCambio))
                            {
                                // A zero or negative exchange rate is dropped from the text.
                                if (decimal.Parse(strTipoCambio) > 0)
                                {
                                    // The exchange rate shows 2 to 4 decimals. For example, 17.5
                                    // shows "17.50" and 17.12345 shows "17.1235".
                                    strTipoCambio = "\nTipo de Cambio: " + decimal.Parse(strTipoCambio).ToString("#,##0.00##");
                                }
                                else
                                {
                                    strTipoCambio = "";
                                }
                            }
                        }

                        XmlNode nAddendaCP = xmlDoc.SelectSingleNode(xPathAddendaFacturaCP);
                        string strTextoCP = string.Empty;

                        if (nAddendaCP != null)
                        {
                            string sEtiquetaOperador = nAddendaCP.Attributes["etiquetaOperador"] != null ? Tools.ACI(nAddendaCP.Attributes["etiquetaOperador"].Value) : string.Empty;
                            string sValorOperador = nAddendaCP.Attributes["valorOperador"] != null ? Tools.ACI(nAddendaCP.Attributes["valorOperador"].Value) : string.Empty;

                            string sEtiquetaTractor = nAddendaCP.Attributes["etiquetaTractor"] != null ? Tools.ACI(nAddendaCP.Attributes["etiquetaTractor"].Value) : string.Empty;
                            string sValorTractor = nAddendaCP.Attributes["valorTractor"] != null ? Tools.ACI(nAddendaCP.Attributes["valorTractor"].Value) : string.Empty;

                            string sEtiquetaRemolque = nAddendaCP.Attributes["etiquetaRemolque"] != null ? Tools.ACI(nAddendaCP.Attributes["etiquetaRemolque"].Value) : string.Empty;
                            string sValorRemolque = nAddendaCP.Attributes["valorRemolque"] != null ? Tools.ACI(nAddendaCP.Attributes["valorRemolque"].Value) : string.Empty;

                            if (!String.IsNullOrEmpty(sEtiquetaOperador) || !String.IsNullOrEmpty(sValorOperador) ||
                                !String.IsNullOrEmpty(sEtiquetaTractor) || !String.IsNullOrEmpty(sValorTractor) ||
                                !String.IsNullOrEmpty(sEtiquetaRemolque) || !String.IsNullOrEmpty(sValorRemolque))
                            {
                                // Example: etiquetaOperador Op, valorOperador 1, valorTractor 2
                                // and valorRemolque 3 add two newlines, then "Op: 1", "2" and "3"
                                // on separate lines. Only the operator's label is printed.
                                strTextoCP = "\n\n";
                                if (!String.IsNullOrEmpty(sEtiquetaOperador))
                                {
                                    strTextoCP += sEtiquetaOperador + ": ";
                                }
                                if (!String.IsNullOrEmpty(sValorOperador))
                                {
                                    strTextoCP += sValorOperador + "\n";
                                }
                                else
                                {
                                    strTextoCP += "\n";
                                }
                                if (!String.IsNullOrEmpty(sValorTractor))
                                {
                                    strTextoCP += sValorTractor + "\n";
                                }
                                else
                                {
                                    strTextoCP += "\n";
                                }
                                if (!String.IsNullOrEmpty(sValorRemolque))
                                {
                                    strTextoCP += sValorRemolque;
                                }
                            }
                        }


                        // Nothing is written unless totalLetra is present, so the exchange rate
                        // and transport lines never appear on their own.
                        if (!String.IsNullOrEmpty(strTotalLetra))
                        {
                            txtTotalLetra.Text = strTotalLetra + strTipoCambio + strTextoCP;
                        }
                    }
                    #endregion
                }

                #region Instanciación de datos de lista de productos

                // The list is selected again on every row, so contFetchData can index the current
                // Concepto, blank rows included.
                XmlNodeList objNodesDetailProduct = xmlDoc.SelectNodes(xPathConcepto);
                Boolean esConceptoEnBlanco = false;
                TextBox txt_no_identificacion = (TextBox)ExisteControlAR(rptCFD, "txt_no_identificacion");
                TextBox txt_descripcion = (TextBox)ExisteControlAR(rptCFD, "txt_descripcion");
                TextBox txt_unidad = (TextBox)ExisteControlAR(rptCFD, "txt_unidad");
                TextBox txt_cantidad = (TextBox)ExisteControlAR(rptCFD, "txt_cantidad");
                TextBox txt_cantidad_numero = (TextBox)ExisteControlAR(rptCFD, "txt_cantidad_numero");
                TextBox txt_unidad_medida = (TextBox)ExisteControlAR(rptCFD, "txt_unidad_medida");
                TextBox txt_valor_unitario = (TextBox)ExisteControlAR(rptCFD, "txt_valor_unitario");
                TextBox txt_importe = (TextBox)ExisteControlAR(rptCFD, "txt_importe");

                //Conceptos en blanco
                if (!objNodesDetailProduct[contFetchData].InnerXml.ToLower().IndexOf("conceptoenblanco").Equals(-1))
                {
                    esConceptoEnBlanco = true;
                }

                // For a real row, each line-item box present in the template is filled. Missing
                // attributes show as empty text or 0.
                if (!esConceptoEnBlanco)
                {
                    if (txt_no_identificacion != null)
                    {
                        txt_no_identificacion.Text = objNodesDetailProduct[contFetchData].Attributes["noIdentificacion"] != null ? Tools.ACI(objNodesDetailProduct[contFetchData].Attributes["noIdentificacion"].Value) : "";
                    }

                    if (txt_descripcion != null)
                    {
                        // The description goes through Tools.ACI and then LeerSaltosLinea, so
                        // literal backslash-n pairs become line breaks.
                        txt_descripcion.Text = LeerSaltosLinea(objNodesDetailProduct[contFetchData].Attributes["descripcion"] != null ? Tools.ACI(objNodesDetailProduct[contFetchData].Attributes["descripcion"].Value) : "");
                    }

                    if (txt_unidad != null)
                    {
                        txt_unidad.Text = objNodesDetailProduct[contFetchData].Attributes["unidad"] != null ? objNodesDetailProduct[contFetchData].Attributes["unidad"].Value : "";
                    }

                    // Convert.ToDecimal parses with the current culture. A missing cantidad counts
                    // as 0.
                    decimal cantidad = objNodesDetailProduct[contFetchData].Attributes["cantidad"] != null ? Convert.ToDecimal(objNodesDetailProduct[contFetchData].Attributes["cantidad"].Value) : 0;
                    if (txt_cantidad != null)
                    {
                        // A null or empty "FormatoCantidad" falls back to "#,##0.###". For
                        // example, 1234.5 shows "1,234.5".
                        String formatoCantidad = String.IsNullOrEmpty((String)oDatosExternos["FormatoCantidad"]) ? "#,##0.###" : oDatosExternos["FormatoCantidad"].ToString();
                        // Without a separate unit column, the unit is appended to the quantity.
                        txt_cantidad.Text = txt_unidad == null ? cantidad.ToString(formatoCantidad) + " " + (objNodesDetailProduct[contFetchData].Attributes["unidad"] != null ? objNodesDetailProduct[contFetchData].Attributes["unidad"].Value : "") :
                                                             cantidad.ToString(formatoCantidad);
                    }
                    if (txt_cantidad_numero != null)
                    {
                        String formatoCantidad = String.IsNullOrEmpty((String)oDatosExternos["FormatoCantidad"]) ? "#,##0.###" : oDatosExternos["FormatoCantidad"].ToString();
                        txt_cantidad_numero.Text = cantidad.ToString(formatoCantidad);
                    }
                    if (txt_unidad_medida != null)
                    {
                        txt_unidad_medida.Text = objNodesDetailProduct[contFetchData].Attributes["unidad"] != null ? objNodesDetailProduct[contFetchData].Attributes["unidad"].Value : "";
                    }

                    // A missing unit price or amount shows as 0.00.
                    decimal importeUnitSinConceptEnBlanco = objNodesDetailProduct[contFetchData].Attributes["valorUnitario"] != null ? Convert.ToDecimal(objNodesDetailProduct[contFetchData].Attributes["valorUnitario"].Value) : 0;
                    if (txt_valor_unitario != null)
                    {
                        // Shows two to six decimals. For example, 12.5 shows 12.50 and 12.123456
                        // shows 12.123456.
                        txt_valor_unitario.Text = importeUnitSinConceptEnBlanco.ToString("#,##0.00####");
                    }

                    decimal importe = objNodesDetailProduct[contFetchData].Attributes["importe"] != null ? Convert.ToDecimal(objNodesDetailProduct[contFetchData].Attributes["importe"].Value) : 0;
                    if (txt_importe != null)
                    {
                        txt_importe.Text = importe.ToString("#,##0.00");
                    }

                    // The price-hiding steps repeat on every real row, because the controls are
                    // looked up again on each fetch.
                    if (bNoImprimirPrecios)
                    {
                        if (txt_valor_unitario != null)
                        {
                            txt_valor_unitario.Visible = false;
                        }
                        if (txt_importe != null)
                        {
                            txt_importe.Visible = false;

                            // Reacomodar la cantidad a lado de la leyenda de PUnitario
                            if (txt_cantidad != null)
                            {
                                // Here the quantity takes the amount's exact position. The detail
                                // BeforePrint handler also moves it, to 0.1 inch further right.
                                txt_cantidad.Location = new PointF(txt_importe.Location.X, txt_importe.Location.Y);
                            }
                        }
                        // Remover de groupfooter 1 las etiquetas de Subtotal e Importe.
                        TextBox txt23 = (TextBox)ExisteControlAR(rptCFD, "TextBox23");

                        // Unlike the header handler, this hides TextBox26 and TextBox25 instead of
                        // moving TextBox23.
                        if (txt23 != null)
                        {
                            TextBox txt26 = (TextBox)ExisteControlAR(rptCFD, "TextBox26");
                            if (txt26 != null)
                            {
                                txt26.Visible = false;
                            }

                            TextBox txt25 = (TextBox)ExisteControlAR(rptCFD, "TextBox25");
                            if (txt25 != null)
                            {
                                txt25.Visible = false;
                            }
                        }

                        //Etiqeta de Subtotal, IVA, IEPS e Importe.
                        TextBox txt_total_suma_letra = (TextBox)ExisteControlAR(rptCFD, "txt_total_letra");

                        if (txt_total_suma_letra != null)
                        {
                            txt_total_suma_letra.Visible = false;
                        }

                        TextBox txt_lbl_etiquetas_totales = (TextBox)ExisteControlAR(rptCFD, "txt_etiqueta_total");

                        if (txt_lbl_etiquetas_totales != null)
                        {
                            txt_lbl_etiquetas_totales.Visible = false;
                        }

                        TextBox txt_lbl_totales = (TextBox)ExisteControlAR(rptCFD, "txt_valor_total");

                        if (txt_lbl_totales != null)
                        {
                            txt_lbl_totales.Visible = false;
                        }

                        // Label12 and Label13 are hidden by their layout names.
                        Label lblSubTotalFactura = (Label)ExisteControlAR(rptCFD, "Label12");
                        if (lblSubTotalFactura != null) lblSubTotalFactura.Visible = false;

                        Label lblTotalFactura = (Label)ExisteControlAR(rptCFD, "Label13");
                        if (lblTotalFactura != null) lblTotalFactura.Visible = false;
                    }

                    #region Descuentoordinario, Precio antes de descuento, importe de descuento, subtotal antes de descuento
                    XmlNodeList nlConceptosAddenda = xmlDoc.SelectNodes(xPathAddendaFacturaConceptos);

                    // Addenda concepts are matched to data rows by position, using contFetchData.
                    if (nlConceptosAddenda[contFetchData] != null)
                    {
                        // The null test covers rows past the end of the addenda list, because the
                        // XmlNodeList indexer returns null for an index beyond its count.
                        if (nlConceptosAddenda[contFetchData].Attributes[@"porcentajeDescuento"] != null)
                        {
                            if (nlConceptosAddenda[contFetchData].Attributes[@"porcentajeDescuento"].Value != null)
                            {
                                string descuentoOrdinario = nlConceptosAddenda[contFetchData].Attributes[@"porcentajeDescuento"].Value.ToString();
                                TextBox txt_valor_descuento = (TextBox)ExisteControlAR(rptCFD, "txt_valor_descuento");
                                if (txt_valor_descuento != null)
                                {
                                    // The discount percentage is shown as written in the addenda.
                                    txt_valor_descuento.Text = descuentoOrdinario;
                                }
                            }
                        }
                    }


                    TextBox txt_precio_antes_descuento = (TextBox)ExisteControlAR(rptCFD, "txt_precio_antes_descuento");
                    TextBox txt_importe_descuento = (TextBox)ExisteControlAR(rptCFD, "txt_importe_descuento");
                    TextBox txt_subtotal_antes_descuento = (TextBox)ExisteControlAR(rptCFD, "txt_subtotal_antes_descuento");
                    //Descuento incluido en el precio base y subtotal del concepto
                    TextBox txt_precio_base_descuento_incluido = (TextBox)ExisteControlAR(rptCFD, "txt_precio_base_descuento_incluido");
                    TextBox txt_subtotal_descuento_incluido = (TextBox)ExisteControlAR(rptCFD, "txt_subtotal_descuento_incluido");

                    if (nlConceptosAddenda[contFetchData] != null)
                    {
                        decimal SubTotalConDescuentoIncluido = nlConceptosAddenda[contFetchData].Attributes["subTotalConDescuentoIncluido"] != null ? Convert.ToDecimal(nlConceptosAddenda[contFetchData].Attributes["subTotalConDescuentoIncluido"].Value) : 0;
                        if (txt_subtotal_descuento_incluido != null)
                        {
                            // #,##0.00#### shows two to six decimals.
                            txt_subtotal_descuento_incluido.Text = SubTotalConDescuentoIncluido.ToString("#,##0.00####");
                        }
                        decimal PrecioConDescuentoIncluido = nlConceptosAddenda[contFetchData].Attributes["precioBaseConDescuentoIncluido"] != null ? Convert.ToDecimal(nlConceptosAddenda[contFetchData].Attributes["precioBaseConDescuentoIncluido"].Value) : 0;
                        if (txt_precio_base_descuento_incluido != null)
                        {
                            txt_precio_base_descuento_incluido.Text = PrecioConDescuentoIncluido.ToString("#,##0.00####");
                        }
                        if (txt_precio_antes_descuento != null)
                        {
                            XmlNode nlConceptosExcedente = nlConceptosAddenda[contFetchData];
                            // These three values are copied as written, without number formatting.
                            txt_precio_antes_descuento.Text = nlConceptosExcedente.Attributes["precioAntesDescuento"] != null ? nlConceptosExcedente.Attributes["precioAntesDescuento"].Value : "";
                        }

                        if (txt_importe_descuento != null)
                        {
                            XmlNode nlConceptosExcedente = nlConceptosAddenda[contFetchData];
                            txt_importe_descuento.Text = nlConceptosExcedente.Attributes["importeDescuento"] != null ? nlConceptosExcedente.Attributes["importeDescuento"].Value : "";
                        }

                        if (txt_subtotal_antes_descuento != null)
                        {
                            XmlNode nlConceptosExcedente = nlConceptosAddenda[contFetchData];
                            txt_subtotal_antes_descuento.Text = nlConceptosExcedente.Attributes["subTotalAntesDescuento"] != null ? nlConceptosExcedente.Attributes["subTotalAntesDescuento"].Value : "";
                        }
                    }

                    #endregion

                    #region Campos Addenda
                    //Campos adicionales que se incluyen en la sección de Concepto de la addenda
                    TextBox txt_concepto_campo_uno = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_uno");
                    TextBox txt_concepto_campo_dos = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_dos");
                    TextBox txt_concepto_campo_tres = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_tres");
                    TextBox txt_concepto_campo_cuatro = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_cuatro");
                    TextBox txt_concepto_campo_cinco = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_cinco");
                    TextBox txt_concepto_campo_seis = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_seis");
                    TextBox txt_concepto_campo_siete = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_siete");
                    TextBox txt_concepto_campo_ocho = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_ocho");
                    TextBox txt_concepto_campo_nueve = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_nueve");
                    TextBox txt_concepto_campo_diez = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_diez");
                    TextBox txt_concepto_campo_once = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_once");
                    TextBox txt_concepto_campo_doce = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_doce");
                    TextBox txt_concepto_campo_trece = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_trece");
                    TextBox txt_concepto_campo_catorce = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_catorce");
                    TextBox txt_concepto_campo_quince = (TextBox)ExisteControlAR(rptCFD, "txt_concepto_campo_quince");

                    // The per-concept addenda fields are cleared on every row so values do not
                    // carry over from the previous row.
                    if (txt_concepto_campo_uno != null)
                    {
                        txt_concepto_campo_uno.Text = "";
                    }
                    if (txt_concepto_campo_dos != null)
                    {
                        txt_concepto_campo_dos.Text = "";
                    }
                    if (txt_concepto_campo_tres != null)
                    {
                        txt_concepto_campo_tres.Text = "";
                    }
                    if (txt_concepto_campo_cuatro != null)
                    {
                        txt_concepto_campo_cuatro.Text = "";
                    }
                    if (txt_concepto_campo_cinco != null)
                    {
                        txt_concepto_campo_cinco.Text = "";
                    }
                    if (txt_concepto_campo_seis != null)
                    {
                        txt_concepto_campo_seis.Text = "";
                    }
                    if (txt_concepto_campo_siete != null)
                    {
                        txt_concepto_campo_siete.Text = "";
                    }
                    if (txt_concepto_campo_ocho != null)
                    {
                        txt_concepto_campo_ocho.Text = "";
                    }
                    if (txt_concepto_campo_nueve != null)
                    {
                        txt_concepto_campo_nueve.Text = "";
                    }
                    if (txt_concepto_campo_diez != null)
                    {
                        txt_concepto_campo_diez.Text = "";
                    }
                    if (txt_concepto_campo_once != null)
                    {
                        txt_concepto_campo_once.Text = "";
                    }
                    if (txt_concepto_campo_doce != null)
                    {
                        txt_concepto_campo_doce.Text = "";
                    }
                    if (txt_concepto_campo_trece != null)
                    {
                        txt_concepto_campo_trece.Text = "";
                    }
                    if (txt_concepto_campo_catorce != null)
                    {
                        txt_concepto_campo_catorce.Text = "";
                    }
                    if (txt_concepto_campo_quince != null)
                    {
                        txt_concepto_campo_quince.Text = "";
                    }

                    // A count check guards the per-concept campo fields, which reach the same rows
                    // as the null checks used above.
                    if (contFetchData < nlConceptosAddenda.Count)
                    {
                        XmlNode nlConceptosAddendaPorVenta = nlConceptosAddenda[contFetchData];
                        if (nlConceptosAddendaPorVenta != null)
                        {
                            if (txt_concepto_campo_uno != null)
                            {
                                txt_concepto_campo_uno.Text = nlConceptosAddendaPorVenta.Attributes["campoUno"] != null ? nlConceptosAddendaPorVenta.Attributes["campoUno"].Value : "";
                            }
                            if (txt_concepto_campo_dos != null)
                            {
                                txt_concepto_campo_dos.Text = nlConceptosAddendaPorVenta.Attributes["campoDos"] != null ? nlConceptosAddendaPorVenta.Attributes["campoDos"].Value : "";
                            }
                            if (txt_concepto_campo_tres != null)
                            {
                                txt_concepto_campo_tres.Text = nlConceptosAddendaPorVenta.Attributes["campoTres"] != null ? nlConceptosAddendaPorVenta.Attributes["campoTres"].Value : "";
                            }
                            if (txt_concepto_campo_cuatro != null)
                            {
                                txt_concepto_campo_cuatro.Text = nlConceptosAddendaPorVenta.Attributes["campoCuatro"] != null ? nlConceptosAddendaPorVenta.Attributes["campoCuatro"].Value : "";
                            }
                            if (txt_concepto_campo_cinco != null)
                            {
                                txt_concepto_campo_cinco.Text = nlConceptosAddendaPorVenta.Attributes["campoCinco"] != null ? nlConceptosAddendaPorVenta.Attributes["campoCinco"].Value : "";
                            }
                            if (txt_concepto_campo_seis != null)
                            {
                                txt_concepto_campo_seis.Text = nlConceptosAddendaPorVenta.Attributes["campoSeis"] != null ? nlConceptosAddendaPorVenta.Attributes["campoSeis"].Value : "";
                            }
                            if (txt_concepto_campo_siete != null)
                            {
                                txt_concepto_campo_siete.Text = nlConceptosAddendaPorVenta.Attributes["campoSiete"] != null ? nlConceptosAddendaPorVenta.Attributes["campoSiete"].Value : "";
                            }
                            if (txt_concepto_campo_ocho != null)
                            {
                                txt_concepto_campo_ocho.Text = nlConceptosAddendaPorVenta.Attributes["campoOcho"] != null ? nlConceptosAddendaPorVenta.Attributes["campoOcho"].Value : "";
                            }
                            if (txt_concepto_campo_nueve != null)
                            {
                                txt_concepto_campo_nueve.Text = nlConceptosAddendaPorVenta.Attributes["campoNueve"] != null ? nlConceptosAddendaPorVenta.Attributes["campoNueve"].Value : "";
                            }
                            if (txt_concepto_campo_diez != null)
                            {
                                txt_concepto_campo_diez.Text = nlConceptosAddendaPorVenta.Attributes["campoDiez"] != null ? nlConceptosAddendaPorVenta.Attributes["campoDiez"].Value : "";
                            }
                            if (txt_concepto_campo_once != null)
                            {
                                txt_concepto_campo_once.Text = nlConceptosAddendaPorVenta.Attributes["campoOnce"] != null ? nlConceptosAddendaPorVenta.Attributes["campoOnce"].Value : "";
                            }
                            if (txt_concepto_campo_doce != null)
                            {
                                txt_concepto_campo_doce.Text = nlConceptosAddendaPorVenta.Attributes["campoDoce"] != null ? nlConceptosAddendaPorVenta.Attributes["campoDoce"].Value : "";
                            }
                            if (txt_concepto_campo_trece != null)
                            {
                                txt_concepto_campo_trece.Text = nlConceptosAddendaPorVenta.Attributes["campoTrece"] != null ? nlConceptosAddendaPorVenta.Attributes["campoTrece"].Value : "";
                            }
                            if (txt_concepto_campo_catorce != null)
                            {
                                txt_concepto_campo_catorce.Text = nlConceptosAddendaPorVenta.Attributes["campoCatorce"] != null ? nlConceptosAddendaPorVenta.Attributes["campoCatorce"].Value : "";
                            }
                            if (txt_concepto_campo_quince != null)
                            {
                                txt_concepto_campo_quince.Text = nlConceptosAddendaPorVenta.Attributes["campoQuince"] != null ? nlConceptosAddendaPorVenta.Attributes["campoQuince"].Value : "";
                            }
                        }
                    }
                    #endregion

                    #region Lineas con impuestos y tasas
                    // EsInterfaz is cast without a null check on every real row, so it must always
                    // be present. In interface mode these per-row subtotals are skipped.
                    if (!(Boolean)oDatosExternos["EsInterfaz"])
                    {
                        // Every addenda concept is scanned on every row to find the one whose
                        // renglon is the current row number. For example, the third row, with
                        // contFetchData 2, uses renglon 3.
                        foreach (object objNodesAddenda in nlConceptosAddenda)
                        {
                            XmlNode nConceptoAdd = (XmlNode)objNodesAddenda;

                            // A renglon of 0 or a missing renglon is skipped. Otherwise it is
                            // 1-based, so it matches the row with contFetchData + 1.
                            int iRenglon = nConceptoAdd.Attributes[@"renglon"] != null ? Convert.ToInt32(nConceptoAdd.Attributes[@"renglon"].Value) : 0;

                            if (!iRenglon.Equals(0))
                            {
                                if (iRenglon.Equals(contFetchData + 1))
                                {
                                    string sTipoIvaTrasladado = nConceptoAdd.Attributes[@"tipoIvaTrasladado"] != null ? nConceptoAdd.Attributes[@"tipoIvaTrasladado"].Value : "";
                                    // A present noImprimirEnFactura must parse as a Boolean, such
                                    // as "true" or "false".
                                    Boolean bNoImprimirEnFactura = nConceptoAdd.Attributes["noImprimirEnFactura"] != null && Boolean.Parse(nConceptoAdd.Attributes["noImprimirEnFactura"].Value);
                                    decimal sTotalGravadoIvaTasa0 = nConceptoAdd.Attributes[@"subTotalQueGravaIva"] == null ? 0 : Convert.ToDecimal(nConceptoAdd.Attributes[@"subTotalQueGravaIva"].Value.ToString());
                                    decimal sTotalIeps = nConceptoAdd.Attributes[@"totalIeps"] == null ? 0 : Convert.ToDecimal(nConceptoAdd.Attributes[@"totalIeps"].Value.ToString());
                                    string sTipoIEPS = nConceptoAdd.Attributes["tipoIeps"] == null ? "" : nConceptoAdd.Attributes["tipoIeps"].Value.ToString();

                                    // A true noImprimirEnFactura clears only the identification
                                    // box, which must exist in that case.
                                    if (bNoImprimirEnFactura)
                                    {
                                        txt_no_identificacion.Text = "";
                                    }

                                    TextBox txtTipoInvTrasladadao = (TextBox)ExisteControlAR(rptCFD, "txt_tipo_iva_trasladado");

                                    //Remover Sufijo "_NOIMPRIMIR"
                                    if (!sTipoIvaTrasladado.IndexOf("NOIMPRIMIR").Equals(-1))
                                    {
                                        sTipoIvaTrasladado = sTipoIvaTrasladado.Split('_')[0];
                                    }

                                    // The box is cleared first. It gets the type letter for any
                                    // type other than G, and only when no concept asked to hide
                                    // the types.
                                    if (txtTipoInvTrasladadao != null)
                                    {
                                        txtTipoInvTrasladadao.Text = "";
                                        if (sTipoIvaTrasladado != "G" && !noImprimirTipoIva)
                                        {
                                            txtTipoInvTrasladadao.Value = sTipoIvaTrasladado;
                                        }
                                    }

                                    switch (sTipoIvaTrasladado)
                                    {
                                        case "T":
                                            // The zero-rate and exempt subtotals add the row
                                            // amount as formatted text, which is parsed back with
                                            // the current culture.
                                            subTotalIVAtasacero += (txt_importe != null) ? decimal.Parse(txt_importe.Text) : new decimal(0);
                                            break;
                                        case "E":
                                            subTotalIVAexento += (txt_importe != null) ? decimal.Parse(txt_importe.Text) : new decimal(0);
                                            break;
                                        case "G":
                                            subTotalIVAgravado += sTotalGravadoIvaTasa0;
                                            break;
                                    }

                                    // Example: with a document IEPS of 50, a first matched row
                                    // with tipoIeps and totalIeps 30 gives 80. The next row
                                    // without tipoIeps gives 30 and clears the amount to remove,
                                    // and later rows without tipoIeps leave 30.
                                    if (sTipoIEPS != "")
                                    {
                                        subTotalIEPS += sTotalIeps;
                                    }
                                    else
                                    {
                                        // For a row without an IEPS type, the document IEPS set on
                                        // the first row is removed once, and the amount to remove
                                        // is then reset to zero.
                                        subTotalIEPS -= subTotalIEPSRestar;
                                        subTotalIEPSRestar = 0;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    //Para imprimir filas en blanco, no mostrar info
                    if (rptCFD.Sections["Detail1"] != null)
                    {
                        // Every control in Detail1 is hidden for a blank row. Those controls stay
                        // hidden for later rows unless something sets them visible again.
                        ControlCollection ctrl = rptCFD.Sections["Detail1"].Controls;
                        foreach (ARControl c in ctrl)
                        {
                            // Every control in Detail1 is hidden, so a blank row prints empty.
                            c.Visible = false;
                        }
                    }
                }
                #endregion

                // The counter advances for blank rows too, which keeps it in step with the padded
                // Concepto list.
                contFetchData++;
            }
            else
            {
                ActiveReport rpt = (ActiveReport)o;
                TextBox subtotalConImpuestos = (TextBox)ExisteControlAR(rpt, "txt_subtotal_impuestos");
                // The label box and the amount box are filled as a pair, one line each.
                TextBox subtotalConImpuestosMontos = (TextBox)ExisteControlAR(rpt, "txt_subtotal_impuestos_montos");

                if (subtotalConImpuestos != null)
                {
                    string subtotalImpuestos = string.Empty;
                    string subtotalImpuestosMontos = string.Empty;
                    // Each subtotal is listed only when it is positive and differs from the
                    // invoice subtotal. For example, an invoice that is entirely exempt shows no
                    // exempt line.
                    if (subTotalIVAexento > 0)
                    {
                        // Example: a subtotal of 1000 with 200 exempt and 800 taxed lists both
                        // lines. An all-exempt invoice shows no exempt line.
                        if (subTotalFactura != subTotalIVAexento)
                        {
                            subtotalImpuestos += "Subtotal Exento IVA:\n";
                            subtotalImpuestosMontos += subTotalIVAexento.ToString("#,##0.00") + "\n";
                        }
                    }
                    if (subTotalIVAtasacero > 0)
                    {
                        if (subTotalFactura != subTotalIVAtasacero)
                        {
                            subtotalImpuestos += "Subtotal Tasa 0 IVA:\n";
                            subtotalImpuestosMontos += subTotalIVAtasacero.ToString("#,##0.00") + "\n";
                        }
                    }
                    if (subTotalIVAgravado > 0)
                    {
                        if (subTotalFactura != subTotalIVAgravado)
                        {
                            subtotalImpuestos += "Subtotal Gravado IVA:\n";
                            subtotalImpuestosMontos += subTotalIVAgravado.ToString("#,##0.00") + "\n";
                        }
                    }
                    // The IEPS line is not compared with the invoice subtotal. Any positive amount
                    // is listed.
                    if (subTotalIEPS > 0)
                    {
                        subtotalImpuestos += "IEPS Gasolina/Diesel:\n";
                        subtotalImpuestosMontos += subTotalIEPS.ToString("#,##0.00") + "\n";
                    }

                    if (!String.IsNullOrEmpty(subtotalImpuestos))
                    {
                        if (subtotalConImpuestos != null)
                        {
                            // txt_subtotal_impuestos_montos must exist whenever
                            // txt_subtotal_impuestos does.
                            subtotalConImpuestos.Text = subtotalImpuestos;
                            subtotalConImpuestosMontos.Text = subtotalImpuestosMontos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a diagonal grey watermark on every rendered page. It says "CANCELADO" with the
        /// cancellation date and notes, or a preview legend without them. Rectangle values are in
        /// inches.
        /// </summary>
        void rptCFD_ReportEnd(Object o, EventArgs e)
        {
            Boolean esVistaPrevia = false;
            if (oDatosExternos["esVistaPrevia"] != null)
            {
                esVistaPrevia = (Boolean)oDatosExternos["esVistaPrevia"];
            }

            // The default text is used for cancelled documents. Previews replace it below.
            String textCancelado = "CANCELADO";
            ActiveReport report = (ActiveReport)o;
            System.Drawing.Font font = new Font("Arial", 70, FontStyle.Bold);
            System.Drawing.Font fonttwo = new Font("Arial", 20, FontStyle.Bold);
            System.Drawing.Font fontdescription = new Font("Arial", 11, FontStyle.Bold);
            float x = 1;
            float y = 1;
            // Sizes are in inches. The watermark box starts at (1, 1) and is 6.5 wide by 9 tall,
            // or 10 tall for previews.
            float w = 6.5f;
            float h = 2f;
            float h2 = 9f;
            float h3 = 2f;
            // Previews use a smaller 50-point font and the "Sin validez oficial" text.
            if (esVistaPrevia)
            {
                font = new Font("Arial", 50, FontStyle.Bold);
                textCancelado = "Sin validez oficial";
                h2 = 10f;
            }
            RectangleF rect = new RectangleF(x, y, w, h2);
            // rect2 holds the cancellation date at (4, 5), 2 by 2. rect3 holds the notes at (3.2,
            // 5.6), 4 by 2.
            RectangleF rect2 = new RectangleF(4f, 5f, h, h3);
            RectangleF rect3 = new RectangleF(3.2f, 5.6f, 4f, h3);

            // Runs after rendering and draws on every page of the finished document.
            for (Int32 i = 0; i < report.Document.Pages.Count; i++)
            {
                // Alpha 155 out of 255 makes the dark-grey watermark partly transparent.
                report.Document.Pages[i].ForeColor = System.Drawing.Color.FromArgb(155, System.Drawing.Color.DarkGray.R, System.Drawing.Color.DarkGray.G, System.Drawing.Color.DarkGray.B);
                report.Document.Pages[i].Font = font;
                report.Document.Pages[i].TextAlignment = TextAlignment.Center;
                // TextAngle is in tenths of a degree, so -400 rotates the text by -40 degrees.
                report.Document.Pages[i].TextAngle = -400;
                report.Document.Pages[i].VerticalTextAlignment = VerticalTextAlignment.Middle;
                report.Document.Pages[i].DrawText(textCancelado, rect);

                // After the watermark, the colour and font switch to black 20-point for the
                // cancellation details.
                report.Document.Pages[i].ForeColor = System.Drawing.Color.Black;
                report.Document.Pages[i].Font = fonttwo;

                if (!esVistaPrevia)
                {
                    // The date is drawn whenever the key holds a value, using its ToString.
                    if (oDatosExternos["fechaCancelacion"] != null)
                    {
                        report.Document.Pages[i].DrawText(oDatosExternos["fechaCancelacion"].ToString(), rect2);
                    }

                    if (oDatosExternos["observacionesCancelacion"] != null)
                    {
                        if (!String.IsNullOrEmpty(oDatosExternos["observacionesCancelacion"].ToString()))
                        {
                            // The notes use a smaller 11-point font and are drawn only when
                            // non-empty.
                            report.Document.Pages[i].Font = fontdescription;
                            report.Document.Pages[i].DrawText(oDatosExternos["observacionesCancelacion"].ToString(), rect3);
                        }
                    }
                }
            }
        }
    }
}
