/*
 * Represents a special instruction as an element with a code attribute and a text child element,
 * and either one is left out of the XML when null.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable, XmlRoot(ElementName = "specialInstruction")]
    public class specialInstruction
    {
        private string _code;
        private string _text;
        
        [XmlAttribute("code")]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        [XmlElement("text")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
