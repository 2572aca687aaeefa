// Stand-in for the stamping providers (PACs), which can't be had here: the stamping every provider does, shared by
// the SOAP services this program serves. It checks a CFDI 3.2, adds a TimbreFiscalDigital 1.0 sealed with a key
// pair of its own, and keeps what it stamped in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;

namespace ServidorPAC
{
    /// <summary>A refusal, with the SAT's validation code (301 malformed XML, 302 seal, 303 issuer, ...).</summary>
    public class ErrorTimbrado : Exception
    {
        public ErrorTimbrado(int codigo, string mensaje) : base(mensaje) { Codigo = codigo; }
        public int Codigo { get; private set; }
    }

    public class Timbrado
    {
        public string Uuid, RfcEmisor, NombreEmisor, RfcReceptor, NombreReceptor, Serie, Folio, SelloCFD, SelloSAT, Cadena, Xml;
        public decimal Total;
        public DateTime FechaEmision, FechaTimbrado;
        public DateTime? FechaCancelacion;
    }

    public class Timbrador
    {
        public static readonly XNamespace Cfdi = "http://www.sat.gob.mx/cfd/3";
        public static readonly XNamespace Tfd = "http://www.sat.gob.mx/TimbreFiscalDigital";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly RSACryptoServiceProvider _llave = new RSACryptoServiceProvider(2048);
        private readonly List<Timbrado> _timbrados = new List<Timbrado>();

        public string NoCertificadoSAT { get; set; } = "20001000000300022323";

        /// <summary>The public half of the key that signs selloSAT.</summary>
        public RSAParameters LlavePublica { get { return _llave.ExportParameters(false); } }

        public IList<Timbrado> Timbrados { get { lock (_timbrados) return _timbrados.ToList(); } }

        public Timbrado Buscar(string uuid)
        {
            lock (_timbrados) return _timbrados.FirstOrDefault(t => string.Equals(t.Uuid, uuid, StringComparison.OrdinalIgnoreCase));
        }

        public static string CadenaTimbre(string version, string uuid, string fecha, string selloCFD, string noCertificadoSAT)
        {
            return "||" + version + "|" + uuid + "|" + fecha + "|" + selloCFD + "|" + noCertificadoSAT + "||";
        }

