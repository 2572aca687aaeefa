/*
 * Data class for a tradeItemTaxInformation XML node that holds the tax type description and tax
 * category as string elements and keeps the tax amount in a nested TradeItemTaxAmount object.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Información de impuestos del item de una factura
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "tradeItemTaxInformation")]
    public class TradeItemTaxInformation
    {
        private string _taxTypeDescription;
        private TradeItemTaxAmount _tradeItemTaxAmount;
        private string _taxCategory;

        [XmlElement("taxTypeDescription")]
        public string TaxTypeDescription
        {
            get { return _taxTypeDescription; }
            set { _taxTypeDescription = value; }
        }

        /// <summary>
        /// With no XmlElement attribute the nested element is named TradeItemTaxAmount after the
        /// property, and it is left out when null.
        /// </summary>
        public TradeItemTaxAmount TradeItemTaxAmount
        {
            get { return _tradeItemTaxAmount; }
            set { _tradeItemTaxAmount = value; }
        }

        [XmlElement("taxCategory")]
        public string TaxCategory
        {
            get { return _taxCategory; }
            set { _taxCategory = value; }
        }
    }
}
