using System;
using System.Xml.Serialization;

namespace QuasaRo.ComplementoComprobante
{
    /// <summary>
    /// Retail complement (detallista 1.3.1, namespace http://www.sat.gob.mx/detallista): the buyer's and seller's
    /// references, payment terms, allowances and charges and the line items, in the AMECE names the SAT took.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    [XmlRoot(Namespace = detallista.Namespace, IsNullable = false)]
    public class detallista
    {
        public const string Namespace = "http://www.sat.gob.mx/detallista";

        public detallistaRequestForPaymentIdentification requestForPaymentIdentification { get; set; }
        [XmlElement("specialInstruction")] public detallistaSpecialInstruction[] specialInstruction { get; set; }
        public detallistaOrderIdentification orderIdentification { get; set; }
        [XmlArrayItem("referenceIdentification", IsNullable = false)] public detallistaReferenceIdentification[] AdditionalInformation { get; set; }
        public detallistaDeliveryNote DeliveryNote { get; set; }
        public detallistaBuyer buyer { get; set; }
        public detallistaSeller seller { get; set; }
        public detallistaShipTo shipTo { get; set; }
        public detallistaInvoiceCreator InvoiceCreator { get; set; }
        [XmlElement("Customs")] public detallistaCustoms[] Customs { get; set; }
        [XmlElement("currency")] public detallistaCurrency[] currency { get; set; }
        public detallistaPaymentTerms paymentTerms { get; set; }
        [XmlElement("allowanceCharge")] public detallistaAllowanceCharge[] allowanceCharge { get; set; }
        [XmlElement("lineItem")] public detallistaLineItem[] lineItem { get; set; }
        public detallistaTotalAmount totalAmount { get; set; }
        [XmlElement("TotalAllowanceCharge")] public detallistaTotalAllowanceCharge[] TotalAllowanceCharge { get; set; }

