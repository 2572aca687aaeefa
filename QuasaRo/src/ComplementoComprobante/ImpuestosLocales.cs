using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuasaRo.ComplementoComprobante
{
    /// <summary>Local taxes complement (implocal 1.0, namespace http://www.sat.gob.mx/implocal).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = ImpuestosLocales.Namespace)]
    [XmlRoot(Namespace = ImpuestosLocales.Namespace, IsNullable = false)]
    public class ImpuestosLocales
    {
        public const string Namespace = "http://www.sat.gob.mx/implocal";

        /// <summary>The local retentions and transfers, in the order they were added.</summary>
        [XmlElement("RetencionesLocales", typeof(ImpuestosLocalesRetencionesLocales))]
        [XmlElement("TrasladosLocales", typeof(ImpuestosLocalesTrasladosLocales))]
        public List<object> Items { get; set; } = new List<object>();

        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public decimal TotaldeRetenciones { get; set; }
        [XmlAttribute] public decimal TotaldeTraslados { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "implocal", Namespace);
        }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = ImpuestosLocales.Namespace)]
    public class ImpuestosLocalesRetencionesLocales
    {
        [XmlAttribute] public string ImpLocRetenido { get; set; }
        [XmlAttribute] public decimal TasadeRetencion { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = ImpuestosLocales.Namespace)]
    public class ImpuestosLocalesTrasladosLocales
    {
        [XmlAttribute] public string ImpLocTrasladado { get; set; }
        [XmlAttribute] public decimal TasadeTraslado { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }
}
