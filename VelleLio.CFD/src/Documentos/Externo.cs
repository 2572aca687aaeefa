using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Web;
using MessagingToolkit.QRCode.Codec;
using System.Security.Cryptography.X509Certificates;

using VelleLio.CFD.Documentos;
using VelleLio.CFD.Generadores;
using VelleLio.CFD.Core;
using System.Net;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using log4net;


namespace VelleLio.CFD.Documentos
{
    /// <summary>
    /// Checks an invoice received from an external supplier. Each failed check is recorded as a
    /// false flag in _oDatosExternos, and PostGuardaDocumento reads those flags to decide whether
    /// the document becomes Vigente.
    /// </summary>
    public class Externo : ComprobanteFiscalBase
    {
        /// <summary>
        /// Carga el docmento XML externo para removerle el namespace de addenda que pudiera
        /// traer. Esto es para poder validar el XSD posteriormente
        /// </summary>
        /// <param name="oldDom"></param>
        /// <returns></returns>
        private XmlDocument StripDocumentAddendaNamespace(XmlDocument oldDom)
        {
            // The Addenda is removed first because its elements can use namespaces that the schema
            // check would reject.
            XmlNode oAddenda = oldDom.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Addenda']");
            if (oAddenda != null)
                oldDom.DocumentElement.RemoveChild(oAddenda);

            XmlDocument tmp = new XmlDocument();
            string[] badAttributes = new string[] { "xmlns", "xsi" };
            string x = oldDom.OuterXml;
            foreach (string s in badAttributes)
            {
                // Matches an attribute whose name starts with the prefix, up to and including its
                // quoted value, for example xmlns:xsi="..". Because of IgnoreCase it also matches
                // any other attribute whose name starts with these letters.
                const string pattern = @"({0}:?[^=]*=[""][^""]*[""])";
                string oldLine = String.Format(pattern, s);
                x = Regex.Replace(x, oldLine, "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            }
            // Re-parsing gives a document with no namespace declarations. That is why the XPath
            // queries below match on local-name().
            tmp.LoadXml(x);
            return tmp;
        }

        private class CertificadoSAT
        {
            public string NoSerie;
            public DateTime VigenciaInicial;
            public DateTime VigenciaFinal;
            public string Rfc;
            public string Estado;
        }

        /// <summary>
        /// Valida una Factura Electrónica emitida por un proveedor externo.
        /// </summary>
        protected override void PreGuardaDocumento()
        {
            // The base checks run first, before any of the external checks below.
            base.PreGuardaDocumento();

            //Verificamos la estructura, pero sólo si la raíz del documento es el Comprobante.

            string xml = _oDatosExternos["XMLRecibido"].ToString();
            string xmlOut;

            XmlDocument xdXML = new XmlDocument();
            // Malformed XML throws here, before any flag is recorded.
            xdXML.LoadXml(xml);
            xdXML = StripDocumentAddendaNamespace(xdXML);

            XmlElement root = xdXML.DocumentElement;
            // The schema check runs only when the root is Comprobante. With any other root, no
            // EstructuraValida flag is added.
            if (root.LocalName.Equals("Comprobante"))
            {
                xmlOut = root.OuterXml;

                MemoryStream stream = new MemoryStream();
                GeneradorXML oGenerador = new GeneradorXML();
                try
                {
                    // Only CFDException is treated as a schema failure. Any other exception
                    // propagates out of the method.
                    oGenerador.Validar(xmlOut, stream, true);
                }
                catch (CFDException)
                {
                    //Si no valida el Schema mostramos aviso de que la estructura no es válida
                    _oDatosExternos.Add("EstructuraValida", false);
                }

                stream.Close();
                stream.Flush();
                stream = null;
                oGenerador = null;
            }

            // Generamos la cadena original
            string sValue = "";
            // These reads throw if Emisor, Receptor or a required attribute is missing. Only serie
            // is optional and defaults to empty.
            string rfcEmisor = xdXML.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Emisor']").Attributes["rfc"].Value;
            string rfcReceptor = xdXML.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Receptor']").Attributes["rfc"].Value;
            DateTime fecha = DateTime.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["fecha"].Value);
            string strFolio = xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["folio"].Value;
            string strAnoAprob = xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["anoAprobacion"].Value;
            string noAprobacion = xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["noAprobacion"].Value;
            string strSerie = xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"] != null ? xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"].Value : "";
            string noCertificado = xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["noCertificado"].Value;

            DateTime? dtRes;
            dtRes = null;
            // The cadena original is built from the original received string, not from the
            // stripped document.
            GenerarCadenaOriginal(xml, ref sValue, ref dtRes, EnumTipoComprobanteEmitir.CFD, false);
            // An empty result means the cadena original could not be generated.
            if (string.IsNullOrEmpty(sValue))
            {
                _oDatosExternos.Add("CadenaOriginalValida", false);
            }

            xdXML = null;

            //Validamos páginas 4 y 5 del SAT, y verificamos Aprobación y certificado.

            ValidaFolioCertificado(rfcEmisor, strSerie, strFolio, noAprobacion, strAnoAprob, noCertificado,
                                            fecha, _oDatosExternos);
        }

