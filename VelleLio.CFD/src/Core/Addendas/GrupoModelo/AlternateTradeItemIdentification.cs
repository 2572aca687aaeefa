/*
 * Serializes an identifier as the element's own text, with its kind given in a type attribute.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable, XmlRoot(ElementName = "alternateTradeItemIdentification")]
    public class AlternateTradeItemIdentification
    {
        private string _type;
        private string _value;

        /// <summary>
        /// XmlText writes this value as the element's inner text instead of as a child element.
        /// </summary>
        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
