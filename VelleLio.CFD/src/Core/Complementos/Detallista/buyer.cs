/*
 * Serializes a buyer as a gln element followed by a nested contact-information element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
	[Serializable()]
	[XmlRoot(ElementName = "detallista:buyer")]
	public class buyer
	{
		private string _gln;
		private ContactInformation _contactInformation;

        [XmlElement("detallista:gln")]
        public string Gln
        {
            get { return _gln; }
            set { _gln = value; }
        }

        /// <summary>
        /// This property has no XmlElement attribute, so XmlSerializer writes it under its property
        /// name, ContactInformation.
        /// </summary>
        public ContactInformation ContactInformation
        {
            get { return _contactInformation; }
            set { _contactInformation = value; }
        }
	}
}
