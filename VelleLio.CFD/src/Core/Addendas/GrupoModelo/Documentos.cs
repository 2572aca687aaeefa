using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    #region Grupo_Modelo  TradeItemTaxAmount

    /// <summary>
    /// Per-item tax as text, written in the order taxPercentage, then taxAmount.
    /// </summary>
    [Serializable]
    [XmlRootAttribute(ElementName = "tradeItemTaxAmount")]
    public class TradeItemTaxAmount
    {
        private string _taxPercentage;
        /// <summary>
        /// Describes the tax rate as a percentage of the base amount
        /// </summary>
        [XmlElement("taxPercentage")]
        public string TaxPercentage
        {
            get { return _taxPercentage; }
            set { _taxPercentage = value; }
        }

        /// <summary>
        /// The property name has a typo, but the element name comes from the attribute, so renaming
        /// the property does not change the XML.
        /// </summary>
        private string _taxtAmount;
        /// <summary>
        /// Total calculated amount of tax on this item.
        /// </summary>
        [XmlElement("taxAmount")]
        public string TaxtAmount
        {
            get { return _taxtAmount; }
            set { _taxtAmount = value; }
        }
    }
    #endregion

    #region Grupo_Modelo  TradeItemIdentification    
    /// <summary>
    /// Wraps only the item GTIN.
    /// </summary>
    [Serializable]
    [XmlRootAttribute(ElementName = "tradeItemIdentification")]
    public class TradeItemIdentification
    {
        private string _gtin;
        /// <summary>
        /// Global trade item number of the item.
        /// </summary>
        [XmlElement("gtin")]
        public string Gtin
        {
            get { return _gtin; }
            set { _gtin = value;}
        }

    } 
    #endregion
}
