/*
 * Describes the XML shape of the requestForPayment addenda. The root class puts five header values
 * on its tag as attributes and holds the parties, currency, line items and amounts as child
 * objects, while InvoiceCreator and ContactInformation describe two nested nodes. The classes hold
 * no logic: a caller fills the properties and XmlSerializer turns them into XML. Reference
 * properties left null are omitted from the output.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Addenda para facturas del grupo modelo
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "requestForPayment")]
    public class RequestForPayment
    {
        /// <summary>
        /// Every header value, including DeliveryDate, is a plain string, so dates and versions are
        /// written exactly as assigned.
        /// </summary>
        private string _deliveryDate;
        private string _documentStatus;
        private string _documentStructureVersion;
        private string _contentVersion;
        private string _type;
        private RequestForPaymentIdentification _requestForPaymentIdentification;
        private SpecialInstruction _specialInstruction;
        private OrderIdentification _orderIdentification;
        private Buyer _buyer;
        private Seller _seller;
        private ShipTo _shipTo;
        private InvoiceCreator _invoiceCreator;
        private Currency _currency;
        [XmlEnum]
        private ListLineItem _items;
        private TotalAmount _totalAmount;
        private BaseAmount _baseAmount;
        private Tax _tax;
        private PayableAmount _payableAmount;


        /// <summary>
        /// XmlAttribute places these five values on the root element itself instead of as child
        /// elements.
        /// </summary>
        [XmlAttribute("DeliveryDate")]
        public string DeliveryDate
        {
            get { return _deliveryDate; }
            set { _deliveryDate = value; }
        }

        [XmlAttribute("documentStatus")]
        public string DocumentStatus
        {
            get { return _documentStatus; }
            set { _documentStatus = value; }
        }

        [XmlAttribute("documentStructureVersion")]
        public string DocumentStructureVersion
        {
            get { return _documentStructureVersion; }
            set { _documentStructureVersion = value; }
        }

        [XmlAttribute("contentVersion")]
        public string ContentVersion
        {
            get { return _contentVersion; }
            set { _contentVersion = value; }
        }

        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Properties without XmlElement become child elements named after the property. For
        /// example, SpecialInstruction is written under that name even though its class declares
        /// the root name specialInstruction, which is used only when that class is serialized on
        /// its own.
        /// </summary>
        public RequestForPaymentIdentification RequestForPaymentIdentification
        {
            get { return _requestForPaymentIdentification; }
            set { _requestForPaymentIdentification = value; }
        }

        public SpecialInstruction SpecialInstruction
        {
            get { return _specialInstruction; }
            set { _specialInstruction = value; }
        }

        public OrderIdentification OrderIdentification
        {
            get { return _orderIdentification; }
            set { _orderIdentification = value; }
        }

        public Buyer Buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }

        public Seller Seller
        {
            get { return _seller; }
            set { _seller = value; }
        }

        public ShipTo ShipTo
        {
            get { return _shipTo; }
            set { _shipTo = value; }
        }

        public InvoiceCreator InvoiceCreator
        {
            get { return _invoiceCreator; }
            set { _invoiceCreator = value; }
        }

        public Currency Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public ListLineItem Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public TotalAmount TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; }
        }

        public BaseAmount BaseAmount
        {
            get { return _baseAmount; }
            set { _baseAmount = value; }
        }

        public Tax Tax
        {
            get { return _tax; }
            set { _tax = value; }
        }

        public PayableAmount PayableAmount
        {
            get { return _payableAmount; }
            set { _payableAmount = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "InvoiceCreator")]
    public class InvoiceCreator
    {
        private string _gln;
        private AlternatePartyIdentification _alternatePartyIdentification;
        private NameAndAddress _nameAndAddres;

        [XmlElement("gln")]
        public string gln
        {
            get { return _gln; }
            set { _gln = value; }
        }

        public AlternatePartyIdentification AlternatePartyIdentification
        {
            get { return _alternatePartyIdentification; }
            set { _alternatePartyIdentification = value; }
        }

        /// <summary>
        /// The child element name comes from the property as spelled, NameAndAddres, so renaming
        /// the property changes the XML output.
        /// </summary>
        public NameAndAddress NameAndAddres
        {
            get { return _nameAndAddres; }
            set { _nameAndAddres = value; }
        }
    }

    /// <summary>
    /// Wraps a single personOrDepartmentName node. The element is named contactInformation only
    /// when this class is serialized as a root.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "contactInformation")]
    public class ContactInformation
    {
        private PersonOrDepartmentName _personOrDepartmentName;

        public PersonOrDepartmentName PersonOrDepartmentName
        {
            get { return _personOrDepartmentName; }
            set { _personOrDepartmentName = value; }
        }

    }
}
