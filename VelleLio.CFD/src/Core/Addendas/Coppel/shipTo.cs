/*
 * Delivery data for the Coppel addenda: gln, BodegaDestino and BodegaReceptora become child
 * elements holding the strings as given, plus a nested nameAndAddress element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName = "shipTo")]
    public class shipTo
    {
        private string _gln;

        [XmlElementAttribute("gln")]
        public string Gln { get { return _gln; } set { _gln = value; } }

        private nameAndAddress _nameAndAdress;

        /// <summary>
        /// With no XmlElement attribute, the element is named after the property, NameAndAdress,
        /// spelled as in code.
        /// </summary>
        public nameAndAddress NameAndAdress
        {
            get { return _nameAndAdress; }
            set { _nameAndAdress = value; }
        }

        private string _bodegaDestino;

        [XmlElementAttribute("BodegaDestino")]
        public string BodegaDestino { get { return _bodegaDestino; } set { _bodegaDestino = value; } }

        private string _bodegaReceptora;

        [XmlElementAttribute("BodegaReceptora")]
        public string BodegaReceptora { get { return _bodegaReceptora; } set { _bodegaReceptora = value; } }
    }
}
