// Stand-in for the web services QuasaRo calls (stamping of a zipped CFDI and cancellation, verification, account),
// served by Servidor with the SOAP shapes of 013's ASMX clients; the stamping is the shared Timbrador's.
using System;
using System.Collections.Generic;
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
using System.Xml.Xsl;

namespace ServidorPAC
{
    public class ProveedorQuasaRo
    {
        public static readonly XNamespace Timbrado = "http://cfdis.mx/ws2014/";
        public static readonly XNamespace Valida = "http://cfdis.mx/ws2014/valida/";
        public static readonly XNamespace Utilerias = "http://cfdis.mx/ws2014/utilerias/";

        private readonly Servidor _servidor;
        private readonly XslCompiledTransform _cadena = new XslCompiledTransform();

        public ProveedorQuasaRo(Servidor servidor)
        {
            _servidor = servidor;
            using (var hoja = Assembly.GetExecutingAssembly().GetManifestResourceStream("ServidorPAC.cadenaoriginal_3_2.xslt"))
                _cadena.Load(XmlReader.Create(hoja));
        }

        public void Registrar()
        {
            _servidor.Operacion(Timbrado + "TimbrarZip", TimbrarZip);
            _servidor.Operacion(Timbrado + "CancelarCfdi", CancelarCfdi);
            _servidor.Operacion(Valida + "VerificaXml", VerificaXml);
            _servidor.Operacion(Valida + "VerificaQr", VerificaQr);
            _servidor.Operacion(Utilerias + "GetIdPlanTimbresRestantes", GetIdPlanTimbresRestantes);
            _servidor.Operacion(Utilerias + "GetDocumentoXml", GetDocumentoXml);
        }

        /// <summary>An ASMX answer: "...Response" holding "...Result".</summary>
        private static XElement Resultado(XName operacion, params object[] contenido)
        {
            return new XElement(operacion.Namespace + (operacion.LocalName + "Response"), new XElement(operacion.Namespace + (operacion.LocalName + "Result"), contenido));
        }

        /// <summary>A refusal, worded as an ASMX service words an exception of its own.</summary>
        private static Exception Falla(string mensaje)
        {
            return new InvalidOperationException("El servidor no puede procesar la solicitud. ---> " + mensaje);
        }

