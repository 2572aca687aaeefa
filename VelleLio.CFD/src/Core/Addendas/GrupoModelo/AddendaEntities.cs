/*
 * XmlSerializer mappings for three addenda pieces. The first is a payment request identification
 * made of two string elements. The second is a gross price holding one Amount element, and the
 * third a buyer made of a gln element plus a nested contact block. Values stay strings, so the
 * caller must supply them already formatted.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable]
    [XmlRoot(ElementName="RequestForPaymentIdentification")]
    public class RequestForPaymentIdentification
    {
        private string _entityType;
        [XmlElement("entityType")]
        public string EntityType
        {
            get { return _entityType; }
            set { _entityType = value; }
        }

        private string _uniqueCreatorIdentification;
        [XmlElement("uniqueCreatorIdentification")]
        public string UniqueCreatorIdentification
        {
            get { return _uniqueCreatorIdentification; }
            set { _uniqueCreatorIdentification = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName="grossPrice")]
    public class GrossPrice
    {
        private string _amount;
        
        [XmlElement("Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName="buyer")]
    public class Buyer
    {
        private string _gln;
        [XmlElement("gln")]
        public string Gln
        {
            get { return _gln; }
            set { _gln = value; }
        }

        /// <summary>
        /// With no XmlElement here, the contact block is written as a ContactInformation element,
        /// and it is left out entirely while null.
        /// </summary>
        private ContactInformation _contactInformation;

        public ContactInformation ContactInformation
        {
            get { return _contactInformation; }
            set { _contactInformation = value; }
        }

    }

}