        /// <summary>
        /// Valida el folio de la factura contra la página 4 del SAT, 
        /// luego valida el certificado registraco contra la página 5 del
        /// SAT establecida como se indica en su FAQ
        /// </summary>
        /// <param name="rfcEmisor"></param>
        /// <param name="strSerie"></param>
        /// <param name="strFolio"></param>
        /// <param name="strNoAprobacion"></param>
        /// <param name="strAnoAprobacion"></param>
        /// <param name="strNoCertificado"></param>
        /// <param name="dtFecha"></param>
        /// <param name="datosExt"></param>
        private void ValidaFolioCertificado(string rfcEmisor, string strSerie, string strFolio, string strNoAprobacion, string strAnoAprobacion, string strNoCertificado, DateTime dtFecha
            , DatosExternos datosExt)
        {
            // Both flags start false, so they stay false unless the service response explicitly
            // confirms them.
            bool blnExisteFolio = false, blnExisteCertificado = false;
            StringBuilder strMsgError = new StringBuilder("");
            //Mediante POST enviamos los parámetros a la página del SAT
            IList<CertificadoSAT> lstCertificadosSAT;

            string strFuenteHTML;
            string posted_page_input_string = string.Empty;

            try
            {
                HttpWebRequest oRequest;
                oRequest = (HttpWebRequest)WebRequest.Create(VelleLio.CFDI.Core.ConfiguracionServicio.Direccion("CFD.ValidacionSAT",
                    "https://tramitesdigitales.sat.gob.mx/Sicofi.ValidacionCFD/ValidacionUnitaria.aspx"));
                oRequest.Method = "POST";

                // Forms are posted using an encoded format where all of the "subpostings"
                // (input field values) are concatenated in the form input1=photo&input2=photo2
               
                if(!string.IsNullOrEmpty(strSerie))
                {
                    // The serie field is left out of the form entirely when the invoice has none.
                    strSerie = "&Txt_Serie=" + Uri.EscapeDataString(strSerie);
                }
               
                // The RFC and serie values are URL encoded so that reserved characters keep the
                // posted form intact.
                posted_page_input_string = "Txt_RFCEmi=" + Uri.EscapeDataString(rfcEmisor) + strSerie + "&Txt_FolComp=" + strFolio +
                    "&Txt_NumApro=" + strNoAprobacion + "&Txt_AnoApro=" + strAnoAprobacion;

                // ContentLength is the UTF-8 byte count, matching what the writer sends.
                oRequest.ContentLength = Encoding.UTF8.GetByteCount(posted_page_input_string);
                oRequest.ContentType = "application/x-www-form-urlencoded";

                StreamWriter oStreamWriter = new StreamWriter(oRequest.GetRequestStream());
                oStreamWriter.Write(posted_page_input_string);
                oStreamWriter.Close();

                HttpWebResponse oResponse = (HttpWebResponse)oRequest.GetResponse();
                // Encoding.Default decodes the response with the machine's ANSI code page.
                StreamReader oStreamReader = new StreamReader(oResponse.GetResponseStream(), Encoding.Default);
                strFuenteHTML = oStreamReader.ReadToEnd();

                oResponse.Close();
            }
            catch (Exception loggedException)
            {
                log4net.ILog Logger = LogManager.GetLogger("VelleLio.CFD/ValidaFolioCertificado");
                // The posted form is logged next to the error so the failing query can be
                // reproduced.
                Logger.Info(posted_page_input_string);
                Logger.Error(loggedException);

                throw new CFDException("Ha ocurrido un error al hacer la validación en línea en el sitio del SAT.", 0);
            }

            // Mandamos llamar HtmlAgilityPack para parsear el HTML devuelto por el SAT.
            HtmlDocument oHTMLPagina4  = new HtmlDocument();
            oHTMLPagina4.LoadHtml(strFuenteHTML);
            // Los 2 datos que obtenemos del documento son: 1)Folio 2)Certificado. Los cuales se guardan en variables Booleanas. 

            HtmlNodeCollection hntables = oHTMLPagina4.DocumentNode.SelectNodes("//table");
            // Parsing depends on the page layout: the fourth table must hold the folio and
            // certificate sub-tables. If the page has fewer tables, this throws.
            HtmlNode table4 = hntables[3];
            HtmlNodeCollection subtables = table4.SelectNodes(".//table");

            // With no sub-tables, folio, certificate and date are all marked invalid.
            if (subtables != null)
            {
                // tabla [0] para Folio - [1] Para Certificado
                if (subtables.Count.Equals(2))
                {
                    // Tabla de Folio
                    HtmlNode hntableFolio = subtables[0];
                    if (hntableFolio.SelectSingleNode(".//tr/td/font").InnerText.IndexOf("El folio verificado se encuentra registrado") != -1)
                    {
                        blnExisteFolio = true;
                    }

                    // Tabla Certificado
                    HtmlNode hntableCertificado = subtables[1];
                    HtmlNodeCollection certificados = hntableCertificado.SelectNodes(".//tr");

                    lstCertificadosSAT = new List<CertificadoSAT>();
                    // The first two rows of the certificate table are skipped as headers.
                    for (int i = 2; i <= (certificados.Count - 1); i++)
                    {
                        HtmlNodeCollection hNodes = certificados[i].SelectNodes(".//td/font");

                        CertificadoSAT oCertificadoSAT = new CertificadoSAT()
                        {
                            NoSerie = hNodes[0].InnerText,
                            VigenciaInicial = DateTime.Parse(hNodes[1].InnerText),
                            VigenciaFinal = DateTime.Parse(hNodes[2].InnerText),
                            Rfc = hNodes[3].InnerText,
                            Estado = hNodes[4].InnerText
                        };

                        lstCertificadosSAT.Add(oCertificadoSAT);
                    }

                    foreach (CertificadoSAT oCert in lstCertificadosSAT)
                    {
                        // Only a certificate whose number matches and whose status is exactly
                        // "Activo" counts as found.
                        if (oCert.NoSerie.Equals(strNoCertificado) && oCert.Estado.Equals("Activo"))
                        {
                            // The certificate must be in force on the invoice date. Being outside
                            // that range adds a separate date flag but still counts the
                            // certificate as existing.
                            if (oCert.VigenciaInicial > dtFecha ||
                                oCert.VigenciaFinal < dtFecha)
                                datosExt.Add("FechaCertificadoValida", false);

                            blnExisteCertificado = true;
                        }
                    }
                }

                // If the sub-table count is not 2, both flags stay false, so folio and certificate
                // are marked invalid. The date flag is not set in that case.
                if (!blnExisteFolio)
                    datosExt.Add("SerieFolioValido", false);

                if (!blnExisteCertificado)
                    datosExt.Add("CertificadoValido", false);
            }
            else
            {
                datosExt.Add("SerieFolioValido", false);
                datosExt.Add("CertificadoValido", false);
                datosExt.Add("FechaCertificadoValida", false);
            }
        }

