using System;
using System.Xml.Serialization;

namespace QuasaRo.ComplementosConcepto
{
    /// <summary>Private schools' concept complement (iedu 1.0, namespace http://www.sat.gob.mx/iedu).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = instEducativas.Namespace)]
    [XmlRoot(Namespace = instEducativas.Namespace, IsNullable = false)]
    public class instEducativas
    {
        public const string Namespace = "http://www.sat.gob.mx/iedu";

        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public string nombreAlumno { get; set; }
        [XmlAttribute] public string CURP { get; set; }
        [XmlAttribute] public instEducativasNivelEducativo nivelEducativo { get; set; }
        [XmlAttribute] public string autRVOE { get; set; }
        [XmlAttribute] public string rfcPago { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "iedu", Namespace);
        }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = instEducativas.Namespace)]
    public enum instEducativasNivelEducativo
    {
        Preescolar,
        Primaria,
        Secundaria,
        [XmlEnum("Profesional técnico")] Profesionaltécnico,
        [XmlEnum("Bachillerato o su equivalente")] Bachilleratoosuequivalente
    }
}
