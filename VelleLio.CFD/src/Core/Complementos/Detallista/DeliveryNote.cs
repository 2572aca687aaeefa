/*
 * Models the Detallista DeliveryNote element with a reference identifier and a reference date,
 * both strings serialized as child elements. The detallista prefix sits inside each element name
 * string. The date child is capitalized ReferenceDate, while the identifier starts lower case.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    /// <summary>
    /// Implementación del complemento de Detallista llamado DeliveryNote
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "detallista:DeliveryNote")]
    public class DeliveryNote
    {
        private string _referenceIdentification;
        private string _referenceDate;

        [XmlElement("detallista:referenceIdentification")]
        public string ReferenceIdentification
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
