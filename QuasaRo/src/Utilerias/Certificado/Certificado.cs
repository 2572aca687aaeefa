using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace QuasaRo.Utilerias.Certificado
{
    /// <summary>
    /// Reads a CSD certificate (.cer, DER): its Base64 text for the CFDI's certificado attribute, its number
    /// (noCertificado, the ASCII digits of the serial number) and whether it is a CSD of a given RFC.
    /// </summary>
    public class Certificado
    {
        public string MensajeError { get; private set; }

        /// <summary>The certificate's DER bytes.</summary>
        public byte[] Cert { get; private set; }

        public string CertificadoBase64 { get; private set; }

        /// <summary>The certificate number the SAT assigns (20 digits).</summary>
        public string Serie { get; private set; }

        public bool LeerCertificado(byte[] cerFile)
        {
            try
            {
                var certificado = new X509Certificate2(cerFile);
                Cert = certificado.RawData;
                CertificadoBase64 = Convert.ToBase64String(Cert);
                var serial = certificado.GetSerialNumberString();
                Serie = new string(Enumerable.Range(0, serial.Length / 2)
                    .Select(i => (char)Convert.ToByte(serial.Substring(i * 2, 2), 16)).ToArray());
                return true;
            }
            catch (Exception ex)
            {
                MensajeError = "El certificado no es válido: " + ex.Message;
                return false;
            }
        }

        public bool GetCertFromBase64(string certificadoBase64)
        {
            try
            {
                return LeerCertificado(Convert.FromBase64String(certificadoBase64));
            }
            catch (FormatException ex)
            {
                MensajeError = "El certificado no es válido: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// True when the certificate is a CSD (a seal certificate: its key serves only for digital signature and
        /// non-repudiation, unlike a FIEL) issued to that RFC (the subject's x500UniqueIdentifier, "RFC / CURP").
        /// </summary>
        public bool ValidarCsdAutentico(X509Certificate certificado, string rfc)
        {
            var cert = new X509Certificate2(certificado);
            var uso = cert.Extensions.OfType<X509KeyUsageExtension>().FirstOrDefault();
            const X509KeyUsageFlags soloFirma = X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation;
            if (uso == null || (uso.KeyUsages & ~soloFirma) != 0)
            {
                MensajeError = "El certificado no es un Certificado de Sello Digital (CSD).";
                return false;
            }
            if (!string.Equals(RfcDelTitular(cert), rfc, StringComparison.OrdinalIgnoreCase))
            {
                MensajeError = "El certificado no pertenece al RFC " + rfc + ".";
                return false;
            }
            return true;
        }

        /// <summary>The holder's RFC, from the subject's x500UniqueIdentifier (OID 2.5.4.45).</summary>
        public static string RfcDelTitular(X509Certificate2 cert)
        {
            foreach (var parte in cert.SubjectName.Decode(X500DistinguishedNameFlags.UseNewLines).Split('\n'))
            {
                var campo = parte.Trim();
                int igual = campo.IndexOf('=');
                if (igual > 0 && campo.Substring(0, igual).EndsWith("2.5.4.45"))
                    return campo.Substring(igual + 1).Trim('"').Split('/')[0].Trim();
            }
            return null;
        }
    }
}
