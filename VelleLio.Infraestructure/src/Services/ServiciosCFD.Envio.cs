/*
 * Gathers, builds and mails the files of stored fiscal vouchers, regenerates their PDFs and passes
 * lookups and status changes on to the DAO fields. EnviarComprobantes checks the recipient
 * addresses and obtains the file list through ObtenerRutaZipComprobantesFisicos. It can zip that
 * list, then hands it to EnviarCorreoComprobantes, which reads serie and folio from the XML files
 * to build the subject. CopiarArchivosTemporal copies each voucher's stored variant into a
 * temporary folder; when no variant exists it writes the XML or renders a PDF through
 * GeneradorPDF, merging a second template's pages with JoinDocuments and stripping addenda with
 * the two XML helpers. Several paths read HttpContext.Current.Session for templates, logo and
 * flags, or log through a logger named after the request URL, so they need a live web request.
 */
using System.Configuration;
using System.Data.SqlClient;


namespace VelleLio.Infraestructure.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Xml;
    using Base.Data;
    using Base.Excepciones;
    using Base.Handlers;
    using Base.Utils;
    using CFD;
    using CFD.Core;
    using CFD.Documentos;
    using CFD.Generadores;
    using CFD.Handlers;
    using log4net;
    using Base.View;
    using CFDI.Core;
    using Core;
    using Core.BusinessInterfaces;
    using Core.DataInterfaces;
    using Context = Spring.Context.IApplicationContext;
    using Tools = VelleLio.Base.Utils.Tools;
    using Comprobante = VelleLio.CFD.Core.Comprobante;
    using Document = DataDynamics.ActiveReports.Document.Document;
    using Page = DataDynamics.ActiveReports.Document.Page;

    public partial class ServiciosCFD : IServiciosCFD
    {
        /// <summary>
        /// Puts one file per voucher into SitePathTemp and appends each path to the caller's
        /// listaArchivos, which is never cleared here. Vouchers whose NombreArchivo is "CBB" are
        /// skipped. Sources are tried in this order: the _RAZONADO copy (PDF only, and only when
        /// esDescarga is false), then the _C copy, then the plain file, and finally a file
        /// generated from the voucher itself. The generated file exists only for XML and PDF; any
        /// other tipoArchivo with no stored file adds nothing.
        /// </summary>
        private void CopiarArchivosTemporal(IList<Comprobante> listDownload,
                                            IList<string> listaEmpSuc, string FisicPath,
                                            string SitePathTemp, EnumTipoArchivo tipoArchivo,
                                            IList<String> listaArchivos, bool esDescarga = false,
                                            bool imprimir24horas = false)
        {
            // The Spring context is resolved on every call to get the ServiciosBaseDatos object,
            // which is used only for the caption lookups on the PDF path.
            Context ctx = Spring.Context.Support.ContextRegistry.GetContext();
            var servGrid =
                ((Spring.Objects.Factory.IObjectFactory)(ctx)).GetObject("ServiciosBaseDatos") as
                IServiciosBaseDatos;
            var settings = (PathSettings)ConfigurationManager.GetSection("pathSettings");

            // conta indexes listaEmpSuc and advances only for vouchers that are not skipped.
            // listaEmpSuc must therefore hold one root per non-"CBB" voucher, in the same order.
            // For example, vouchers [A, CBB, B] use listaEmpSuc[0] for A and listaEmpSuc[1] for B.
            Int32 conta = 0;
            foreach (var doc in listDownload)
            {
                if (doc.NombreArchivo != "CBB")
                {
                    string src = string.Empty;
                    string src1 = string.Empty;
                    string src2 = string.Empty;
                    string src3 = string.Empty;
                    // Destination names use the enum name as their extension. For a PDF request,
                    // voucher F001 gives SitePathTemp + "F001.PDF", "F001_C.PDF" and
                    // "F001_RAZONADO.PDF", plus "F001.PNG" for the barcode image. The copies below
                    // overwrite any file of the same name.
                    string dest = SitePathTemp + doc.NombreArchivo + "." + tipoArchivo.ToString();
                    string dest2 = SitePathTemp + doc.NombreArchivo + "_C." + tipoArchivo.ToString();
                    string dest3 = SitePathTemp + doc.NombreArchivo + ".PNG";
                    string dest4 = SitePathTemp + doc.NombreArchivo + "_RAZONADO." + tipoArchivo.ToString();
                    // An empty listaEmpSuc means every invoice lives under the same FisicPath
                    // root. The stored files' extensions are lowercase (.xml, .pdf), as the document
                    // classes write them, for a file system that tells case.
                    if (listaEmpSuc.Count == 0)
                    {
                        src = FisicPath + doc.RutaFisica + doc.NombreArchivo + "." + tipoArchivo.ToString().ToLower();
                        src3 = FisicPath + doc.RutaFisica + doc.NombreArchivo + "_RAZONADO." + tipoArchivo.ToString().ToLower();
                        src1 = FisicPath + doc.RutaFisica + doc.NombreArchivo + "_C." + tipoArchivo.ToString().ToLower();
                    }
                    else 
                    {
                        src = listaEmpSuc[conta] + doc.RutaFisica + doc.NombreArchivo + "." + tipoArchivo.ToString().ToLower();
                        src1 = listaEmpSuc[conta] + doc.RutaFisica + doc.NombreArchivo + "_C." + tipoArchivo.ToString().ToLower();
                        src3 = listaEmpSuc[conta] + doc.RutaFisica + doc.NombreArchivo + "_RAZONADO." + tipoArchivo.ToString().ToLower();
                    }
                  
                    // The reasoned copy is taken only for PDF requests that are not downloads. It
                    // is stored under the _RAZONADO name, and neither the _C nor the plain file is
                    // looked at for that voucher.
                    if (System.IO.File.Exists(src3) && tipoArchivo == EnumTipoArchivo.PDF && !esDescarga)
                    {
                        System.IO.File.Copy(src3, dest4, true);
                        listaArchivos.Add(dest4);
                    }
                    else { 
                        // The _C variant is preferred over the plain file when both exist; in
                        // either case only one path per voucher is added to listaArchivos.
                        if (System.IO.File.Exists(src1))
                        {
                            System.IO.File.Copy(src1, dest2, true);
                            listaArchivos.Add(dest2);
                        }
                        else if (System.IO.File.Exists(src))
                        {
                            System.IO.File.Copy(src, dest, true);
                            listaArchivos.Add(dest);
                        }
                        else
                        {
                            //Si no se encontro el archivo y el tipo de archivo que se le solicito es xml, se genera el xml desde el objeto
                            if (tipoArchivo.Equals(EnumTipoArchivo.XML))
                            {
                                // The stored ArchivoXML text is written unchanged to dest. The
                                // point-of-sale addenda node is then removed from the saved file.
                                using (StreamWriter sw = File.CreateText(dest))
                                {
                                    sw.Write(doc.ArchivoXML);
                                    // The file must be closed before EliminarAddendaVelleLioXML
                                    // reloads and saves it from disk.
                                    sw.Close();
                                    EliminarAddendaVelleLioXML(dest);
                                    listaArchivos.Add(dest);
                                }
                            }
                            else if (tipoArchivo.Equals(EnumTipoArchivo.PDF))
                            {
                                // Five caption texts are read per company and branch from the
                                // miscellaneous settings, inside the current NHibernate
                                // transaction. A key with no value leaves its caption as an empty
                                // string. These lookups run again for each voucher that needs a
                                // PDF built.
                                var textoImporteEstimado = "";
                                var textoAmortizado = "";
                                var textoTotalBruto = "";
                                var textoTotalNeto = "";
                                var textoTituloRetensiones = "";
                                var transaccion = NHibernateHelper.Instance.GetCurrentTransaction(sm.currentDataBase);
                                object dist = servGrid.ObtenerDiversos(int.Parse(sm.idEmpresa), int.Parse(sm.idSucursal), "DiversosVentasTextoImporteEstimado", transaccion);
                                if (dist != null) textoImporteEstimado = dist.ToString();
                                dist = servGrid.ObtenerDiversos(int.Parse(sm.idEmpresa), int.Parse(sm.idSucursal), "DiversosVentasTextoDescuento", transaccion);
                                if (dist != null) textoAmortizado = dist.ToString();
                                dist = servGrid.ObtenerDiversos(int.Parse(sm.idEmpresa), int.Parse(sm.idSucursal), "DiversosVentasTextoTotalBruto", transaccion);
                                if (dist != null) textoTotalBruto = dist.ToString();
                                dist = servGrid.ObtenerDiversos(int.Parse(sm.idEmpresa), int.Parse(sm.idSucursal), "DiversosVentasTextoTotalNeto", transaccion);
                                if (dist != null) textoTotalNeto = dist.ToString();
                                dist = servGrid.ObtenerDiversos(int.Parse(sm.idEmpresa), int.Parse(sm.idSucursal), "DiversosVentasTituloRetensiones", transaccion);
                                if (dist != null) textoTituloRetensiones = dist.ToString();

                                var ht = new Hashtable();
                                ht.Add("textoImporteEstimado", textoImporteEstimado);
                                ht.Add("textoAmortizado", textoAmortizado);
                                ht.Add("textoTotalBruto", textoTotalBruto);
                                ht.Add("textoTotalNeto", textoTotalNeto);
                                ht.Add("textoTituloRetensiones", textoTituloRetensiones);

                                GeneradorPDF generador = new GeneradorPDF();
                                MemoryStream ms = new MemoryStream();
                                DatosExternos datosExtra = new DatosExternos();
                                src2 = src.Replace(".PDF", ".PNG");
                                if (File.Exists(src2))
                                {
                                    if (datosExtra.ContainsKey("RutaCBB"))
                                    {
                                        datosExtra.Remove("RutaCBB");
                                    }
                                    datosExtra.Add("RutaCBB", src2);
                                }
                                // A voucher with IdDocumento 0 and non-empty XML has its whole
                                // Addenda element stripped before the report reads it. Every other
                                // voucher passes its XML unchanged, an empty string included.
                                if (doc.ArchivoXML != "" && doc.IdDocumento == 0)
                                {
                                    datosExtra.Add("XmlAlmacenado", EliminarAddenda(doc.ArchivoXML));
                                }
                                else
                                {
                                    datosExtra.Add("XmlAlmacenado", doc.ArchivoXML);
                                }
                                if (ht != null)
                                {
                                    foreach (DictionaryEntry entrada in ht)
                                    {
                                        datosExtra.Add(entrada.Key, entrada.Value);
                                    }
                                }
                                datosExtra.Add("RutaAlmacen", SitePathTemp);
                                datosExtra.Add("EsInterfaz", false);

                                // EsAmortizacion is added only when the session holds that key, so
                                // the report sees it missing rather than null otherwise.
                                if (HttpContext.Current.Session["EsAmortizacion"] != null)
                                {
                                    datosExtra.Add("EsAmortizacion", HttpContext.Current.Session["EsAmortizacion"]);
                                }

                                // Whatever RutaCBB was set to above, it ends up as the literal
                                // "png" here, so that is the value the report receives in every
                                // case.
                                if (datosExtra.ContainsKey("RutaCBB"))
                                {
                                    datosExtra.Remove("RutaCBB");
                                }
                                datosExtra.Add("RutaCBB", "png");
                                // imprimir24horas selects the date pattern. true gives an
                                // ISO-style pattern with a T separator and a 24-hour clock; false
                                // gives day/month/year with a 12-hour clock and an AM/PM
                                // designator.
                                datosExtra.Add("FormatoFecha",
                                               imprimir24horas ? "yyyy-MM-ddTHH:mm:ss" : "dd/MM/yyyy hh:mm:ss tt");
                                datosExtra.Add("RutaLogotipoRpx",
                                               HttpContext.Current.Session["RutaLogotipoRpx"] == null
                                                   ? ""
                                                   : HttpContext.Current.Session["RutaLogotipoRpx"].ToString());
                                // A template path stored in the session overrides the default.
                                // Otherwise a Version above 3 selects cfdi.rpx and any other value
                                // selects cfd.rpx: a Version of 3.3 gives cfdi.rpx, and 2.2 gives
                                // cfd.rpx.
                                var path = HttpContext.Current.Session["rutaRpxRegenerar"] == null
                                               ? AppDomain.CurrentDomain.BaseDirectory + "Reports\\Especiales\\Facturas\\" +
                                                 (Convert.ToDecimal(doc.Version) > 3 ? "cfdi" : "cfd") + ".rpx"
                                               : HttpContext.Current.Session["rutaRpxRegenerar"].ToString();

                                // For IdDocumento 0, both the session template and the version
                                // choice are replaced. The DAO's template name for
                                // TipoComprobanteEmitir is lowercased, any ".rpx" is removed and
                                // one ".rpx" is appended, so "Factura.RPX" and "factura" both
                                // resolve to factura.rpx.
                                if (doc.IdDocumento == 0)
                                {
                                    path = AppDomain.CurrentDomain.BaseDirectory + "Reports\\Especiales\\Facturas\\" +
                                           _cfdDAO.obtenerRPXReeimprimir(doc.TipoComprobanteEmitir).ToLower().Replace(".rpx", "") +
                                           ".rpx";
                                }

                                datosExtra.Add("RutaRpx", path);

                                // docs collects one rendered Document per template; their pages
                                // are merged into a single PDF below.
                                IList<Document> docs = new List<Document>();
                                var msRpx = new MemoryStream();
                                object doc2;
                                // The rendered report comes back through doc2 and is cast to
                                // Document; that object, not the contents of ms, is what gets
                                // exported.
                                generador.Generar(out doc2, doc, ms, datosExtra, "", true);
                                ms.Position = 0;
                                ms.Flush();
                                docs.Add((Document)doc2);
                                ms.Close();
                                ms.Dispose();
                                //Si existe un segundo rpx, su contenido se agrega al mismo pdf
                                if (HttpContext.Current.Session["strRutaSegundoRpx"] != null &&
                                    !string.IsNullOrEmpty(HttpContext.Current.Session["strRutaSegundoRpx"].ToString()))
                                {
                                    // The second template reuses every datosExtra entry except
                                    // RutaRpx and XmlAlmacenado. XmlAlmacenado is reset to the
                                    // unmodified ArchivoXML, so for IdDocumento 0 this part still
                                    // sees the Addenda that the first part did not.
                                    datosExtra.Remove("RutaRpx");
                                    datosExtra.Add("RutaRpx",
                                                   HttpContext.Current.Session["strRutaSegundoRpx"].ToString());

                                    object doc3;
                                    GeneradorPDF generador2 = new GeneradorPDF();
                                    MemoryStream ms2 = new MemoryStream();
                                    datosExtra.Remove("XmlAlmacenado");
                                    datosExtra.Add("XmlAlmacenado", doc.ArchivoXML);
                                    generador2.Generar(out doc3, doc, ms2, datosExtra, "", true);
                                    docs.Add((Document)doc3);
                                    ms2.Close();
                                    ms2.Dispose();
                                }
                                if (docs.Count > 0)
                                {
                                    // Pages of the first template come before those of the second.
                                    // The merged document is exported into msRpx and then written
                                    // to dest, replacing any file already there.
                                    var docFinal = JoinDocuments(docs);
                                    var pdf = new DataDynamics.ActiveReports.Export.Pdf.PdfExport();
                                    pdf.Export(docFinal, msRpx);
                                    Stream output = null;
                                    output = File.Open(dest, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                                    msRpx.WriteTo(output);
                                    msRpx.Close();
                                    msRpx.Dispose();
                                    output.Close();
                                    output.Dispose();
                                }
                                // dest is recorded whenever this PDF branch runs.
                                listaArchivos.Add(dest);
                            }
                        }
                        //Siempre se copia la imagen del código de barras del CFD, estén liqado o no los archivos
                        src1 = src.Replace(".PDF", ".PNG");
                        // This image copy runs only on this branch, not after a _RAZONADO copy,
                        // and dest3 is never added to listaArchivos.
                        if (System.IO.File.Exists(src1))
                        {
                            System.IO.File.Copy(src1, dest3, true);
                        }
                    }
                    conta++;
                }
            }
        }

        /// <summary>
        /// Builds a new Document holding the pages of every input in list order. For example,
        /// inputs of 2 and 1 pages give 3 pages, with the first input's two pages first; an empty
        /// list gives a Document with no pages.
        /// </summary>
        private Document JoinDocuments(IList<Document> documents)
        {
            Document doc = new Document();

            foreach (Document source in documents)
            {
                foreach (Page page in source.Pages)
                {
                    doc.Pages.Add(page);
                }
            }
            return doc;
        }

        private Comprobante llenarComprobanteDesdeXML(VelleLio.CFD.Core.Comprobante com)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(com.ArchivoXML);
            com.Emisor = new VelleLio.CFD.Core.Emisor();
            return com;
        }

        /// <summary>
        /// Elimina del archivo xml el nodo que contenga la información adicional del punto de venta
        /// </summary>
        /// <param name="pathXML">Path Fisica del archivo xml al cual se le eliminara la addenda de velleLio</param>
        private void EliminarAddendaVelleLioXML(String pathXML)
        {
            // Both paths match by local-name(), so the namespace prefix of Comprobante, Addenda
            // and the point-of-sale node does not matter. Only the first Addenda under the root
            // and its first InformacionAdicionalPuntoDeVenta child are handled.
            XmlDocument xmlDoc = new XmlDocument();
            String xmlPath = "*[local-name()='Comprobante']/*[local-name()='Addenda']";
            String xmlPath2 = "*[local-name()='InformacionAdicionalPuntoDeVenta']";
            XmlNode nodoAddenda;
            XmlNode nodoAddendaVelleLio;
            xmlDoc.Load(pathXML);
            nodoAddenda = xmlDoc.SelectSingleNode(xmlPath);
            if (nodoAddenda != null)
            {
                nodoAddendaVelleLio = nodoAddenda.SelectSingleNode(xmlPath2);
                if (nodoAddendaVelleLio != null)
                {
                    nodoAddenda.RemoveChild(nodoAddendaVelleLio);
                    // When removing the point-of-sale node leaves the Addenda with no inner
                    // content, the empty Addenda element is removed from Comprobante as well.
                    if (nodoAddenda.InnerXml == "")
                    {
                        xmlDoc.SelectSingleNode("*[local-name()='Comprobante']").RemoveChild(
                           xmlDoc.SelectSingleNode(xmlPath));
                    }
                    // The file is rewritten only when a node was actually removed; otherwise it is
                    // left as loaded.
                    xmlDoc.Save(pathXML);
                }
            }
        }

        /// <summary>
        /// Removes the whole Addenda element, whatever it contains, from an XML string and returns
        /// the re-serialized document. Text with no Addenda comes back re-serialized with the same
        /// nodes. Text that is not well-formed makes LoadXml throw.
        /// </summary>
        private string EliminarAddenda(string strXML)
        {
            XmlDocument xmlDoc = new XmlDocument();
            String xmlPath = "*[local-name()='Comprobante']/*[local-name()='Addenda']";
            xmlDoc.LoadXml(strXML);
            var nodoAddenda = xmlDoc.SelectSingleNode(xmlPath);
            if (nodoAddenda != null)
            {
                xmlDoc.SelectSingleNode("*[local-name()='Comprobante']").RemoveChild(
                    xmlDoc.SelectSingleNode(xmlPath));
            }
            // The document's InnerXml also carries the XML declaration when the input has one.
            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Deletes the direct subfolders (with their contents) and the direct files of rootFolder
        /// whose creation time is earlier than hoy. hoy is the value Tools.ConvertirFechaSinHora
        /// returns for the current time. Deeper entries go only as part of a deleted folder.
        /// </summary>
        private void LimpiarCarpeta(string rootFolder)
        {
            var hoy = Tools.ConvertirFechaSinHora(DateTime.Now);
            DateTime fecha;
            var carpetas = Directory.GetDirectories(rootFolder);
            foreach (String carpeta in carpetas)
            {
                fecha = Directory.GetCreationTime(carpeta);
                if (fecha < hoy)
                {
                    // Deletion errors are swallowed so that a locked or already removed entry does
                    // not stop the rest of the sweep; an entry that is still present is attempted
                    // again on the next call.
                    try
                    {
                        Directory.Delete(carpeta, true);
                    }
                    catch
                    {
                    }
                }
            }
            var archivos = Directory.GetFiles(rootFolder);
            foreach (String archivo in archivos)
            {
                fecha = File.GetCreationTime(archivo);
                if (fecha < hoy)
                {
                    try
                    {
                        File.Delete(archivo);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #region IServicios CFD Members

        /// <summary>
        /// Sends one message to every address in para, with each path in rutaArchivos attached.
        /// listaArchivos is used only for the subject: each path containing ".XML" in any letter
        /// case is loaded, and its serie and folio attributes form the list of invoice numbers.
        /// </summary>
        public void EnviarCorreoComprobantes(String correoelectronico, String servidorSMTP, Int32 puertoSMTP, bool SSL, String usuarioSMTP,
            String passwordSMTP, String[] para, List<String> rutaArchivos, String nombreEmpresa, String paginaDistribuidor, IList<string> listaArchivos = null, string cuerpoCorreoFactura = "")
        {
            try
            {
                IList<Attachment> attachments = new List<Attachment>();
                string folios = "";
                XmlDocument xmldoc = new XmlDocument();
                int contFacturas = 0;
                string serie = "";
                string folio = "";
                if (listaArchivos != null)
                {
                    foreach (string xmlPath in listaArchivos)
                    {
                        if (xmlPath.ToUpper().IndexOf(".XML") != -1)
                        {
                            serie = "";
                            xmldoc.Load(xmlPath);
                            // serie is optional and reset for each file. folio is read without a
                            // check, so an XML without it throws and ends in the catch block below
                            // as a send failure.
                            if (xmldoc.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"] != null)
                                serie = xmldoc.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"].Value;
                            folio = xmldoc.SelectSingleNode("*[local-name()='Comprobante']").Attributes["folio"].Value;
                            folios = folios + serie + folio + ",";
                            contFacturas++;
                        }
                    }
                }
                // Two XMLs, one with serie "A" and folio "10" and one with only folio "11", give
                // "Facturas No. A10,11,", and the trailing comma is cut below. One XML gives the
                // singular prefix. None leaves folios empty, so the subject is nombreEmpresa
                // followed by a space.
                if (contFacturas == 1)
                {
                    folios = "Factura No. " + folios;
                }
                else if (contFacturas > 1)
                {
                    folios = "Facturas No. " + folios;
                }
                if (!string.IsNullOrEmpty(folios))
                {
                    folios = folios.Substring(0, folios.Length - 1);
                }

                string asunto = nombreEmpresa + " " + folios;

                StringBuilder cuerpoMensaje = new StringBuilder("");
                // The default HTML body puts nombreEmpresa at {0} and paginaDistribuidor in a
                // link. It is used only when cuerpoCorreoFactura is null or empty.
                cuerpoMensaje.AppendFormat("<html><head><title></title></head>" +
                    "<body>" +
                    "<p><span>Anexamos su Comprobante Fiscal Digital emitido por {0}.</span></p>" +
                    "<p><span>En caso de no poder visualizar PDF descargue (downloads) Adobe Reader de <a href=\"http://www.adobe.com/\" target=\"_blank\">www.adobe.com</a> (gratuito).</span></p>" +
                    "<p><span>Le deseamos muy buen día.<br>Sistema integral <a href=\"" + paginaDistribuidor + "\" target=\"_blank\">SuperADMINISTRADOR</a></span></p>" +
                    "</body></html>", nombreEmpresa);
                foreach (String ruta in rutaArchivos)
                {
                    attachments.Add(new Attachment(ruta));
                }
                CorreoElectronico.Enviar(correoelectronico, servidorSMTP, puertoSMTP, SSL,
                                         usuarioSMTP, passwordSMTP, para, asunto, string.IsNullOrEmpty(cuerpoCorreoFactura) ? cuerpoMensaje.ToString() : cuerpoCorreoFactura, attachments, nombreEmpresa);
            }
            catch (Exception exe)
            {
                // Any failure is logged under a logger named after the current request URL. It is
                // then rethrown as a VelleLioException with the original message plus likely
                // causes; the original exception is not attached as an inner exception.
                var log =LogManager.GetLogger(HttpContext.Current.Request.Url.ToString());
                log.Error(exe);
                throw new VelleLioException("No se pudo enviar el correo al destinatario, error del servidor: " + exe.Message +
                    " Probables causas: El servidor de correo no esta esta disponible, la cuenta de correo esta mal configurada, revisar los datos de configuración de envio de correo.");
            }
        }
        /// <summary>
        /// Returns its argument unchanged, null included.
        /// </summary>
        public string DCI(string campo)
        {
            if (campo == null)
                return campo; 
            else
                return campo;
        }
        /// <summary>
        /// Validates every recipient, collects the voucher files for the '|'-separated ids,
        /// optionally zips them, and mails them through EnviarCorreoComprobantes.
        /// </summary>
        public void EnviarComprobantes(String ids, String tipoBusqueda, String correoelectronico, String[] cuentaCorreo,
                String nombreEmpresa, String fisicPath, String servidorSMTP, Int32 puertoSMTP, bool SSL, String usuarioSMTP,
                String password, bool bEmpaquetar = true, SqlTransaction trans = null, String paginaDistribuidor = "http://www.distribuidor.example", string cuerpoCorreo = "", bool imprimir24horas = false)
        {
            // Each address is trimmed only for the check. The first address that fails stops the
            // whole send with an exception, while an empty cuentaCorreo passes. The untrimmed
            // array is what goes on to the mail.
            Regex emailValido = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\." + @"[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" + @"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            for (int total = 0; total < cuentaCorreo.Length; total++)
            {
                string email = cuentaCorreo[total].Trim();
                if (!emailValido.IsMatch(email))
                {
                    throw new VelleLioException("El formato de la cuenta de Correo Electrónico " + email + " no es válido.");
                }
            }
            // claveEmisor is fisicPath itself, passed as the root to
            // ObtenerRutaZipComprobantesFisicos.
            var claveEmisor = fisicPath;

            var SitePathTemp = AppDomain.CurrentDomain.BaseDirectory.ToString() + "CFD\\Temp\\";
            String[] idsComprobantes = ids.Split('|');
            // Enum.Parse throws ArgumentException when tipoBusqueda names no
            // EnumTipoBusquedaComprobante member. PDF_XML asks for both file kinds in one pass.
            var tipoBusquedaComprobante = (EnumTipoBusquedaComprobante)Enum.Parse(typeof(EnumTipoBusquedaComprobante), tipoBusqueda);
            var tipoArchivoDescarga = EnumTipoArchivo.PDF_XML;
            var listaFiltrosComprobante = ObtenerRutaZipComprobantesFisicos(
                idsComprobantes, tipoBusquedaComprobante, tipoArchivoDescarga,
                claveEmisor, trans, true, imprimir24horas);
            // An empty result stops the send before any zip or mail is built.
            if (listaFiltrosComprobante.Count == 0)
            {
                throw new VelleLioException("No se encontrarón los archivos a envíar y/o no se regenerarón.");
            }
            IList<String> listaArchivos;
            // With bEmpaquetar, the mail carries a single zip: a search type X gives
            // "Comprobantes_Xs_" + today's file stamp + ".zip". Otherwise every file is attached
            // separately. In both cases the unzipped list goes to EnviarCorreoComprobantes as
            // listaArchivos, so the subject still lists the folios.
            if (bEmpaquetar)
            {
                var sNombreArchivoHoy = Tools.ObtenerNombreArchivoHoy();
                var sNombreZipEnviar = "Comprobantes_" + tipoBusquedaComprobante.ToString() +
                                       "s_" + sNombreArchivoHoy + ".zip";
                var zipPath = Tools.EmpaquetarZIP(
                    listaFiltrosComprobante, SitePathTemp,
                    sNombreZipEnviar);
                listaArchivos = new List<string>();
                listaArchivos.Add(zipPath);

            }
            else {
                listaArchivos = listaFiltrosComprobante.ToList();
            }
            string body = cuerpoCorreo;
            // The cast holds because both branches produce a List<string>.
            EnviarCorreoComprobantes(correoelectronico, servidorSMTP, puertoSMTP, SSL, usuarioSMTP, password, cuentaCorreo, (List<string>)listaArchivos,
                                   nombreEmpresa, paginaDistribuidor, listaFiltrosComprobante, body);
        }
        /// <summary>
        /// Looks up vouchers by idDocto alone and stores the whole result list in the session under
        /// the key tipoBusqueda, before the count is checked. It returns the Id of the single
        /// match. No match, or more than one, throws VelleLioException, and a null entry yields 0.
        /// </summary>
        public long ObtenerIdInternoCFD(long idDocto, string tipoBusqueda)
        {
            //fechaInicio.Value,fechaFin.Value,tipoComprobante, eCliente.NoCliente,
            //eCliente.RazonSocialCliente,total1,total2,serie,vendedor,
            //tipoCancelacion,numerointerior,mostrarPaginas,filtroEstatus,
            //id_inicial,id_final,noAprobacion,anoAprobacion,id_comprobante,tipocfd
            //debe ser listado sin paginas ni parametros para encontrar todos los reultados
            var lista = ObtenerComprobantes("-1", "", null, null, TipoComprobante.Todos, "", 0, "", "", "", "",
                                             true, EstatusDoc.Cancelado, 0, 0, 0, 0, 0, idDocto, TipoCFD.CFD,false);
            HttpContext.Current.Session[tipoBusqueda] = lista;
            Comprobante com = null;
            int cont = lista.Count;
            // The condition holds only when exactly one voucher came back.
            if (cont > 0 && cont <= 1)
            {
                com = lista[0];
            }
            else
            {
                throw new VelleLioException("Ha ocurrido un error al consultar el CFD.");
            }
            if (com == null)
                return 0;
            return com.Id;

        }
        /// <summary>
        /// Returns the id of the earliest-dated tblcfd row for idComprobante, or 0 when there is no
        /// row or the query returns null; conn selects the database. The cast requires the id
        /// column to come back as a 64-bit integer.
        /// </summary>
        public long ObtenerIdCFD(long idComprobante, string conn)
        {
            Context ctx = Spring.Context.Support.ContextRegistry.GetContext();
            var servGrid =
                ((Spring.Objects.Factory.IObjectFactory)(ctx)).GetObject("ServiciosBaseDatos") as
                IServiciosBaseDatos;
            long id = 0;
            var dt = servGrid.ObtenerDataTable(conn, string.Format("select top 1 id from tblcfd where idDocumento = {0} order by fecha asc", idComprobante));
            if (dt != null && dt.Rows.Count == 1)
                id = (long)dt.Rows[0][0];
            return id;
        }

        /// <summary>
        /// Both addenda lookups pass straight through to _DAOAddenda.
        /// </summary>
        public Addenda ObtenerAddenda(string nombreAddenda)
        {
            return _DAOAddenda.ObtenerAddenda(nombreAddenda);
        }

        public IList<Addenda> ObtenerAddendas()
        {
            return _DAOAddenda.ObtenerAddendas();
        }

        /// <summary>
        /// This overload identifies the voucher by issuer RFC, folio, series, approval number and
        /// approval year, and passes no transaction. The overload by id passes the _sqlTrans field
        /// along with an optional fechaCancelacion that defaults to null.
        /// </summary>
        public void CambiarEstatus(string strEmiRfc, string strFolio, int iNoAprobacion, string strSerie,
                                   int iAnoAprobacion, EstatusDoc eEstatus, string strComentario)
        {
            _cfdDAO.CambiarEstatus(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion, eEstatus, strComentario);
        }
        public void CambiarEstatus(long id, EstatusDoc eEstatus, string strComentario,DateTime? fechaCancelacion=null)
        {
            _cfdDAO.CambiarEstatus(id, eEstatus, strComentario, _sqlTrans, fechaCancelacion);
        }


        /// <summary>
        /// Rewrites one voucher's PDF from its stored XML. It looks up the voucher and checks the
        /// template file. When the voucher has no approval number and year, it first cancels it
        /// through a document class. It then renders and saves to strRutaAlmacen + RutaFisica +
        /// "\\" + NombreArchivo + ".pdf". If no voucher is found, nothing is written and no error
        /// is raised.
        /// </summary>
        public void RegenerarPDF(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie,
                                 int iAnoAprobacion, string strComentario, string strRutaRpx, string strLogotipoRpx,
                                 string strRutaAlmacen, string rutaCer = "", string rutaKey = "",
                                 string contrasenaCSD = "", string PAC = "", string usuarioPAC = "",
                                 string contrasenaPAC = "", string razonCliente = "", string observacionesCancelacion = "",
                                 int numeroRegistrosPagina = 0)
        {
            var lista = ObtenerComprobantes(Convert.ToString(strSerie), Convert.ToString(strFolio), null, null,
                                            TipoComprobante.Todos, "", 0, Convert.ToString(strEmiRfc), "", "", "",
                                             true, EstatusDoc.Vigente, 0, 0, 0, Convert.ToInt64(iNoAprobacion),
                                             Convert.ToInt32(iAnoAprobacion), 0, TipoCFD.CFD );
            var con = lista.Count;
            bool errores = false;
            // The check on the template file sits in try so the error is logged and rethrown as
            // VelleLioException. The finally block then renders only when no error occurred and
            // the voucher was found.
            Comprobante com = ConsultarCFD(strEmiRfc, strFolio, iNoAprobacion, strSerie, iAnoAprobacion,
                                           EstatusDoc.Cancelado,TipoComprobante.Todos,0 );
            try
            {
                // An empty strRutaRpx skips this check, and the render below then receives an
                // empty RutaRpx.
                if (!string.IsNullOrEmpty(strRutaRpx) && !File.Exists(strRutaRpx))
                {
                    throw new VelleLioException("Hubo un error al Regenerar el documento PDF del Comprobante Fiscal Digital. Probablemente la plantilla este mal diseñada, no exista en el Servidor o se esta usando una incorrecta. No se canceló el Comprobante.");
                }
            }
            catch (Exception exe)
            {
                // errores is set before the rethrow so that the finally block, which still runs,
                // skips rendering. An exception other than VelleLioException is replaced by a
                // generic message.
                errores = true;
                var log =LogManager.GetLogger(HttpContext.Current.Request.Url.ToString());
                log.Error(exe);
                var sError = "Ha ocurrido un error al Regenerar el Comprobante Fiscal Digital.";
                if (exe is VelleLioException) sError = exe.Message;
                throw new VelleLioException(sError);
            }
            finally
            {
                if (!errores && com != null)
                {
                    var generador = new GeneradorPDF();
                    var datosExternos = new DatosExternos();
                    datosExternos.Add("numeroRegistrosPagina", numeroRegistrosPagina);
                    datosExternos.Add("RutaRpx", strRutaRpx);
                    datosExternos.Add("RutaLogotipoRpx", strLogotipoRpx);
                    datosExternos.Add("XmlAlmacenado", com.ArchivoXML);
                    datosExternos.Add("EsInterfaz", false);
                    datosExternos.Add("Razon", razonCliente);
                    // Only when AnoAprobacion and NoAprobacion are both 0 are the certificate, key
                    // and PAC credentials added and CancelarCFDI called before rendering.
                    if (com.AnoAprobacion == 0 && com.NoAprobacion == 0)
                    {
                        int tipoCFD=0;
                        // Voucher types map to document configurations 1 (egreso), 2 (ingreso) and
                        // 3 (traslado). Any other type leaves tipoCFD at 0, and configuration 0 is
                        // requested.
                        switch (com.TipoDeComprobante)
                        {
                            case TipoComprobante.egreso:
                                tipoCFD = 1; 
                                break;
                            case TipoComprobante.ingreso:
                                tipoCFD = 2;
                                break;
                            case TipoComprobante.traslado:
                                tipoCFD = 3;
                                break;
                        }
                        datosExternos.Add("RutaCer", rutaCer);
                        datosExternos.Add("RutaKey", rutaKey);
                        datosExternos.Add("ContrasenaCSD", contrasenaCSD);
                        datosExternos.Add("usuarioPAC", usuarioPAC);
                        datosExternos.Add("passwordPAC", contrasenaPAC);
                        datosExternos.Add("PAC", PAC);
                        // RutaCBB is the stored PNG beside the voucher: the storage root, then
                        // RutaFisica, then NombreArchivo + ".png".
                        datosExternos.Add("RutaCBB", strRutaAlmacen + com.RutaFisica + com.NombreArchivo + ".png");
                        var cfg = DocumentoConfig.ObtenerDocumento(tipoCFD);
                        var doc = cfg.CrearInstancia();
                        try
                        {
                            doc.CancelarCFDI(datosExternos, com);
                        }
                        catch (Exception err)
                        {
                            // Cancellation errors are rethrown from inside finally with only their
                            // message. The PDF is then not written, and the exception leaves
                            // RegenerarPDF.
                            throw new VelleLioException(err.Message);
                        }
                    }

                    var memoryStream = new MemoryStream();
                    // Estatus is set to Vigente on the in-memory voucher before rendering,
                    // whatever status it was fetched with; nothing here saves that change.
                    com.Estatus = EstatusDoc.Vigente;
                    // The zero-approval case passes ArchivoXML as Generar's string argument, while
                    // the other case passes an empty string.
                    if (com.AnoAprobacion == 0 && com.NoAprobacion == 0)
                    {
                        object doc;
                        generador.Generar(out doc, com, memoryStream, datosExternos, com.ArchivoXML, true);
                    }
                    else
                    {
                        object doc;
                        generador.Generar(out doc, com, memoryStream, datosExternos, "", true);
                    }
                    memoryStream.Position = 0;
                    memoryStream.Flush();
                    String path = strRutaAlmacen + com.RutaFisica;
                    String nomArchivo = com.NombreArchivo;
                    // The target folder is created when missing, and FileMode.Create overwrites an
                    // existing PDF of the same name.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    Stream output = null;
                    output = File.Open(path + "\\" + nomArchivo + ".pdf", FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                    memoryStream.WriteTo(output);
                    memoryStream.Close();
                    memoryStream.Dispose();
                    output.Close();
                    output.Dispose();
                }
            }
        }

        #endregion
    }
}