        /// <summary>
        /// Este método es para validar que el Total de la Factura sea igual a 
        /// Subtotal - Descuento + ImpTraslados - ImpRetenidos. 
        /// </summary>
        /// <param name="xdXML"></param>
        /// <returns></returns>
        private bool ValidaTotal(XmlDocument xdXML)
        {
            // Example: 100 - 10 + (16 - 0) = 106.00 must equal total. Only the computed side is
            // rounded. descuento is required, otherwise this throws.
            decimal total = decimal.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["total"].Value);
            decimal subtotal = decimal.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["subTotal"].Value);
            decimal descuento = decimal.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["descuento"].Value);
            decimal importeImpuestosT = decimal.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Impuestos']").Attributes["totalImpuestosTrasladados"].Value);
            // A missing totalImpuestosRetenidos counts as 0.
            decimal importeImpuestosR = decimal.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Impuestos']").Attributes["totalImpuestosRetenidos"] != null ?
                                xdXML.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Impuestos']").Attributes["totalImpuestosRetenidos"].Value : "0");

            return total.Equals(Math.Round((subtotal - descuento + (importeImpuestosT - importeImpuestosR)),2));

        }

        /// <summary>
        /// Este método es para validar que el importe del Subtotal sea igual a la sumatoria
        /// de todos los importes de los conceptos de la factura
        /// </summary>
        /// <param name="xdXML"></param>
        /// <returns></returns>
        private bool ValidaSubtotal(XmlDocument xdXML)
        {
            decimal subtotal = decimal.Parse(xdXML.SelectSingleNode("*[local-name()='Comprobante']").Attributes["subTotal"].Value);
            XmlNodeList xmlConceptos = xdXML.SelectNodes("*[local-name()='Comprobante']/*[local-name()='Conceptos']/*[local-name()='Concepto']");
            decimal sumatoria = 0;

            foreach (XmlNode xmlConcepto in xmlConceptos)
            {
                sumatoria += decimal.Parse(xmlConcepto.Attributes["importe"].Value);
            }

            // The sum must match exactly, with no rounding. With no Concepto elements the sum is
            // 0.
            return subtotal.Equals(sumatoria);
        }

        /// <summary>
        /// Este método es para validar que el importe de cada concepto sea igual a
        /// la cantidad por el valor unitario
        /// </summary>
        /// <param name="xdXML"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        private bool ValidaImporteConcepto(XmlDocument xdXML, ref string res)
        {
            XmlNodeList xmlConceptos = xdXML.SelectNodes("*[local-name()='Comprobante']/*[local-name()='Conceptos']/*[local-name()='Concepto']");
            StringBuilder strImportesErrores = new StringBuilder();
            decimal importe, valorUnitario, cantidad;
            bool importeOK=true;
            // cont is the 1-based position of the concept and is used in the messages.
            int cont=1;

            foreach (XmlNode xmlConcepto in xmlConceptos)
            {
                importe = decimal.Parse(xmlConcepto.Attributes["importe"].Value);
                valorUnitario = decimal.Parse(xmlConcepto.Attributes["valorUnitario"].Value);
                cantidad = decimal.Parse(xmlConcepto.Attributes["cantidad"].Value);
                // The check is exact: 3 x 1.333 = 3.999, which does not equal 4.00.
                importeOK = importe.Equals(valorUnitario * cantidad);
                if (!importeOK) strImportesErrores.Append(string.Concat("El Importe del Concepto ", cont, " no corresponde a la Cantidad por el Valor Unitario.",
                                                                        Environment.NewLine));
                cont++;
            }

            res = strImportesErrores.ToString();
            // importeOK holds only the result for the last concept. res lists every concept that
            // failed.
            return importeOK;
        }


        protected override void PostGuardaDocumento()
        {
            // The XML is stored whether or not the checks passed.
            AlmacenaXML(_oDatosExternos["XMLRecibido"].ToString(),
                            EnumTipoComprobanteEmitir.CFD, "", "");

            // Status changes to Vigente only when every flag holds. Otherwise the stored document
            // keeps its current status.
            if (_oDatosExternos.TieneCadenaOriginalValida && _oDatosExternos.TieneCertificadoValido
                && _oDatosExternos.TieneEncabezadoValido && _oDatosExternos.TieneEstandarCodificacionValida
                && _oDatosExternos.TieneEstructuraValida && _oDatosExternos.TieneFechaCertificadoValida
                && _oDatosExternos.TieneSerieFolioValido)
            {
                DocumentoBase.CambiarEstatus(this._oComprobante.Id, EstatusDoc.Vigente, "OK",
                    _oDatosExternos, this._sqlTrans);

            }
        }

    }  
}
