/*
 * Describes the seller as a gln element plus an alternate party identification child, and a null
 * member is not written.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable, XmlRoot(ElementName = "seller")]
    public class Seller
    {
        private string _gln;
        private AlternatePartyIdentification _alternatePartyIdentification;

        [XmlElement("gln")]
        public string Gln
        {
            get { return _gln; }
            set { _gln = value; }         
        }

        /// <summary>
        /// With no XmlElement attribute, the serializer names this child element after the
        /// property, AlternatePartyIdentification.
        /// </summary>
        public AlternatePartyIdentification AlternatePartyIdentification
        {
            get { return _alternatePartyIdentification; }
            set { _alternatePartyIdentification = value; }
        }
    }
}
