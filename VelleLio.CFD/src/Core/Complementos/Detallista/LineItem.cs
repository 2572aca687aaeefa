/*
 * Models one line item with two attributes, type and number, plus seven child objects. None of the
 * children has an XmlElement attribute, so each is written as an element named after its property
 * and is left out when null. ListaLineItem collects line items in an ObservableCollection, which
 * raises change notifications as items are added or removed.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable, XmlRoot(ElementName="detallista:lineItem")]
    public class lineItem
    {
        private string _type;
        private string _number;
        private tradeItemIdentification _tradeItemIdentification;
        private alternateTradeItemIdentification _alternateTradeItemIdentification;
        private tradeItemDescriptionInformation _tradeItemDescriptionInformation;
        /// <summary>
        /// The field shares its name with its type, and inside the InvoicedQuantity property the
        /// simple name invoicedQuantity resolves to this field.
        /// </summary>
        private invoicedQuantity invoicedQuantity;        
        private grossPrice _grossPrice;
        private netPrice _netPrice;        
        private totalLineAmount _totalLineAmount;
        
        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute("number")]
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public tradeItemIdentification TradeItemIdentification
        {
            get { return _tradeItemIdentification; }
            set { _tradeItemIdentification = value; }
        }

        public alternateTradeItemIdentification AlternateTradeItemIdentification
        {
            get { return _alternateTradeItemIdentification; }
            set { _alternateTradeItemIdentification = value; }
        }

        public tradeItemDescriptionInformation TradeItemDescriptionInformation
        {
            get { return _tradeItemDescriptionInformation; }
            set { _tradeItemDescriptionInformation = value; }
        }

        public invoicedQuantity InvoicedQuantity
        {
            get { return invoicedQuantity; }
            set { invoicedQuantity = value; }
        }

        public grossPrice GrossPrice
        {
            get { return _grossPrice; }
            set { _grossPrice = value; }
        }

        public netPrice NetPrice
        {
            get { return _netPrice; }
            set { _netPrice = value; }
        }

        public totalLineAmount TotalLineAmount
        {
            get { return _totalLineAmount; }
            set { _totalLineAmount = value; }
        }
    }

    /// <summary>
    /// Adds no members and no XML attributes beyond ObservableCollection&lt;lineItem&gt;.
    /// </summary>
    public class ListaLineItem : ObservableCollection<lineItem> { }
}
