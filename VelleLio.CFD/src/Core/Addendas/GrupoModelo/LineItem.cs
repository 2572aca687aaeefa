/*
 * Models one invoice line of the Grupo Modelo addenda for XmlSerializer. Type and order line
 * number are written as attributes of lineItem. Every other member is a nested object written as a
 * child element named after its property, so renaming a property changes the XML. Child elements
 * follow the order in which the properties are declared, not the order of the fields, and a null
 * child is simply omitted.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Representa una partida de la factura con su identificación, cantidad, precios e impuestos.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "lineItem")]
    public class LineItem
    {
        #region Atributos
        private string _type;
        private string _orderLineNumber;
        private TradeItemIdentification _tradeItemIdentification;
        private AlternateTradeItemIdentification _alternateTradeItemIdentification;
        private TradeItemDescriptionInformation _tradeItemDescriptionInformation;
        private InvoicedQuantity _invoicedQuantity;
        private GrossPrice _grossPrice;
        private NetPrice _netPrice;
        private AdditionalInformation _additionalInformation;
        private TradeItemTaxInformation _tradeItemTaxInformation;
        private TotalLineAmount _totalLineAmount;
        private aditionalQuantity _aditionalQuantity;
        #endregion

        #region Propiedades

        /// <summary>
        /// Type and OrderLineNumber are the only members written as attributes. Both are strings,
        /// so any numbering format the caller uses is kept.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("type")]
        public string Type { get { return _type; } set { _type = value; } }

        [System.Xml.Serialization.XmlAttribute("orderLineNumber")]
        public string OrderLineNumber { get { return _orderLineNumber; } set { _orderLineNumber = value; } }

        /// <summary>
        /// No XmlElement name is given, so the element takes the property name. Renaming this or
        /// the sibling properties changes the element names in the output.
        /// </summary>
        public TradeItemIdentification TradeItemIdentification { get { return _tradeItemIdentification; } set { _tradeItemIdentification = value; } }

        public AlternateTradeItemIdentification AlternateTradeItemIdentification { get { return _alternateTradeItemIdentification; } set { _alternateTradeItemIdentification = value; } }

        public TradeItemDescriptionInformation TradeItemDescriptionInformation { get { return _tradeItemDescriptionInformation; } set { _tradeItemDescriptionInformation = value; } }

        public InvoicedQuantity InvoicedQuantity { get { return _invoicedQuantity; } set { _invoicedQuantity = value; } }

        /// <summary>
        /// This property is declared between InvoicedQuantity and GrossPrice, so its element
        /// appears there in the output even though its backing field is listed last.
        /// </summary>
        public aditionalQuantity AditionalQuantity { get { return _aditionalQuantity; } set { _aditionalQuantity = value; } }

        public GrossPrice GrossPrice { get { return _grossPrice; } set { _grossPrice = value; } }

        public NetPrice NetPrice { get { return _netPrice; } set { _netPrice = value; } }

        public AdditionalInformation AdditionalInformation { get { return _additionalInformation; } set { _additionalInformation = value; } }

        public TradeItemTaxInformation TradeItemTaxInformation { get { return _tradeItemTaxInformation; } set { _tradeItemTaxInformation = value; } }

        public TotalLineAmount TotalLineAmount { get { return _totalLineAmount; } set { _totalLineAmount = value; } }

        #endregion
    }
}
