/*
 * Data class for the detallista tradeItemDescriptionInformation node. The language goes on the tag
 * as an unprefixed attribute, and the long description is written as a detallista-prefixed
 * longText child element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:tradeItemDescriptionInformation")]
    public class tradeItemDescriptionInformation
    {
        private string _language;
        private string _longText;

        [XmlAttribute("language")]
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        [XmlElement("detallista:longText")]
        public string LongText
        {
            get { return _longText; }
            set { _longText = value; }
        }
    }
}
