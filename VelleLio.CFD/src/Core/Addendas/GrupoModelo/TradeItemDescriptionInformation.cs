/*
 * Carries a description as a longText child element, with a language attribute on the enclosing
 * element, and null members are left out of the XML.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable, XmlRoot(ElementName = "tradeItemDescriptionInformation")]
    public class TradeItemDescriptionInformation
    {
        private string _language;
        private string _longText;

        [XmlAttribute("language")]
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        [XmlElement("longText")]
        public string LongText
        {
            get { return _longText; }
            set { _longText = value; }
        }        
    }
}
