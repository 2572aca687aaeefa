/*
 * Maps a tax entry and a payable amount to XML for XmlSerializer. The tax kind goes in a type
 * attribute, and the percentage, amount and category go in child elements. The payable amount
 * wraps a single Amount element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable]
    [XmlRoot(ElementName="tax")]
    public class Tax
    {
        private string _type;
        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Kept as text, so no relation between percentage and amount is computed or checked here.
        /// </summary>
        private string _taxPercentage;
        [XmlElement("taxPercentage")]
        public string TaxPercentage
        {
            get { return _taxPercentage; }
            set { _taxPercentage = value; }
        }
        
        private string _taxAmount;
        [XmlElement("taxAmount")]
        public string TaxAmount
        {
            get { return _taxAmount; }
            set { _taxAmount = value; }
        }

        private string _taxCategory;
        [XmlElement("taxCategory")]
        public string TaxCategory
        {
            get { return _taxCategory; }
            set { _taxCategory = value; }
        }

    }

    [Serializable]
    [XmlRoot(ElementName = "payableAmount")]
    public class PayableAmount
    {
        private string _amount;

        [XmlElement("Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

    }

}
