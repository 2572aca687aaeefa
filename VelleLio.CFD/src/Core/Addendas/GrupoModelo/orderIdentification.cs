/*
 * Pairs a nested referenceIdentification element with a reference date, so an orderIdentification
 * block can be serialized to XML.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable()]
    [XmlRoot(ElementName = "orderIdentification")]
    public class OrderIdentification
    {
        private ReferenceIdentification _referenceIdentification;
        /// <summary>
        /// The date is stored as a string, so its text is written exactly as set and no date format
        /// is applied.
        /// </summary>
        private string _referenceDate;

        [XmlElement("referenceIdentification")]
        public ReferenceIdentification ReferenceIdentification
        {
            get { return _referenceIdentification; }
            set { _referenceIdentification = value; }
        }

        /// <summary>
        /// The element name is ReferenceDate with a capital R, unlike the camelCase names used
        /// elsewhere in these classes.
        /// </summary>
        [XmlElement("ReferenceDate")]
        public string ReferenceDate
        {
            get { return _referenceDate; }
            set { _referenceDate = value; }
        }
    }
}
