using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QuasaRo.CFDv32
{
    /// <summary>
    /// CFDI version 3.2 (SAT schema http://www.sat.gob.mx/cfd/3, cfdv32.xsd), written and read with the SAT's
    /// element and attribute names.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    [XmlRoot(Namespace = Comprobante.Namespace, IsNullable = false)]
    public class Comprobante
    {
        public const string Namespace = "http://www.sat.gob.mx/cfd/3";

        [XmlAttribute("schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string XsiSchemaLocation = "http://www.sat.gob.mx/cfd/3 http://www.sat.gob.mx/sitio_internet/cfd/3/cfdv32.xsd";

        [XmlElement(Order = 0)] public ComprobanteEmisor Emisor { get; set; }
        [XmlElement(Order = 1)] public ComprobanteReceptor Receptor { get; set; }
        [XmlArray(Order = 2)] [XmlArrayItem("Concepto", IsNullable = false)] public ComprobanteConcepto[] Conceptos { get; set; }
        [XmlElement(Order = 3)] public ComprobanteImpuestos Impuestos { get; set; }
        [XmlElement(Order = 4)] public ComprobanteComplemento Complemento { get; set; }
        [XmlElement(Order = 5)] public ComprobanteAddenda Addenda { get; set; }

        [XmlAttribute] public string version { get; set; } = "3.2";
        [XmlAttribute] public string serie { get; set; }
        [XmlAttribute] public string folio { get; set; }
        [XmlAttribute] public DateTime fecha { get; set; }
        [XmlAttribute] public string sello { get; set; }
        [XmlAttribute] public string formaDePago { get; set; }
        [XmlAttribute] public string noCertificado { get; set; }
        [XmlAttribute] public string certificado { get; set; }
        [XmlAttribute] public string condicionesDePago { get; set; }
        [XmlAttribute] public decimal subTotal { get; set; }
        [XmlAttribute] public decimal descuento { get; set; }
        [XmlIgnore] public bool descuentoSpecified { get; set; }
        [XmlAttribute] public string motivoDescuento { get; set; }
        [XmlAttribute] public string TipoCambio { get; set; }
        [XmlAttribute] public string Moneda { get; set; }
        [XmlAttribute] public decimal total { get; set; }
        [XmlAttribute] public ComprobanteTipoDeComprobante tipoDeComprobante { get; set; }
        [XmlAttribute] public string metodoDePago { get; set; }
        [XmlAttribute] public string LugarExpedicion { get; set; }
        [XmlAttribute] public string NumCtaPago { get; set; }
        [XmlAttribute] public string FolioFiscalOrig { get; set; }
        [XmlAttribute] public string SerieFolioFiscalOrig { get; set; }
        [XmlAttribute] public DateTime FechaFolioFiscalOrig { get; set; }
        [XmlIgnore] public bool FechaFolioFiscalOrigSpecified { get; set; }
        [XmlAttribute] public decimal MontoFolioFiscalOrig { get; set; }
        [XmlIgnore] public bool MontoFolioFiscalOrigSpecified { get; set; }

        /// <summary>
        /// The document as UTF-8 XML text. generador names the program that wrote the document: it goes in an XML
        /// comment after the declaration, which neither the schema nor the cadena original reads, so the seal is
        /// untouched. identar indents the elements (the SAT rejects uncollapsed blanks, so documents that are
        /// stamped or saved are written without it).
        /// </summary>
        public virtual string Serialize(string generador, bool identar)
        {
            var xml = SerializadorXml.Serializar(this, identar, "cfdi", Namespace, "xsi", "http://www.w3.org/2001/XMLSchema-instance");
            if (!string.IsNullOrEmpty(generador))
            {
                int fin = xml.IndexOf("?>", StringComparison.Ordinal) + 2;
                xml = xml.Insert(fin, "<!--" + generador.Replace("--", "- -") + "-->");
            }
            return xml;
        }

        public static Comprobante Deserialize(string xml)
        {
            return SerializadorXml.Deserializar<Comprobante>(xml);
        }

        public static bool Deserialize(string xml, out Comprobante obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>Writes the document (see Serialize) as a UTF-8 file.</summary>
        public virtual void SaveToFile(string fileName, string generador)
        {
            File.WriteAllText(fileName, Serialize(generador, false), new UTF8Encoding(false));
        }

        public static Comprobante LoadFromFile(string fileName)
        {
            return Deserialize(File.ReadAllText(fileName, Encoding.UTF8));
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteEmisor
    {
        [XmlElement(Order = 0)] public t_UbicacionFiscal DomicilioFiscal { get; set; }
        [XmlElement(Order = 1)] public t_Ubicacion ExpedidoEn { get; set; }
        [XmlElement("RegimenFiscal", Order = 2)] public ComprobanteEmisorRegimenFiscal[] RegimenFiscal { get; set; }
        [XmlAttribute] public string rfc { get; set; }
        [XmlAttribute] public string nombre { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteEmisorRegimenFiscal
    {
        [XmlAttribute] public string Regimen { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteReceptor
    {
        [XmlElement(Order = 0)] public t_Ubicacion Domicilio { get; set; }
        [XmlAttribute] public string rfc { get; set; }
        [XmlAttribute] public string nombre { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteConcepto
    {
        /// <summary>Customs data, the property account or the concept's complement (one choice of the schema).</summary>
        [XmlElement("ComplementoConcepto", typeof(ComprobanteConceptoComplementoConcepto), Order = 0)]
        [XmlElement("CuentaPredial", typeof(ComprobanteConceptoCuentaPredial), Order = 0)]
        [XmlElement("InformacionAduanera", typeof(t_InformacionAduanera), Order = 0)]
        public object[] Items { get; set; }

        [XmlAttribute] public decimal cantidad { get; set; }
        [XmlAttribute] public string unidad { get; set; }
        [XmlAttribute] public string noIdentificacion { get; set; }
        [XmlAttribute] public string descripcion { get; set; }
        [XmlAttribute] public decimal valorUnitario { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteConceptoComplementoConcepto
    {
        [XmlAnyElement] public XmlElement[] Any { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteConceptoCuentaPredial
    {
        [XmlAttribute] public string numero { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteImpuestos
    {
        [XmlArray(Order = 0)] [XmlArrayItem("Retencion", IsNullable = false)] public ComprobanteImpuestosRetencion[] Retenciones { get; set; }
        [XmlArray(Order = 1)] [XmlArrayItem("Traslado", IsNullable = false)] public ComprobanteImpuestosTraslado[] Traslados { get; set; }
        [XmlAttribute] public decimal totalImpuestosRetenidos { get; set; }
        [XmlIgnore] public bool totalImpuestosRetenidosSpecified { get; set; }
        [XmlAttribute] public decimal totalImpuestosTrasladados { get; set; }
        [XmlIgnore] public bool totalImpuestosTrasladadosSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteImpuestosRetencion
    {
        [XmlAttribute] public ComprobanteImpuestosRetencionImpuesto impuesto { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public enum ComprobanteImpuestosRetencionImpuesto
    {
        ISR,
        IVA
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteImpuestosTraslado
    {
        [XmlAttribute] public ComprobanteImpuestosTrasladoImpuesto impuesto { get; set; }
        [XmlAttribute] public decimal tasa { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public enum ComprobanteImpuestosTrasladoImpuesto
    {
        IVA,
        IEPS
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteComplemento
    {
        [XmlAnyElement] public XmlElement[] Any { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public class ComprobanteAddenda
    {
        [XmlAnyElement] public XmlElement[] Any { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.Namespace)]
    public enum ComprobanteTipoDeComprobante
    {
        ingreso,
        egreso,
        traslado
    }

    /// <summary>A fiscal address (t_UbicacionFiscal): street, municipality, state, country and postal code required.</summary>
    [Serializable]
    [XmlType(Namespace = Comprobante.Namespace)]
    public class t_UbicacionFiscal
    {
        [XmlAttribute] public string calle { get; set; }
        [XmlAttribute] public string noExterior { get; set; }
        [XmlAttribute] public string noInterior { get; set; }
        [XmlAttribute] public string colonia { get; set; }
        [XmlAttribute] public string localidad { get; set; }
        [XmlAttribute] public string referencia { get; set; }
        [XmlAttribute] public string municipio { get; set; }
        [XmlAttribute] public string estado { get; set; }
        [XmlAttribute] public string pais { get; set; }
        [XmlAttribute] public string codigoPostal { get; set; }
    }

    /// <summary>An address (t_Ubicacion): only the country is required.</summary>
    [Serializable]
    [XmlType(Namespace = Comprobante.Namespace)]
    public class t_Ubicacion
    {
        [XmlAttribute] public string calle { get; set; }
        [XmlAttribute] public string noExterior { get; set; }
        [XmlAttribute] public string noInterior { get; set; }
        [XmlAttribute] public string colonia { get; set; }
        [XmlAttribute] public string localidad { get; set; }
        [XmlAttribute] public string referencia { get; set; }
        [XmlAttribute] public string municipio { get; set; }
        [XmlAttribute] public string estado { get; set; }
        [XmlAttribute] public string pais { get; set; }
        [XmlAttribute] public string codigoPostal { get; set; }
    }

    /// <summary>Customs data of imported goods (t_InformacionAduanera).</summary>
    [Serializable]
    [XmlType(Namespace = Comprobante.Namespace)]
    public class t_InformacionAduanera
    {
        [XmlAttribute] public string numero { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime fecha { get; set; }
        [XmlAttribute] public string aduana { get; set; }
    }
}
