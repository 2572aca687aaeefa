/*
 * Plain data classes that XmlSerializer turns into an addenda document and back, with
 * requestForPayment as the root that holds identification, parties, amounts, a list of line items
 * and a ListTaxes of tax entries. Every value is kept as a string, so numbers and dates are
 * written exactly as the caller formats them, and nothing here parses or checks them. Properties
 * marked XmlAttribute become attributes, those marked XmlElement or left unmarked become child
 * elements, and XmlText puts a value in the element's own text. An XmlRoot name applies only when
 * that class is serialized as the document root; as a child, the containing property decides the
 * element name.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Wraps a single gtin child element; with a null Gtin the serializer writes an empty
    /// tradeItemIdentification element.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "tradeItemIdentification")]
    public class tradeItemIdentification
    {
        private string _gtin;

        [System.Xml.Serialization.XmlElementAttribute("gtin")]
        public string Gtin
        {
            get
            {
                return this._gtin;
            }
            set
            {
                this._gtin = value;
            }
        }
    }

    /// <summary>
    /// One tax entry: Type becomes an attribute and the other three become child elements, so Type
    /// "X" with TaxAmount "16.00" and nothing else set gives roughly &lt;tax
    /// type="X"&gt;&lt;taxAmount&gt;16.00&lt;/taxAmount&gt;&lt;/tax&gt;, because null members are
    /// left out.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "tax")]
    public class tax
    {
        private string _type;
        private string _taxPercentage;
        private string _taxAmount;
        private string _taxCategory;

        [System.Xml.Serialization.XmlAttributeAttribute("type")]
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("taxPercentage")]
        public string TaxPercentage
        {
            get
            {
                return this._taxPercentage;
            }
            set
            {
                this._taxPercentage = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("taxAmount")]
        public string TaxAmount
        {
            get
            {
                return this._taxAmount;
            }
            set
            {
                this._taxAmount = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("taxCategory")]
        public string TaxCategory
        {
            get
            {
                return this._taxCategory;
            }
            set
            {
                this._taxCategory = value;
            }
        }
    }

    /// <summary>
    /// Collection type behind requestForPayment.Taxes; as an ObservableCollection it raises change
    /// events on add and remove, and XmlSerializer writes each item as a tax element inside the
    /// wrapper.
    /// </summary>
    public class ListTaxes : ObservableCollection<tax>
    { }


    /// <summary>
    /// The five string attributes below are written on this element, and every other property
    /// becomes a child element.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "requestForPayment")]
    public class requestForPayment : BaseEntity
    {
        /// <summary>
        /// Backing fields for the root attributes; because DeliveryDate is a string it is written
        /// verbatim, so the caller must supply the date already formatted.
        /// </summary>
        private string _deliveryDate;
        private string _documentStatus;
        private string _documentStructureVersion;
        private string _contentVersion;
        private string _type;
        /// <summary>
        /// Child sections stay null until assigned, and XmlSerializer skips null members, so an
        /// unset section simply does not appear in the output.
        /// </summary>
        private requestForPaymentIdentification _requestForPaymentIdentification;
        private specialInstruction _specialInstruction;
        private orderIdentification _orderIdentification;
        private AdditionalInformation _additionalInformation;
        private buyer _buyer;
        private seller _seller;
        private shipTo _shipTo;
        private currency _currency;
        private FleteCaja _fleteCaja;
        private allowanceCharge _allowanceCharge;
        private ListLineItem _items;
        private totalAmount _totalAmount;
        private TotalAllowanceCharge _totalAllowanceCharge;
        private baseAmount _baseAmount;
        private ListTaxes _taxes;
        private payableAmount _payableAmount;

        [System.Xml.Serialization.XmlAttributeAttribute("DeliveryDate")]
        public string DeliveryDate
        {
            get
            {
                return this._deliveryDate;
            }
            set
            {
                this._deliveryDate = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("documentStatus")]
        public string DocumentStatus
        {
            get
            {
                return this._documentStatus;
            }
            set
            {
                this._documentStatus = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("documentStructureVersion")]
        public string DocumentStructureVersion
        {
            get
            {
                return this._documentStructureVersion;
            }
            set
            {
                this._documentStructureVersion = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("contentVersion")]
        public string ContentVersion
        {
            get
            {
                return this._contentVersion;
            }
            set
            {
                this._contentVersion = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("type")]
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// With no XmlElement attribute, the child is written as an element named
        /// RequestForPaymentIdentification after the property, and the child type's own XmlRoot
        /// name is not used; the same holds for every child property below.
        /// </summary>
        public requestForPaymentIdentification RequestForPaymentIdentification
        {
            get
            {
                return this._requestForPaymentIdentification;
            }
            set
            {
                this._requestForPaymentIdentification = value;
            }
        }

        public specialInstruction SpecialInstruction
        {
            get
            {
                return this._specialInstruction;
            }
            set
            {
                this._specialInstruction = value;
            }
        }

        public orderIdentification OrderIdentification
        {
            get
            {
                return this._orderIdentification;
            }
            set
            {
                this._orderIdentification = value;
            }
        }

        public AdditionalInformation AdditionalInformation
        {
            get
            {
                return this._additionalInformation;
            }
            set
            {
                this._additionalInformation = value;
            }
        }

        public buyer Buyer
        {
            get
            {
                return this._buyer;
            }
            set
            {
                this._buyer = value;
            }
        }

        public seller Seller
        {
            get
            {
                return this._seller;
            }
            set
            {
                this._seller = value;
            }
        }

        public shipTo ShipTo
        {
            get
            {
                return this._shipTo;
            }
            set
            {
                this._shipTo = value;
            }
        }

        public currency Currency
        {
            get
            {
                return this._currency;
            }
            set
            {
                this._currency = value;
            }
        }

        public FleteCaja FleteCaja
        {
            get
            {
                return this._fleteCaja;
            }
            set
            {
                this._fleteCaja = value;
            }
        }

        public allowanceCharge AllowanceCharge
        {
            get
            {
                return this._allowanceCharge;
            }
            set
            {
                this._allowanceCharge = value;
            }
        }

        /// <summary>
        /// Written as an Items wrapper element with one child per entry; a null list leaves out the
        /// wrapper, while an empty list writes an empty one.
        /// </summary>
        public ListLineItem Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }

        public totalAmount TotalAmount
        {
            get
            {
                return this._totalAmount;
            }
            set
            {
                this._totalAmount = value;
            }
        }

        public TotalAllowanceCharge TotalAllowanceCharge
        {
            get
            {
                return this._totalAllowanceCharge;
            }
            set
            {
                this._totalAllowanceCharge = value;
            }
        }

        public baseAmount BaseAmount
        {
            get
            {
                return this._baseAmount;
            }
            set
            {
                this._baseAmount = value;
            }
        }

        /// <summary>
        /// Follows the same rule as Items: a Taxes wrapper element holding one tax element per
        /// entry.
        /// </summary>
        public ListTaxes Taxes
        {
            get
            {
                return this._taxes;
            }
            set
            {
                this._taxes = value;
            }
        }

        public payableAmount PayableAmount
        {
            get
            {
                return this._payableAmount;
            }
            set
            {
                this._payableAmount = value;
            }
        }

        /// <summary>
        /// Like the other child sections, written as a CadenaOriginal element only when assigned.
        /// </summary>
        private cadenaOriginal _cadenaOriginal;
        public cadenaOriginal CadenaOriginal
        {
            get { return _cadenaOriginal; }
            set { _cadenaOriginal = value; }
        }
    }

    /// <summary>
    /// Shares its name with the class in the Detallista namespace, and the two do not clash because
    /// the namespaces differ. Value becomes the element text and Type an attribute, so Value "123"
    /// with Type "X" gives &lt;referenceIdentification
    /// type="X"&gt;123&lt;/referenceIdentification&gt; when serialized as the root.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "referenceIdentification")]
    public class referenceIdentification
    {
        private string _value;
        private string _type;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("type")]
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }
    }

    /// <summary>
    /// Holds the amount in a child element literally named Amount, with a capital A.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "grossAmount")]
    public class grossAmount
    {
        private string _amount;

        [System.Xml.Serialization.XmlElementAttribute("Amount")]
        public string Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }
    } 
}
