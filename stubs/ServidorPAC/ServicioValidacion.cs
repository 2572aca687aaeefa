// Stand-in for the services that check a CFD, which can't be had here: the validation web service
// (ValidationCFD.asmx, the SOAP shapes of 003's WSVAL client) and the SAT's validation page
// (Sicofi.ValidacionCFD/ValidacionUnitaria.aspx, the table layout 003's Externo reads). Both answer from what the SAT
// would know: the certificates (CSD) and the approved folio ranges registered here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Xsl;

namespace ServidorPAC
{
    public class CertificadoSAT
    {
        public string NoCertificado, Rfc, Estado;
        public DateTime Desde, Hasta;
    }

    public class FoliosAprobados
    {
        public string Rfc, Serie;
        public long Desde, Hasta, NoAprobacion;
        public int AnoAprobacion;
    }

    public class ServicioValidacion
    {
        public static readonly XNamespace Tempuri = "http://tempuri.org/";
        public const string RutaPagina = "/Sicofi.ValidacionCFD/ValidacionUnitaria.aspx";
        private static readonly XNamespace Cfd = "http://www.sat.gob.mx/cfd/2";

        private readonly Servidor _servidor;
        private readonly List<CertificadoSAT> _certificados = new List<CertificadoSAT>();
        private readonly List<FoliosAprobados> _folios = new List<FoliosAprobados>();
        private readonly XslCompiledTransform _cadenaCfd = Hoja("cadenaoriginal_2_2.xslt");
        private readonly XslCompiledTransform _cadenaCfdi = Hoja("cadenaoriginal_3_2.xslt");
        private readonly XmlSchemaSet _esquemas = new XmlSchemaSet();

        public ServicioValidacion(Servidor servidor)
        {
            _servidor = servidor;
            foreach (var esquema in new[] { "cfdv22.xsd", "cfdv32.xsd" })
                using (var xsd = Recurso(esquema)) _esquemas.Add(null, XmlReader.Create(xsd));
        }

        private static Stream Recurso(string nombre)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("ServidorPAC." + nombre);
        }

        /// <summary>The stylesheets import each other by file name; the names resolve to this program's resources.</summary>
        private class Resolutor : XmlUrlResolver
        {
            public override object GetEntity(Uri uri, string rol, Type tipo) { return Recurso(uri.Segments.Last()); }
        }

        private static XslCompiledTransform Hoja(string nombre)
        {
            var hoja = new XslCompiledTransform();
            hoja.Load(nombre, XsltSettings.Default, new Resolutor());
            return hoja;
        }

        public void Registrar()
        {
            _servidor.Operacion(Tempuri + "ValidarComprobante", ValidarComprobante);
            _servidor.Operacion(Tempuri + "ValidarComprobanteUnitario", ValidarComprobanteUnitario);
            _servidor.Pagina(RutaPagina, PaginaSAT);
        }

        /// <summary>A CSD the SAT issued; estado A (active), C (cancelled) or R (revoked).</summary>
        public void AgregarCertificado(string rutaCer, string estado = "A")
        {
            var cer = new X509Certificate2(rutaCer);
            lock (_certificados)
                _certificados.Add(new CertificadoSAT
                {
                    NoCertificado = Encoding.ASCII.GetString(cer.GetSerialNumber().Reverse().ToArray()),
                    Rfc = Timbrador.RfcDelCertificado(cer), Desde = cer.NotBefore, Hasta = cer.NotAfter, Estado = estado
                });
        }

        /// <summary>A range of folios the SAT approved to an issuer for printed or digital CFDs.</summary>
        public void AgregarFolios(string rfc, string serie, long desde, long hasta, long noAprobacion, int anoAprobacion)
        {
            lock (_folios)
                _folios.Add(new FoliosAprobados { Rfc = rfc, Serie = serie ?? "", Desde = desde, Hasta = hasta, NoAprobacion = noAprobacion, AnoAprobacion = anoAprobacion });
        }

        private CertificadoSAT Certificado(string noCertificado, string rfc)
        {
            lock (_certificados)
                return _certificados.FirstOrDefault(c => c.NoCertificado == noCertificado && string.Equals(c.Rfc, rfc, StringComparison.OrdinalIgnoreCase));
        }

        private FoliosAprobados Folios(string rfc, string serie, long folio)
        {
            lock (_folios)
                return _folios.FirstOrDefault(f => string.Equals(f.Rfc, rfc, StringComparison.OrdinalIgnoreCase) && f.Serie == (serie ?? "") && folio >= f.Desde && folio <= f.Hasta);
        }

