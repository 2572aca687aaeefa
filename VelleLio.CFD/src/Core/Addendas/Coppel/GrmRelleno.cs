/*
 * Serializable holder for a GrmRelleno XML element. The Udmedida attribute carries the unit and
 * the element text carries the value, both as unformatted strings.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Información del relleno utilizado en la fabricación del producto
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "GrmRelleno")]
    public class GrmRelleno
    {
        private string _udMedida;
        private string _value;

        [XmlAttribute("Udmedida")]
        public string UdMedida
        {
            get { return _udMedida; }
            set { _udMedida = value; }
        }

        /// <summary>
        /// XmlText writes Value as the element's inner text rather than as a child element.
        /// </summary>
        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
