/*
 * Seller element of the Detallista complement, with a prefixed gln child and an
 * alternatePartyIdentification child whose type is aliased from the Coppel addenda namespace, so
 * both share that class.
 */
using System;
using System.Xml.Serialization;
using alternatePartyIdentification = VelleLio.CFD.Core.Addendas.Coppel.alternatePartyIdentification;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:seller")]
    public class seller
    {
        private string _gln;

        [XmlElementAttribute("detallista:gln")]
        public string Gln { get { return _gln; } set { _gln = value; } }


        private alternatePartyIdentification _alternatePartyIdentification;

        public alternatePartyIdentification AlternatePartyIdentification
        {
            get { return _alternatePartyIdentification; }
            set { _alternatePartyIdentification = value; }
        }

    }
}