        /// <summary>
        /// The checks of one document, in the order the client's ResultadoValicacionXML declares them: folio, approval,
        /// certificate number, certificate dates, schema (with the cadena and the seal), certificate status.
        /// </summary>
        private XElement Resultado(string archivo, string rfc, string serie, string folio, long noAprobacion, int anoAprobacion,
            string noCertificado, DateTime fecha, bool esCfd, bool esquema, string mensaje)
        {
            long numero;
            var folios = esCfd && long.TryParse(folio, out numero) ? Folios(rfc, serie, numero) : null;
            var certificado = Certificado(noCertificado, rfc);
            return new XElement(Tempuri + "ResultadoValicacionXML",
                Servidor.Campos(Tempuri, "NombreArchivo", archivo),
                new XElement(Tempuri + "SerieFolio", !esCfd || folios != null ? "true" : "false"),
                new XElement(Tempuri + "NoAnioAprobacion", !esCfd || folios != null && folios.NoAprobacion == noAprobacion && folios.AnoAprobacion == anoAprobacion ? "true" : "false"),
                new XElement(Tempuri + "NoCertificado", certificado != null ? "true" : "false"),
                new XElement(Tempuri + "FechaEmisionCertificado", certificado != null && fecha >= certificado.Desde && fecha <= certificado.Hasta ? "true" : "false"),
                new XElement(Tempuri + "Schema", esquema ? "true" : "false"),
                Servidor.Campos(Tempuri, "EstatusCertificado", certificado == null ? null : certificado.Estado, "SchemaMessage", mensaje),
                new XElement(Tempuri + "TipoComprobante", esCfd ? "CFD" : "CFDI"),
                Servidor.Campos(Tempuri, "RFCEmisor", rfc));
        }

        private void Autenticar(XElement op)
        {
            if (!_servidor.CuentaValida(Servidor.Valor(op, "usuario"), Servidor.Valor(op, "password")))
                throw new InvalidOperationException("Usuario o contraseña inválidos.");
        }

