/*
 * Quantity with a type label: QuantityType is written as an attribute and Value as the element
 * text, e.g. <aditionalQuantity QuantityType="num">5</aditionalQuantity>.
 */
using System;

using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable]
    [XmlRoot(ElementName = "aditionalQuantity")]
    public class aditionalQuantity
    {
        private string _quantityType;

        [XmlAttribute("QuantityType")]
        public string QuantityType 
        {
            get { return _quantityType; }
            set { _quantityType = value; }
        }

        private string _value;

        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
