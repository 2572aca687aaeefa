using System;
using System.Xml.Serialization;
using QuasaRo.CFDv32;

namespace QuasaRo.ComplementosConcepto
{
    /// <summary>New vehicles' concept complement (ventavehiculos 1.1, namespace http://www.sat.gob.mx/ventavehiculos).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = VentaVehiculos.Namespace)]
    [XmlRoot(Namespace = VentaVehiculos.Namespace, IsNullable = false)]
    public class VentaVehiculos
    {
        public const string Namespace = "http://www.sat.gob.mx/ventavehiculos";

        /// <summary>Customs data of the vehicle.</summary>
        [XmlElement("InformacionAduanera", typeof(t_InformacionAduanera))]
        public object[] Items { get; set; }

        [XmlAttribute] public string version { get; set; }
        [XmlAttribute] public string ClaveVehicular { get; set; }
        [XmlAttribute] public string Niv { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "ventavehiculos", Namespace);
        }
    }
}
