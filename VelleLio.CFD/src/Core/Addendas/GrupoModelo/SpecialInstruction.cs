/*
 * Two small XML-serializable nodes: SpecialInstruction writes its code as an attribute and its
 * text as a child text element, and PersonOrDepartmentName wraps a single text element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable]
    [XmlRoot(ElementName = "specialInstruction")]
    public class SpecialInstruction
    {
        private string _code;
        private string _text;

        /// <summary>
        /// The code appears on the node's own tag, while Text becomes a nested text element.
        /// </summary>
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

    [Serializable]
    [XmlRoot(ElementName = "personOrDepartmentName")]
    public class PersonOrDepartmentName
    {
        private string _text;

        [XmlElement("text")]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