        /// <summary>Each XML of the zip: its schema, its cadena original and seal against its certificate, and the SAT's data.</summary>
        private XElement ValidarComprobante(XElement op)
        {
            Autenticar(op);
            var cfds = new List<XElement>();
            var cfdis = new List<XElement>();
            var errores = new List<XElement>();
            ZipArchive zip;
            try { zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(Servidor.Valor(op, "zipXML") ?? ""))); }
            catch (Exception) { throw new InvalidOperationException("El archivo recibido no es un zip válido."); }
            using (zip)
                foreach (var entrada in zip.Entries.Where(e => e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
                {
                    string xml;
                    using (var lector = new StreamReader(entrada.Open(), Encoding.UTF8)) xml = lector.ReadToEnd();
                    XmlDocument doc;
                    try { doc = new XmlDocument { XmlResolver = null }; doc.LoadXml(xml); }
                    catch (XmlException ex)
                    {
                        errores.Add(new XElement(Tempuri + "ResultadoValicacionXML", Servidor.Campos(Tempuri, "NombreArchivo", entrada.Name),
                            new XElement(Tempuri + "SerieFolio", "false"), new XElement(Tempuri + "NoAnioAprobacion", "false"), new XElement(Tempuri + "NoCertificado", "false"),
                            new XElement(Tempuri + "FechaEmisionCertificado", "false"), new XElement(Tempuri + "Schema", "false"),
                            new XElement(Tempuri + "SchemaMessage", "XML mal formado: " + ex.Message), new XElement(Tempuri + "TipoComprobante", "CFD")));
                        continue;
                    }
                    var raiz = doc.DocumentElement;
                    bool esCfd = raiz.NamespaceURI == Cfd.NamespaceName;
                    var emisor = raiz.SelectSingleNode("*[local-name()='Emisor']") as XmlElement;
                    DateTime fecha;
                    DateTime.TryParse(raiz.GetAttribute("fecha"), CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha);
                    string mensaje;
                    bool valido = Revisar(doc, xml, esCfd, fecha, out mensaje);
                    long noAprobacion;
                    int anoAprobacion;
                    long.TryParse(raiz.GetAttribute("noAprobacion"), out noAprobacion);
                    int.TryParse(raiz.GetAttribute("anoAprobacion"), out anoAprobacion);
                    (esCfd ? cfds : cfdis).Add(Resultado(entrada.Name, emisor == null ? null : emisor.GetAttribute("rfc"), raiz.GetAttribute("serie"),
                        raiz.GetAttribute("folio"), noAprobacion, anoAprobacion, raiz.GetAttribute("noCertificado"), fecha, esCfd, valido, mensaje));
                }
            return new XElement(Tempuri + "ValidarComprobanteResponse", new XElement(Tempuri + "ValidarComprobanteResult",
                new XElement(Tempuri + "Estatus", errores.Count == 0 ? 1 : 0), new XElement(Tempuri + "Mensaje", (cfds.Count + cfdis.Count) + " comprobantes revisados."),
                new XElement(Tempuri + "ResultadosCFDs", cfds), new XElement(Tempuri + "ResultadosCFDIs", cfdis), new XElement(Tempuri + "ResultadosError", errores)));
        }

        /// <summary>
        /// The schema (a CFD's without its namespace declarations, as its schema here has no target namespace), then the
        /// seal over the cadena original (RSA-MD5 up to 2010, RSA-SHA1 after).
        /// </summary>
        private bool Revisar(XmlDocument doc, string xml, bool esCfd, DateTime fecha, out string mensaje)
        {
            if (esCfd) xml = System.Text.RegularExpressions.Regex.Replace(xml, "\\s(xmlns|xsi)(:[\\w.-]+)?=\"[^\"]*\"", "");
            var errores = new List<string>();
            var ajustes = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = _esquemas };
            ajustes.ValidationEventHandler += (s, e) => errores.Add(e.Message);
            using (var lector = XmlReader.Create(new StringReader(xml), ajustes))
                while (lector.Read()) { }
            if (errores.Count > 0)
            {
                mensaje = "El comprobante no cumple con el esquema: " + errores[0];
                return false;
            }
            var cadena = new StringWriter();
            (esCfd ? _cadenaCfd : _cadenaCfdi).Transform(doc, null, cadena);
            bool sello;
            try
            {
                var certificado = new X509Certificate2(Convert.FromBase64String(doc.DocumentElement.GetAttribute("certificado")));
                sello = ((RSACryptoServiceProvider)certificado.PublicKey.Key).VerifyData(Encoding.UTF8.GetBytes(cadena.ToString()),
                    fecha.Year <= 2010 ? (object)new MD5CryptoServiceProvider() : new SHA1CryptoServiceProvider(),
                    Convert.FromBase64String(doc.DocumentElement.GetAttribute("sello")));
            }
            catch (Exception) { sello = false; }
            mensaje = sello ? "Estructura, cadena original y sello válidos." : "El sello no corresponde a la cadena original del comprobante.";
            return sello;
        }

        /// <summary>A printed (paper) CFD: its folio, approval and certificate against the SAT's data.</summary>
        private XElement ValidarComprobanteUnitario(XElement op)
        {
            Autenticar(op);
            var c = Servidor.Hijo(op, "comprobante");
            var resultado = Resultado(null, Servidor.Valor(c, "RFCEmisor"), Servidor.Valor(c, "Serie"), Servidor.Valor(c, "Folio"),
                long.Parse(Servidor.Valor(c, "NoAprobacion") ?? "0"), int.Parse(Servidor.Valor(c, "AnioAprobacion") ?? "0"), Servidor.Valor(c, "NoCertificado"),
                XmlConvert.ToDateTime(Servidor.Valor(c, "FechaEmision"), XmlDateTimeSerializationMode.Unspecified), true, true, null);
            return new XElement(Tempuri + "ValidarComprobanteUnitarioResponse", new XElement(Tempuri + "ValidarComprobanteUnitarioResult",
                new XElement(Tempuri + "Estatus", 1), new XElement(Tempuri + "ResultadosCFDs", resultado)));
        }

        /// <summary>
        /// The SAT's page answers a posted RFC, serie, folio and approval: the fourth table of the page holds a table with
        /// the folio's state and one with the issuer's certificates (two header rows, then number, start, end, RFC, state).
        /// </summary>
        private string PaginaSAT(NameValueCollection forma)
        {
            string rfc = forma["Txt_RFCEmi"], serie = forma["Txt_Serie"] ?? "";
            long folio, noAprobacion;
            int anoAprobacion;
            long.TryParse(forma["Txt_FolComp"], out folio);
            long.TryParse(forma["Txt_NumApro"], out noAprobacion);
            int.TryParse(forma["Txt_AnoApro"], out anoAprobacion);
            var folios = Folios(rfc, serie, folio);
            bool registrado = folios != null && folios.NoAprobacion == noAprobacion && folios.AnoAprobacion == anoAprobacion;
            var html = new StringBuilder("<html><body>")
                .Append("<table><tr><td>Servicio de Administración Tributaria</td></tr></table>")
                .Append("<table><tr><td>Verificación de comprobantes fiscales digitales</td></tr></table>")
                .AppendFormat("<table><tr><td>RFC {0}, serie {1}, folio {2}, aprobación {3} de {4}</td></tr></table>", Html(rfc), Html(serie), folio, noAprobacion, anoAprobacion)
                .Append("<table><tr><td><table><tr><td><font>")
                .Append(registrado ? "El folio verificado se encuentra registrado en los controles del SAT." : "El folio verificado no fue asignado al contribuyente.")
                .Append("</font></td></tr></table></td></tr><tr><td><table>")
                .Append("<tr><td><font>Certificados de sello digital del contribuyente</font></td></tr>")
                .Append("<tr><td><font>No. de serie</font></td><td><font>Inicio</font></td><td><font>Fin</font></td><td><font>RFC</font></td><td><font>Estado</font></td></tr>");
            lock (_certificados)
                foreach (var c in _certificados.Where(c => string.Equals(c.Rfc, rfc, StringComparison.OrdinalIgnoreCase)))
                    html.AppendFormat(CultureInfo.InvariantCulture, "<tr><td><font>{0}</font></td><td><font>{1:yyyy-MM-dd HH:mm:ss}</font></td><td><font>{2:yyyy-MM-dd HH:mm:ss}</font></td><td><font>{3}</font></td><td><font>{4}</font></td></tr>",
                        c.NoCertificado, c.Desde, c.Hasta, c.Rfc, c.Estado == "A" ? "Activo" : c.Estado == "C" ? "Cancelado" : "Revocado");
            return html.Append("</table></td></tr></table></body></html>").ToString();
        }

        private static string Html(string texto) { return System.Net.WebUtility.HtmlEncode(texto ?? ""); }
    }
}
