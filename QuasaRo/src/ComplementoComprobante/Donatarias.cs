using System;
using System.Xml.Serialization;

namespace QuasaRo.ComplementoComprobante
{
    /// <summary>Donations complement (donat 1.1, namespace http://www.sat.gob.mx/donat).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Donatarias.Namespace)]
    [XmlRoot(Namespace = Donatarias.Namespace, IsNullable = false)]
    public class Donatarias
    {
        public const string Namespace = "http://www.sat.gob.mx/donat";

        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public string noAutorizacion { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        [XmlAttribute] public string fechaAutorizacion { get; set; }
        [XmlAttribute] public string leyenda { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "donat", Namespace);
        }
    }
}
