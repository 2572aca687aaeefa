/*
 * Writes a quantity as element text, with its unit of measure as an attribute.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable, XmlRoot(ElementName = "invoicedQuantity")]
    public class InvoicedQuantity
    {
        private string _unitOfMeasure;
        private string value;

        [XmlAttribute("unitOfMeasure")]
        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set { _unitOfMeasure = value; }
        }

        [XmlText]
        public string Value
        {
            get { return value; }
            // The field is named value, so the setter needs this. to tell it from the implicit
            // parameter, while the getter has no parameter and reads the field directly.
            set { this.value = value; }
        }
    }
}
