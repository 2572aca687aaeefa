/*
 * Three XmlSerializer-mapped types for addenda fragments. The first is a total
 * allowance-or-charge, with its type as an attribute and its service type and amount as elements.
 * The second is a per-unit rate amount, and the third an alternate party identifier whose type is
 * an attribute and whose value is the element text. All values are plain strings, so formatting
 * and numeric checks fall to the caller.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName="TotalAllowanceCharge")]
    public class TotalAllowanceCharge
    {
        private string _allowanceOrChargueType;
        /// <summary>
        /// The XML name comes from this attribute, so the property's spelling never reaches the
        /// output.
        /// </summary>
        [XmlAttribute("allowanceOrChargeType")]
        public string AllowanceOrChargueType
        {
            get { return _allowanceOrChargueType; }
            set { _allowanceOrChargueType = value; }
        }

        private string _specialServicesType;
        [XmlElement("specialServicesType")]
        public string SpecialServicesType
        {
            get { return _specialServicesType; }
            set { _specialServicesType = value; }
        }

        private string _amount;
        [XmlElement("Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

    }

    [Serializable]
    [XmlRoot(ElementName="ratePerUnit")]
    public class ratePerUnit
    {
        private string _amountPerUnit;
        [XmlElement("amountPerUnit")]
        public string AmountPerUnit
        {
            get { return _amountPerUnit; }
            set { _amountPerUnit = value; }
        }
    }


    [Serializable]
    [XmlRoot(ElementName="alternatePartyIdentification")]
    public class alternatePartyIdentification
    {
        private string _type;
        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _value;
        /// <summary>
        /// XmlText writes this value as the element's text content, not as a child element.
        /// </summary>
        [XmlText]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }



    }
}