        /// <summary>Checks the document the way a provider does and returns it with its stamp.</summary>
        public Timbrado Timbrar(string xml)
        {
            XDocument doc;
            try { doc = XDocument.Parse(xml, LoadOptions.PreserveWhitespace); }
            catch (Exception ex) { throw new ErrorTimbrado(301, "XML mal formado: " + ex.Message); }
            var comprobante = doc.Root;
            if (comprobante == null || comprobante.Name != Cfdi + "Comprobante" || (string)comprobante.Attribute("version") != "3.2")
                throw new ErrorTimbrado(301, "XML mal formado: no es un CFDI versión 3.2.");
            var emisor = comprobante.Element(Cfdi + "Emisor");
            var receptor = comprobante.Element(Cfdi + "Receptor");
            if (emisor == null || receptor == null || string.IsNullOrEmpty((string)emisor.Attribute("rfc")))
                throw new ErrorTimbrado(301, "XML mal formado: faltan el emisor o el receptor.");

            var complemento = comprobante.Element(Cfdi + "Complemento");
            var previo = complemento == null ? null : complemento.Element(Tfd + "TimbreFiscalDigital");
            if (previo != null)
                throw new ErrorTimbrado(307, "El CFDI contiene un timbre previo.");

            var sello = (string)comprobante.Attribute("sello");
            try { Convert.FromBase64String(sello ?? ""); }
            catch (FormatException) { sello = null; }
            if (string.IsNullOrEmpty(sello))
                throw new ErrorTimbrado(302, "Sello mal formado o inválido.");

            X509Certificate2 certificado;
            try { certificado = new X509Certificate2(Convert.FromBase64String((string)comprobante.Attribute("certificado") ?? "")); }
            catch (Exception) { throw new ErrorTimbrado(308, "Certificado no expedido por el SAT."); }
            var rfcCertificado = RfcDelCertificado(certificado);
            if (!string.Equals(rfcCertificado, (string)emisor.Attribute("rfc"), StringComparison.OrdinalIgnoreCase))
                throw new ErrorTimbrado(303, "Sello no corresponde a emisor.");

            DateTime fecha;
            if (!DateTime.TryParseExact((string)comprobante.Attribute("fecha"), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha))
                throw new ErrorTimbrado(301, "XML mal formado: fecha inválida.");
            if (fecha < certificado.NotBefore || fecha > certificado.NotAfter)
                throw new ErrorTimbrado(305, "La fecha de emisión no está dentro de la vigencia del CSD del Emisor.");
            if (fecha > DateTime.Now.AddMinutes(10) || fecha < DateTime.Now.AddHours(-72))
                throw new ErrorTimbrado(401, "Fecha y hora de generación fuera de rango.");

            var timbrado = new Timbrado
            {
                Uuid = Guid.NewGuid().ToString().ToUpperInvariant(),
                FechaTimbrado = DateTime.Now,
                SelloCFD = sello,
                RfcEmisor = (string)emisor.Attribute("rfc"),
                NombreEmisor = (string)emisor.Attribute("nombre"),
                RfcReceptor = (string)receptor.Attribute("rfc"),
                NombreReceptor = (string)receptor.Attribute("nombre"),
                Serie = (string)comprobante.Attribute("serie"),
                Folio = (string)comprobante.Attribute("folio"),
                Total = decimal.Parse((string)comprobante.Attribute("total") ?? "0", CultureInfo.InvariantCulture),
                FechaEmision = fecha
            };
            var fechaTimbrado = timbrado.FechaTimbrado.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            timbrado.Cadena = CadenaTimbre("1.0", timbrado.Uuid, fechaTimbrado, sello, NoCertificadoSAT);
            lock (_llave)
                timbrado.SelloSAT = Convert.ToBase64String(_llave.SignData(Encoding.UTF8.GetBytes(timbrado.Cadena), new SHA1CryptoServiceProvider()));

            var tfd = new XElement(Tfd + "TimbreFiscalDigital",
                new XAttribute(XNamespace.Xmlns + "tfd", Tfd.NamespaceName),
                new XAttribute(Xsi + "schemaLocation", "http://www.sat.gob.mx/TimbreFiscalDigital http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd"),
                new XAttribute("version", "1.0"), new XAttribute("UUID", timbrado.Uuid), new XAttribute("FechaTimbrado", fechaTimbrado),
                new XAttribute("selloCFD", sello), new XAttribute("noCertificadoSAT", NoCertificadoSAT), new XAttribute("selloSAT", timbrado.SelloSAT));
            if (complemento == null)
            {
                complemento = new XElement(Cfdi + "Complemento");
                var addenda = comprobante.Element(Cfdi + "Addenda");
                if (addenda != null) addenda.AddBeforeSelf(complemento); else comprobante.Add(complemento);
            }
            complemento.Add(tfd);
            timbrado.Xml = doc.Declaration != null ? doc.Declaration + doc.ToString(SaveOptions.DisableFormatting) : doc.ToString(SaveOptions.DisableFormatting);
            lock (_timbrados) _timbrados.Add(timbrado);
            return timbrado;
        }

        /// <summary>Checks a stamp this server made: its cadena signed with its key.</summary>
        public bool VerificarSelloSAT(string cadena, string selloSAT)
        {
            lock (_llave)
                return _llave.VerifyData(Encoding.UTF8.GetBytes(cadena), new SHA1CryptoServiceProvider(), Convert.FromBase64String(selloSAT));
        }

        /// <summary>
        /// Cancels a document it stamped for that issuer: 201 cancelled, 202 already cancelled, 203 another issuer's,
        /// 205 unknown.
        /// </summary>
        public int Cancelar(string uuid, string rfcEmisor)
        {
            var timbrado = Buscar(uuid);
            if (timbrado == null) return 205;
            if (!string.Equals(timbrado.RfcEmisor, rfcEmisor, StringComparison.OrdinalIgnoreCase)) return 203;
            lock (_timbrados)
            {
                if (timbrado.FechaCancelacion != null) return 202;
                timbrado.FechaCancelacion = DateTime.Now;
            }
            return 201;
        }

        /// <summary>The RFC a CSD carries in its subject (x500UniqueIdentifier, "RFC / CURP").</summary>
        public static string RfcDelCertificado(X509Certificate2 certificado)
        {
            foreach (var parte in certificado.SubjectName.Decode(X500DistinguishedNameFlags.UseNewLines).Split('\n'))
            {
                var campo = parte.Trim();
                if (campo.StartsWith("OID.2.5.4.45=") || campo.StartsWith("2.5.4.45="))
                    return campo.Substring(campo.IndexOf('=') + 1).Trim('"').Split('/')[0].Trim();
            }
            return null;
        }
    }
}
