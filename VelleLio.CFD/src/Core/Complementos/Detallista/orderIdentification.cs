/*
 * Data class for the detallista orderIdentification node that pairs a Detallista
 * referenceIdentification with the reference date.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:orderIdentification")]
    public class orderIdentification
    {
        private VelleLio.CFD.Core.Complementos.Detallista.referenceIdentification _referenceIdentification;
        /// <summary>
        /// The date is a string, so it is serialized exactly as the caller formatted it under the
        /// detallista-prefixed element name.
        /// </summary>
        private string _referenceDate;

        public VelleLio.CFD.Core.Complementos.Detallista.referenceIdentification ReferenceIdentification
        {
            get { return _referenceIdentification; }
            set { _referenceIdentification = value; }
        }

        [XmlElement("detallista:ReferenceDate")]
        public string ReferenceDate
        {
            get { return _referenceDate; }
            set { _referenceDate = value; }
        }
    }
}
