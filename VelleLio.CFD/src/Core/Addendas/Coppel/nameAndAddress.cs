/*
 * Defines three XML-serializable data classes with no logic: nameAndAddress holds a name and
 * address as string elements, monetaryAmountOrPercentage groups a rate, a per-unit percentage and
 * a per-unit rate, and Composicion pairs a material with a GrmRelleno. Each property only wraps a
 * field, and XmlSerializer reads the attributes to choose element and attribute names.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName = "nameAndAddress")]
    public class nameAndAddress
    {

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

        /// <summary>
        /// Calle del proveedor
        /// </summary>
        [XmlElement("streetAddressOne")]
        public string StreetAddressOne
        {
            get { return _streetAddressOne; }
            set { _streetAddressOne = value; }
        }

        /// <summary>
        /// Ciudad del proveedor
        /// </summary>
        [XmlElement("city")]
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        /// <summary>
        /// Código postal del proveedor
        /// </summary>
        [XmlElement("postalCode")]
        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "monetaryAmountOrPercentage")]
    public class monetaryAmountOrPercentage
    {
        private rate _rate;
        private string _percentagePerUnit;
        private ratePerUnit _ratePerUnit;

        /// <summary>
        /// With no XmlElement attribute the serializer names this element after the property, so it
        /// is written as Rate; the same holds for RatePerUnit below.
        /// </summary>
        public rate Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }

        [XmlElement("percentagePerUnit")]
        public string PercentagePerUnit
        {
            get { return _percentagePerUnit; }
            set { _percentagePerUnit = value; }
        }

        public ratePerUnit RatePerUnit
        {
            get { return _ratePerUnit; }
            set { _ratePerUnit = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "Composicion")]
    public class Composicion
    {
        private string _material;
        private GrmRelleno _grmRelleno;

        [XmlElement("Material")]
        public string Material
        {
            get { return _material; }
            set { _material = value; }
        }

        /// <summary>
        /// The child element takes the property name GrmRelleno. The XmlRoot on the GrmRelleno
        /// class applies only when that class is serialized as the document root.
        /// </summary>
        public GrmRelleno GrmRelleno
        {
            get { return _grmRelleno; }
            set { _grmRelleno = value; }
        }
    }
}
