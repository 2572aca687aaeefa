using System;
using System.Xml.Serialization;

namespace QuasaRo.CFDv32
{
    /// <summary>
    /// The stamp (TimbreFiscalDigital 1.0, namespace http://www.sat.gob.mx/TimbreFiscalDigital) a provider adds in
    /// the CFDI's Complemento.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = TimbreFiscalDigital.Namespace)]
    [XmlRoot(Namespace = TimbreFiscalDigital.Namespace, IsNullable = false)]
    public class TimbreFiscalDigital
    {
        public const string Namespace = "http://www.sat.gob.mx/TimbreFiscalDigital";

        [XmlAttribute] public string version { get; set; } = "1.0";
        [XmlAttribute] public string UUID { get; set; }
        [XmlAttribute] public DateTime FechaTimbrado { get; set; }
        [XmlAttribute] public string selloCFD { get; set; }
        [XmlAttribute] public string noCertificadoSAT { get; set; }
        [XmlAttribute] public string selloSAT { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "tfd", Namespace);
        }

        public static TimbreFiscalDigital Deserialize(string xml)
        {
            return SerializadorXml.Deserializar<TimbreFiscalDigital>(xml);
        }
    }
}
