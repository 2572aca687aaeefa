/*
 * Holds a nameAndAddress block as four string child elements (name, streetAddressOne, city,
 * postalCode) for XML serialization. Values are written exactly as set, with no checks on length
 * or format.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable()]
    [XmlRoot(ElementName = "nameAndAddress")]
    public class NameAndAddress
    {
        /// <summary>
        /// XmlSerializer omits the element for any of these fields that is left null, so partial
        /// addresses serialize without empty tags.
        /// </summary>
        private string _name;
        private string _streetAddressOne;
        private string _city;
        private string _postalCode;

        [XmlElement("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement("streetAddressOne")]
        public string StreetAddressOne
        {
            get { return _streetAddressOne; }
            set { _streetAddressOne = value; }
        }

        [XmlElement("city")]
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        [XmlElement("postalCode")]
        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }
    }
}