        private XElement TimbrarZip(XElement op)
        {
            string xml;
            using (var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(Servidor.Valor(op, "archivoZip") ?? ""))))
            using (var lector = new StreamReader(zip.Entries.First().Open(), Encoding.UTF8))
                xml = lector.ReadToEnd();
            var rfc = (string)XDocument.Parse(xml).Root.Element(Timbrador.Cfdi + "Emisor")?.Attribute("rfc");
            if (!_servidor.RfcRegistrado(rfc))
                throw Falla("El RFC " + rfc + " no tiene contratado el servicio de timbrado.");
            Timbrado timbrado;
            try { timbrado = _servidor.Timbrador.Timbrar(xml); }
            catch (ErrorTimbrado ex) { throw Falla(ex.Codigo + " - " + ex.Message); }
            var salida = new MemoryStream();
            using (var zip = new ZipArchive(salida, ZipArchiveMode.Create, true))
            using (var escritor = new StreamWriter(zip.CreateEntry(timbrado.Uuid + ".xml").Open(), new UTF8Encoding(false)))
                escritor.Write(timbrado.Xml);
            return Resultado(op.Name, Convert.ToBase64String(salida.ToArray()));
        }

        private XElement CancelarCfdi(XElement op)
        {
            X509Certificate2 llave;
            try { llave = new X509Certificate2(Convert.FromBase64String(Servidor.Valor(op, "llavePfx") ?? ""), Servidor.Valor(op, "password")); }
            catch (Exception ex) { throw Falla("No se pudo abrir la llave PKCS#12: " + ex.Message); }
            var rfc = Servidor.Valor(op, "rfcEmisor");
            if (!llave.HasPrivateKey || !string.Equals(Timbrador.RfcDelCertificado(llave), rfc, StringComparison.OrdinalIgnoreCase))
                throw Falla("La llave no corresponde al RFC " + rfc + ".");
            var uuid = Servidor.Valor(op, "uuid");
            int estatus = _servidor.Timbrador.Cancelar(uuid, rfc);
            if (estatus != 201 && estatus != 202)
                throw Falla(ProveedorFD.MensajeCancelacion(estatus));
            var acuse = new XElement("Acuse", new XAttribute("Fecha", ProveedorFD.Fecha(DateTime.Now)), new XAttribute("RfcEmisor", rfc),
                new XElement("Folios", new XElement("UUID", uuid), new XElement("EstatusUUID", estatus)));
            return Resultado(op.Name, new XElement(Timbrado + "Acuse", acuse.ToString(SaveOptions.DisableFormatting)));
        }

        private XElement VerificaXml(XElement op)
        {
            var xml = Encoding.UTF8.GetString(Convert.FromBase64String(Servidor.Valor(op, "xml") ?? "")).TrimStart('\uFEFF');
            bool selloCfd = false, selloSat = false;
            string mensaje, uuid = null, rfcEmisor = null, rfcReceptor = null;
            decimal total = 0;
            try
            {
                var doc = XDocument.Parse(xml);
                var comprobante = doc.Root;
                rfcEmisor = (string)comprobante.Element(Timbrador.Cfdi + "Emisor")?.Attribute("rfc");
                rfcReceptor = (string)comprobante.Element(Timbrador.Cfdi + "Receptor")?.Attribute("rfc");
                total = decimal.Parse((string)comprobante.Attribute("total") ?? "0", CultureInfo.InvariantCulture);
                var certificado = new X509Certificate2(Convert.FromBase64String((string)comprobante.Attribute("certificado")));
                var cadena = new StringWriter();
                _cadena.Transform(new XmlDocument { InnerXml = xml }, null, cadena);
                selloCfd = ((RSACryptoServiceProvider)certificado.PublicKey.Key).VerifyData(Encoding.UTF8.GetBytes(cadena.ToString()),
                    new SHA1CryptoServiceProvider(), Convert.FromBase64String((string)comprobante.Attribute("sello")));
                var tfd = doc.Descendants(Timbrador.Tfd + "TimbreFiscalDigital").FirstOrDefault();
                if (tfd != null)
                {
                    uuid = (string)tfd.Attribute("UUID");
                    selloSat = _servidor.Timbrador.Buscar(uuid) != null && _servidor.Timbrador.VerificarSelloSAT(Timbrador.CadenaTimbre((string)tfd.Attribute("version"),
                        uuid, (string)tfd.Attribute("FechaTimbrado"), (string)tfd.Attribute("selloCFD"), (string)tfd.Attribute("noCertificadoSAT")), (string)tfd.Attribute("selloSAT"));
                }
                mensaje = !selloCfd ? "El sello del emisor no corresponde al documento." :
                          tfd == null ? "El documento no está timbrado." :
                          !selloSat ? "El timbre fiscal digital no es válido." : "Documento válido.";
            }
            catch (Exception ex)
            {
                mensaje = "El documento no es un CFDI válido: " + ex.Message;
            }
            return Resultado(op.Name, Servidor.Campos(Valida, "EsValido", selloCfd && selloSat ? "true" : "false", "Mensaje", mensaje, "Uuid", uuid,
                "RfcEmisor", rfcEmisor, "RfcReceptor", rfcReceptor, "Total", total.ToString(CultureInfo.InvariantCulture),
                "SelloCfdValido", selloCfd ? "true" : "false", "SelloSatValido", selloSat ? "true" : "false"));
        }

        /// <summary>The state of the document the CBB names (?re=..&amp;rr=..&amp;tt=..&amp;id=..).</summary>
        private XElement VerificaQr(XElement op)
        {
            var campos = (Servidor.Valor(op, "cadenaQr") ?? "").TrimStart('?').Split('&')
                .Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
            Func<string, string> campo = nombre => campos.ContainsKey(nombre) ? campos[nombre] : null;
            var timbrado = _servidor.Timbrador.Buscar(campo("id"));
            decimal total;
            string estado = timbrado == null || timbrado.RfcEmisor != campo("re") || timbrado.RfcReceptor != campo("rr") ||
                            !decimal.TryParse(campo("tt"), NumberStyles.Number, CultureInfo.InvariantCulture, out total) || total != timbrado.Total
                ? "No Encontrado" : timbrado.FechaCancelacion != null ? "Cancelado" : "Vigente";
            return Resultado(op.Name, estado);
        }

        private XElement GetIdPlanTimbresRestantes(XElement op)
        {
            var rfc = Servidor.Valor(op, "rfc");
            if (!_servidor.RfcRegistrado(rfc)) return Resultado(op.Name, "-1|0");
            int usados = _servidor.Timbrador.Timbrados.Count(t => string.Equals(t.RfcEmisor, rfc, StringComparison.OrdinalIgnoreCase));
            return Resultado(op.Name, "2|" + (_servidor.TimbresContratados - usados));
        }

        private XElement GetDocumentoXml(XElement op)
        {
            var timbrado = _servidor.Timbrador.Buscar(Servidor.Valor(op, "uuid"));
            if (timbrado == null || timbrado.RfcEmisor != Servidor.Valor(op, "rfcEmisor") || timbrado.RfcReceptor != Servidor.Valor(op, "rfcReceptor"))
                return new XElement(op.Name.Namespace + (op.Name.LocalName + "Response"));
            return Resultado(op.Name, Convert.ToBase64String(Encoding.UTF8.GetBytes(timbrado.Xml)));
        }
    }
}
