/*
 * Describes the seller for XML output as a gln element, an alternate party identification child
 * and an IndentificaTipoProv element, each omitted when null.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable, XmlRoot(ElementName = "seller")]
    public class seller
    {
        private string _gln;
        private alternatePartyIdentification _alternatePartyIdentification;
        private string _identificaTipoProv;

        [XmlElement("gln")]
        public string Gln
        {
            get { return _gln; }
            set { _gln = value; }         
        }

        /// <summary>
        /// With no XmlElement attribute, this child is named after the property,
        /// AlternatePartyIdentification, and not after the XmlRoot of its type.
        /// </summary>
        public alternatePartyIdentification AlternatePartyIdentification
        {
            get { return _alternatePartyIdentification; }
            set { _alternatePartyIdentification = value; }
        }

        [XmlElement("IndentificaTipoProv")]
        public string IdentificaTipoProv
        {
            get { return _identificaTipoProv; }
            set { _identificaTipoProv = value; }
        }
    }
}
