/*
 * Maps an alternatePartyIdentification element for XmlSerializer: Type becomes its type attribute
 * and Value its inner text, so Type set to A and Value set to 123 give an element with type="A"
 * whose text is 123.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using VelleLio.CFD;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Complemento CFD
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "alternatePartyIdentification")]
    public class AlternatePartyIdentification
    {
        private string _type;
        private string _value;

        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }


        public AlternatePartyIdentification()
        {
        }

    }
}