        [XmlAttribute] public string type { get; set; }
        [XmlAttribute] public string contentVersion { get; set; }
        [XmlAttribute] public string documentStructureVersion { get; set; }
        [XmlAttribute] public detallistaDocumentStatus documentStatus { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "detallista", Namespace);
        }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaDocumentStatus { ORIGINAL, COPY, REEMPLAZA, DELETE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaRequestForPaymentIdentification
    {
        public detallistaRequestForPaymentIdentificationEntityType entityType { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaRequestForPaymentIdentificationEntityType
    {
        INVOICE, DEBIT_NOTE, CREDIT_NOTE, LEASE_RECEIPT, HONORARY_RECEIPT, PARTIAL_INVOICE, TRANSPORT_DOCUMENT, AUTO_INVOICE
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaSpecialInstruction
    {
        [XmlElement("text")] public string[] text { get; set; }
        [XmlAttribute] public detallistaSpecialInstructionCode code { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaSpecialInstructionCode { AAB, DUT, PUR, ZZZ }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaOrderIdentification
    {
        [XmlElement("referenceIdentification")] public detallistaOrderIdentificationReferenceIdentification[] referenceIdentification { get; set; }
        [XmlElement(DataType = "date")] public DateTime ReferenceDate { get; set; }
        [XmlIgnore] public bool ReferenceDateSpecified { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaOrderIdentificationReferenceIdentification
    {
        [XmlAttribute] public detallistaOrderIdentificationReferenceIdentificationType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaOrderIdentificationReferenceIdentificationType { ON }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaReferenceIdentification
    {
        [XmlAttribute] public detallistaReferenceIdentificationType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaReferenceIdentificationType { AAE, ATZ, AWR, CK, ACE, DQ, IV, ON }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaDeliveryNote
    {
        [XmlElement("referenceIdentification")] public string[] referenceIdentification { get; set; }
        [XmlElement(DataType = "date")] public DateTime ReferenceDate { get; set; }
        [XmlIgnore] public bool ReferenceDateSpecified { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaBuyer
    {
        public string gln { get; set; }
        public detallistaBuyerContactInformation contactInformation { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaBuyerContactInformation
    {
        public detallistaBuyerContactInformationPersonOrDepartmentName personOrDepartmentName { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaBuyerContactInformationPersonOrDepartmentName
    {
        public string text { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaSeller
    {
        public string gln { get; set; }
        public detallistaSellerAlternatePartyIdentification alternatePartyIdentification { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaSellerAlternatePartyIdentification
    {
        [XmlAttribute] public detallistaSellerAlternatePartyIdentificationType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaSellerAlternatePartyIdentificationType { SELLER_ASSIGNED_IDENTIFIER_FOR_A_PARTY, IEPS_REFERENCE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaShipTo
    {
        public string gln { get; set; }
        public detallistaShipToNameAndAddress nameAndAddress { get; set; }
    }

    /// <summary>Name and address of the ship-to party: each item's element is named by the same position of ItemsElementName.</summary>
    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaShipToNameAndAddress
    {
        [XmlElement("city", typeof(string))]
        [XmlElement("name", typeof(string))]
        [XmlElement("postalCode", typeof(string))]
        [XmlElement("streetAddressOne", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items { get; set; }

        [XmlElement("ItemsElementName")] [XmlIgnore] public ItemsChoiceType[] ItemsElementName { get; set; }
    }

    [Serializable] [XmlType(Namespace = detallista.Namespace, IncludeInSchema = false)]
    public enum ItemsChoiceType { city, name, postalCode, streetAddressOne }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaInvoiceCreator
    {
        public string gln { get; set; }
        public detallistaInvoiceCreatorAlternatePartyIdentification alternatePartyIdentification { get; set; }
        public detallistaInvoiceCreatorNameAndAddress nameAndAddress { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaInvoiceCreatorAlternatePartyIdentification
    {
        [XmlAttribute] public detallistaInvoiceCreatorAlternatePartyIdentificationType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaInvoiceCreatorAlternatePartyIdentificationType { VA, IA, IEPS_REFERENCE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaInvoiceCreatorNameAndAddress
    {
        public string name { get; set; }
        public string streetAddressOne { get; set; }
        public string city { get; set; }
        public string postalCode { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaCustoms
    {
        public string gln { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaCurrency
    {
        [XmlElement("currencyFunction")] public detallistaCurrencyCurrencyFunction[] currencyFunction { get; set; }
        public decimal rateOfChange { get; set; }
        [XmlIgnore] public bool rateOfChangeSpecified { get; set; }
        [XmlAttribute] public detallistaCurrencyCurrencyISOCode currencyISOCode { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaCurrencyCurrencyISOCode { MXN, XEU, USD }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaCurrencyCurrencyFunction { BILLING_CURRENCY, PRICE_CURRENCY, PAYMENT_CURRENCY }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaPaymentTerms
    {
        public detallistaPaymentTermsNetPayment netPayment { get; set; }
        public detallistaPaymentTermsDiscountPayment discountPayment { get; set; }
        [XmlAttribute] public detallistaPaymentTermsPaymentTermsEvent paymentTermsEvent { get; set; }
        [XmlAttribute] public detallistaPaymentTermsPaymentTermsRelationTime PaymentTermsRelationTime { get; set; }
        [XmlIgnore] public bool PaymentTermsRelationTimeSpecified { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaPaymentTermsPaymentTermsEvent { DATE_OF_INVOICE, EFFECTIVE_DATE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaPaymentTermsPaymentTermsRelationTime { REFERENCE_AFTER_EVENT }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaPaymentTermsNetPayment
    {
        public detallistaPaymentTermsNetPaymentPaymentTimePeriod paymentTimePeriod { get; set; }
        [XmlAttribute] public detallistaPaymentTermsNetPaymentNetPaymentTermsType netPaymentTermsType { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaPaymentTermsNetPaymentNetPaymentTermsType { BASIC_NET, END_OF_MONTH, BASIC_DISCOUNT_OFFERED }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaPaymentTermsNetPaymentPaymentTimePeriod
    {
        public detallistaPaymentTermsNetPaymentPaymentTimePeriodTimePeriodDue timePeriodDue { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaPaymentTermsNetPaymentPaymentTimePeriodTimePeriodDue
    {
        public string value { get; set; }
        [XmlAttribute] public detallistaPaymentTermsNetPaymentPaymentTimePeriodTimePeriodDueTimePeriod timePeriod { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaPaymentTermsNetPaymentPaymentTimePeriodTimePeriodDueTimePeriod { DAYS }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaPaymentTermsDiscountPayment
    {
        public string percentage { get; set; }
        [XmlAttribute] public detallistaPaymentTermsDiscountPaymentDiscountType discountType { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaPaymentTermsDiscountPaymentDiscountType { ALLOWANCE_BY_PAYMENT_ON_TIME, SANCTION }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaAllowanceCharge
    {
        public detallistaAllowanceChargeSpecialServicesType specialServicesType { get; set; }
        [XmlIgnore] public bool specialServicesTypeSpecified { get; set; }
        public detallistaAllowanceChargeMonetaryAmountOrPercentage monetaryAmountOrPercentage { get; set; }
        [XmlAttribute] public detallistaAllowanceChargeAllowanceChargeType allowanceChargeType { get; set; }
        [XmlAttribute] public detallistaAllowanceChargeSettlementType settlementType { get; set; }
        [XmlAttribute] public string sequenceNumber { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaAllowanceChargeAllowanceChargeType { ALLOWANCE_GLOBAL, CHARGE_GLOBAL }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaAllowanceChargeSettlementType { BILL_BACK, OFF_INVOICE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaAllowanceChargeSpecialServicesType
    {
        AA, ABZ, ADO, ADS, ADT, AJ, CAC, COD, DA, DI, EAA, EAB, FA, FC, FG, FI, HD, PAD, PI, QD, RAA, SAB, TAE, TD, TS, TX, UM, VAB, ZZZ
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaAllowanceChargeMonetaryAmountOrPercentage
    {
        public detallistaAllowanceChargeMonetaryAmountOrPercentageRate rate { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaAllowanceChargeMonetaryAmountOrPercentageRate
    {
        public decimal percentage { get; set; }
        [XmlAttribute("base")] public detallistaAllowanceChargeMonetaryAmountOrPercentageRateBase @base { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaAllowanceChargeMonetaryAmountOrPercentageRateBase { INVOICE_VALUE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItem
    {
        public detallistaLineItemTradeItemIdentification tradeItemIdentification { get; set; }
        [XmlElement("alternateTradeItemIdentification")] public detallistaLineItemAlternateTradeItemIdentification[] alternateTradeItemIdentification { get; set; }
        public detallistaLineItemTradeItemDescriptionInformation tradeItemDescriptionInformation { get; set; }
        public detallistaLineItemInvoicedQuantity invoicedQuantity { get; set; }
        [XmlElement("aditionalQuantity")] public detallistaLineItemAditionalQuantity[] aditionalQuantity { get; set; }
        public detallistaLineItemGrossPrice grossPrice { get; set; }
        public detallistaLineItemNetPrice netPrice { get; set; }
        public detallistaLineItemAdditionalInformation AdditionalInformation { get; set; }
        [XmlElement("Customs")] public detallistaLineItemCustoms[] Customs { get; set; }
        public detallistaLineItemLogisticUnits LogisticUnits { get; set; }
        public detallistaLineItemPalletInformation palletInformation { get; set; }
        [XmlArrayItem("lotNumber", IsNullable = false)] public detallistaLineItemLotNumber[] extendedAttributes { get; set; }
        [XmlElement("allowanceCharge")] public detallistaLineItemAllowanceCharge[] allowanceCharge { get; set; }
        [XmlElement("tradeItemTaxInformation")] public detallistaLineItemTradeItemTaxInformation[] tradeItemTaxInformation { get; set; }
        public detallistaLineItemTotalLineAmount totalLineAmount { get; set; }
        [XmlAttribute] public string type { get; set; }
        [XmlAttribute(DataType = "integer")] public string number { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTradeItemIdentification
    {
        public string gtin { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAlternateTradeItemIdentification
    {
        [XmlAttribute] public detallistaLineItemAlternateTradeItemIdentificationType type { get; set; }
        [XmlText] public string[] Text { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemAlternateTradeItemIdentificationType { BUYER_ASSIGNED, SUPPLIER_ASSIGNED }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTradeItemDescriptionInformation
    {
        public string longText { get; set; }
        [XmlAttribute] public detallistaLineItemTradeItemDescriptionInformationLanguage language { get; set; }
        [XmlIgnore] public bool languageSpecified { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemTradeItemDescriptionInformationLanguage { ES, EN }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemInvoicedQuantity
    {
        [XmlAttribute] public string unitOfMeasure { get; set; }
        [XmlText] public string[] Text { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAditionalQuantity
    {
        [XmlAttribute] public detallistaLineItemAditionalQuantityQuantityType QuantityType { get; set; }
        [XmlText] public string[] Text { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemAditionalQuantityQuantityType { NUM_CONSUMER_UNITS, FREE_GOODS }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemGrossPrice
    {
        public decimal Amount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemNetPrice
    {
        public decimal Amount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAdditionalInformation
    {
        public detallistaLineItemAdditionalInformationReferenceIdentification referenceIdentification { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAdditionalInformationReferenceIdentification
    {
        [XmlAttribute] public detallistaLineItemAdditionalInformationReferenceIdentificationType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemAdditionalInformationReferenceIdentificationType { ON }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemCustoms
    {
        public string gln { get; set; }
        public detallistaLineItemCustomsAlternatePartyIdentification alternatePartyIdentification { get; set; }
        [XmlElement(DataType = "date")] public DateTime ReferenceDate { get; set; }
        public detallistaLineItemCustomsNameAndAddress nameAndAddress { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemCustomsAlternatePartyIdentification
    {
        [XmlAttribute] public detallistaLineItemCustomsAlternatePartyIdentificationType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemCustomsAlternatePartyIdentificationType { TN }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemCustomsNameAndAddress
    {
        public string name { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemLogisticUnits
    {
        public detallistaLineItemLogisticUnitsSerialShippingContainerCode serialShippingContainerCode { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemLogisticUnitsSerialShippingContainerCode
    {
        [XmlAttribute] public detallistaLineItemLogisticUnitsSerialShippingContainerCodeType type { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemLogisticUnitsSerialShippingContainerCodeType { BJ, SRV }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemPalletInformation
    {
        public string palletQuantity { get; set; }
        public detallistaLineItemPalletInformationDescription description { get; set; }
        public detallistaLineItemPalletInformationTransport transport { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemPalletInformationDescription
    {
        [XmlText] public string[] Text { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemPalletInformationTransport
    {
        public detallistaLineItemPalletInformationTransportMethodOfPayment methodOfPayment { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemPalletInformationTransportMethodOfPayment { PREPAID_BY_SELLER, PAID_BY_BUYER }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemLotNumber
    {
        [XmlAttribute(DataType = "date")] public DateTime productionDate { get; set; }
        [XmlIgnore] public bool productionDateSpecified { get; set; }
        [XmlText] public string Value { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAllowanceCharge
    {
        public detallistaLineItemAllowanceChargeSpecialServicesType specialServicesType { get; set; }
        [XmlIgnore] public bool specialServicesTypeSpecified { get; set; }
        public detallistaLineItemAllowanceChargeMonetaryAmountOrPercentage monetaryAmountOrPercentage { get; set; }
        [XmlAttribute] public detallistaLineItemAllowanceChargeAllowanceChargeType allowanceChargeType { get; set; }
        [XmlAttribute] public detallistaLineItemAllowanceChargeSettlementType settlementType { get; set; }
        [XmlIgnore] public bool settlementTypeSpecified { get; set; }
        [XmlAttribute] public string sequenceNumber { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemAllowanceChargeAllowanceChargeType { ALLOWANCE_GLOBAL, CHARGE_GLOBAL }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemAllowanceChargeSettlementType { OFF_INVOICE, CHARGE_TO_BE_PAID_BY_VENDOR, CHARGE_TO_BE_PAID_BY_CUSTOMER }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemAllowanceChargeSpecialServicesType
    {
        AA, ABZ, ADO, ADS, ADT, AJ, CAC, COD, DA, DI, EAA, EAB, FA, FC, FG, FI, HD, PAD, PI, QD, RAA, SAB, TAE, TD, TS, TX, UM, VAB, ZZZ
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAllowanceChargeMonetaryAmountOrPercentage
    {
        public string percentagePerUnit { get; set; }
        public detallistaLineItemAllowanceChargeMonetaryAmountOrPercentageRatePerUnit ratePerUnit { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemAllowanceChargeMonetaryAmountOrPercentageRatePerUnit
    {
        public string amountPerUnit { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTradeItemTaxInformation
    {
        public detallistaLineItemTradeItemTaxInformationTaxTypeDescription taxTypeDescription { get; set; }
        public string referenceNumber { get; set; }
        public detallistaLineItemTradeItemTaxInformationTradeItemTaxAmount tradeItemTaxAmount { get; set; }
        public detallistaLineItemTradeItemTaxInformationTaxCategory taxCategory { get; set; }
        [XmlIgnore] public bool taxCategorySpecified { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemTradeItemTaxInformationTaxTypeDescription { GST, VAT, LAC, AAA, ADD, FRT, LOC, STT, OTH }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaLineItemTradeItemTaxInformationTaxCategory { TRANSFERIDO, RETENIDO }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTradeItemTaxInformationTradeItemTaxAmount
    {
        public decimal taxPercentage { get; set; }
        public decimal taxAmount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTotalLineAmount
    {
        public detallistaLineItemTotalLineAmountGrossAmount grossAmount { get; set; }
        public detallistaLineItemTotalLineAmountNetAmount netAmount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTotalLineAmountGrossAmount
    {
        public decimal Amount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaLineItemTotalLineAmountNetAmount
    {
        public decimal Amount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaTotalAmount
    {
        public decimal Amount { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public class detallistaTotalAllowanceCharge
    {
        public detallistaTotalAllowanceChargeSpecialServicesType specialServicesType { get; set; }
        [XmlIgnore] public bool specialServicesTypeSpecified { get; set; }
        public decimal Amount { get; set; }
        [XmlIgnore] public bool AmountSpecified { get; set; }
        [XmlAttribute] public detallistaTotalAllowanceChargeAllowanceOrChargeType allowanceOrChargeType { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaTotalAllowanceChargeAllowanceOrChargeType { ALLOWANCE, CHARGE }

    [Serializable] [XmlType(AnonymousType = true, Namespace = detallista.Namespace)]
    public enum detallistaTotalAllowanceChargeSpecialServicesType
    {
        AA, ABZ, ADO, ADS, ADT, AJ, CAC, COD, DA, DI, EAA, EAB, FA, FC, FG, FI, HD, PAD, PI, QD, RAA, SAB, TAE, TD, TS, TX, UM, VAB, ZZZ
    }
}
