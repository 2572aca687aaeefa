/*
 * Maps a Detallista special instruction: a code attribute plus a text child element, both plain
 * strings with no validation of the code.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable()]
    [XmlRoot(ElementName = "detallista:specialInstruction")]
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

        [XmlElement("detallista:text")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        
    }
}
