using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuasaRo.ComplementosConcepto.Terceros
{
    /// <summary>Third parties' concept complement (terceros 1.1, namespace http://www.sat.gob.mx/terceros).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    [XmlRoot(Namespace = PorCuentadeTerceros.Namespace, IsNullable = false)]
    public class PorCuentadeTerceros
    {
        public const string Namespace = "http://www.sat.gob.mx/terceros";

        public PorCuentadeTercerosInformacionFiscalTercero InformacionFiscalTercero { get; set; }
        public PorCuentadeTercerosImpuestos Impuestos { get; set; }
        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public string rfc { get; set; }
        [XmlAttribute] public string nombre { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "terceros", Namespace);
        }
    }

    /// <summary>The third party's fiscal address.</summary>
    [Serializable] [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    public class PorCuentadeTercerosInformacionFiscalTercero
    {
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    public class PorCuentadeTercerosImpuestos
    {
        [XmlArrayItem("Retencion", IsNullable = false)]
        public List<PorCuentadeTercerosImpuestosRetencion> Retenciones { get; set; } = new List<PorCuentadeTercerosImpuestosRetencion>();
        [XmlArrayItem("Traslado", IsNullable = false)]
        public List<PorCuentadeTercerosImpuestosTraslado> Traslados { get; set; } = new List<PorCuentadeTercerosImpuestosTraslado>();

        public bool ShouldSerializeRetenciones() { return Retenciones.Count > 0; }
        public bool ShouldSerializeTraslados() { return Traslados.Count > 0; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    public class PorCuentadeTercerosImpuestosRetencion
    {
        [XmlAttribute] public PorCuentadeTercerosImpuestosRetencionImpuesto impuesto { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    public enum PorCuentadeTercerosImpuestosRetencionImpuesto { ISR, IVA }

    [Serializable] [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    public class PorCuentadeTercerosImpuestosTraslado
    {
        [XmlAttribute] public PorCuentadeTercerosImpuestosTrasladoImpuesto impuesto { get; set; }
        [XmlAttribute] public decimal tasa { get; set; }
        [XmlAttribute] public decimal importe { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = PorCuentadeTerceros.Namespace)]
    public enum PorCuentadeTercerosImpuestosTrasladoImpuesto { IVA, IEPS }
}
