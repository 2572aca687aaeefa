/*
 * Maps an alternateTradeItemIdentification element whose type attribute qualifies the identifier
 * and whose element text carries the identifier value itself.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName = "alternateTradeItemIdentification")]
    public class alternateTradeItemIdentification
    {
        private string _type;
        private string _value;

        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// XmlText writes this value as the element's inner text rather than as a child element.
        /// </summary>
        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
