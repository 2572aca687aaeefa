/*
 * Classes for parts of the detallista complement that XmlSerializer maps to XML, each an element
 * with string attributes plus either text content or child elements. Element names carry the
 * detallista: prefix inside the name strings, and none of these attributes sets a Namespace.
 * referenceIdentification and alternateTradeItemIdentification share one shape: a type attribute
 * with the value as element text.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:referenceIdentification")]
    public class referenceIdentification
    {
        private string _type;
        private string _value;

        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Base is written as an attribute on this element and Percentage as a child element; both are
    /// strings, so nothing here relates one to the other.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "detallista:rate")]
    public class rate
    {
        private string _base;
        private string _percentage;

        [XmlAttribute("base")]
        public string Base
        {
            get { return _base; }
            set { _base = value; }
        }

        [XmlElement("detallista:percentage")]
        public string Percentage
        {
            get { return _percentage; }
            set { _percentage = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "detallista:alternateTradeItemIdentification")]
    public class alternateTradeItemIdentification
    {
        private string _type;
        private string _value;

        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Two attributes, one prefixed child element and a nested amount object; any member left null
    /// is omitted from the output.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "detallista:allowanceCharge")]
    public class allowanceCharge
    {
        private string _allowanceChargeType;
        private string _settlementType;
        private string _specialServicesType;
        private monetaryAmountOrPercentage _monetaryAmountOrPercentage;

        [XmlAttribute("allowanceChargeType")]
        public string AllowanceChargeType
        {
            get { return _allowanceChargeType; }
            set { _allowanceChargeType = value; }
        }

        [XmlAttribute("settlementType")]
        public string SettlementType
        {
            get { return _settlementType; }
            set { _settlementType = value; }
        }

        [XmlElement("detallista:specialServicesType")]
        public string SpecialServicesType
        {
            get { return _specialServicesType; }
            set { _specialServicesType = value; }
        }

        /// <summary>
        /// Has no XmlElement attribute, so it is written as a MonetaryAmountOrPercentage element
        /// named after the property, without the detallista: prefix its sibling members use.
        /// </summary>
        public monetaryAmountOrPercentage MonetaryAmountOrPercentage
        {
            get { return _monetaryAmountOrPercentage; }
            set { _monetaryAmountOrPercentage = value; }
        }
    }
}
