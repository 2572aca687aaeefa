using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using QuasaRo.CFDv32;

namespace QuasaRo.Fachadas.Lector
{
    /// <summary>The main data of a CFDI 3.2 and of its stamp, if it has one.</summary>
    public class CfdIv32Resumen
    {
        public string Version { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime Fecha { get; set; }
        public string TipoDeComprobante { get; set; }
        public string RfcEmisor { get; set; }
        public string NombreEmisor { get; set; }
        public string RfcReceptor { get; set; }
        public string NombreReceptor { get; set; }
        public int Conceptos { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TotalImpuestosTrasladados { get; set; }
        public decimal TotalImpuestosRetenidos { get; set; }
        public decimal Total { get; set; }
        public string NoCertificado { get; set; }
        public string Uuid { get; set; }
        public DateTime? FechaTimbrado { get; set; }

        /// <summary>One "Field: value" line per datum (the stamp's only when the document is stamped).</summary>
        public override string ToString()
        {
            var texto = new StringBuilder();
            Action<string, object> linea = (nombre, valor) => texto.AppendLine(nombre + ": " + Convert.ToString(valor, CultureInfo.InvariantCulture));
            linea("Version", Version);
            linea("Serie", Serie);
            linea("Folio", Folio);
            linea("Fecha", Fecha.ToString("s"));
            linea("TipoDeComprobante", TipoDeComprobante);
            linea("RfcEmisor", RfcEmisor);
            linea("NombreEmisor", NombreEmisor);
            linea("RfcReceptor", RfcReceptor);
            linea("NombreReceptor", NombreReceptor);
            linea("Conceptos", Conceptos);
            linea("SubTotal", SubTotal);
            linea("TotalImpuestosTrasladados", TotalImpuestosTrasladados);
            linea("TotalImpuestosRetenidos", TotalImpuestosRetenidos);
            linea("Total", Total);
            linea("NoCertificado", NoCertificado);
            if (Uuid != null)
            {
                linea("UUID", Uuid);
                linea("FechaTimbrado", FechaTimbrado.Value.ToString("s"));
            }
            return texto.ToString();
        }
    }

    /// <summary>Reads a CFDI 3.2 document into its summary.</summary>
    public class LectorV32
    {
        public string MensajeError { get; private set; }

        /// <summary>The summary, or null (with MensajeError) when the bytes are not a CFDI 3.2.</summary>
        public CfdIv32Resumen LeerCfdIv32(byte[] xmlFile)
        {
            Comprobante cfdi;
            Exception error;
            if (!Comprobante.Deserialize(Encoding.UTF8.GetString(xmlFile).TrimStart('\uFEFF'), out cfdi, out error))
            {
                MensajeError = "El documento no es un CFDI versión 3.2: " + (error.InnerException ?? error).Message;
                return null;
            }
            if (cfdi.version != "3.2")
            {
                MensajeError = "El documento no es un CFDI versión 3.2: versión " + cfdi.version;
                return null;
            }
            var resumen = new CfdIv32Resumen
            {
                Version = cfdi.version,
                Serie = cfdi.serie,
                Folio = cfdi.folio,
                Fecha = cfdi.fecha,
                TipoDeComprobante = cfdi.tipoDeComprobante.ToString(),
                RfcEmisor = cfdi.Emisor != null ? cfdi.Emisor.rfc : null,
                NombreEmisor = cfdi.Emisor != null ? cfdi.Emisor.nombre : null,
                RfcReceptor = cfdi.Receptor != null ? cfdi.Receptor.rfc : null,
                NombreReceptor = cfdi.Receptor != null ? cfdi.Receptor.nombre : null,
                Conceptos = cfdi.Conceptos != null ? cfdi.Conceptos.Length : 0,
                SubTotal = cfdi.subTotal,
                TotalImpuestosTrasladados = cfdi.Impuestos != null ? cfdi.Impuestos.totalImpuestosTrasladados : 0,
                TotalImpuestosRetenidos = cfdi.Impuestos != null ? cfdi.Impuestos.totalImpuestosRetenidos : 0,
                Total = cfdi.total,
                NoCertificado = cfdi.noCertificado
            };
            var nodo = cfdi.Complemento == null || cfdi.Complemento.Any == null ? null :
                cfdi.Complemento.Any.FirstOrDefault(e => e.LocalName == "TimbreFiscalDigital" && e.NamespaceURI == TimbreFiscalDigital.Namespace);
            if (nodo != null)
            {
                var timbre = TimbreFiscalDigital.Deserialize(nodo.OuterXml);
                resumen.Uuid = timbre.UUID;
                resumen.FechaTimbrado = timbre.FechaTimbrado;
            }
            return resumen;
        }
    }
}
