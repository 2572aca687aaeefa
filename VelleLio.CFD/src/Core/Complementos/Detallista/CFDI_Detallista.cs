/*
 * Maps a retail-detail complement for XmlSerializer. Detallista is the root element, with content
 * version, document status, structure version and type as attributes. Each business block (payment
 * request, instructions, order, delivery note, buyer, seller, allowances, line items, totals) is a
 * nested object. The grossAmount type wraps a single Amount element. Root and element names carry
 * the detallista prefix written literally inside the name strings.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName="detallista:grossAmount")]
    public class grossAmount
    {
        private string _amount;

        [XmlElement("detallista:Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }

    /// <summary>
    /// Extends BaseEntity. The XmlRoot name applies when this type is serialized as the document
    /// root.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "detallista:detallista")]
    public class Detallista : BaseEntity
    {
        /// <summary>
        /// The four header values are strings, written as attributes only when set.
        /// </summary>
        private string _contentVersion;
        [XmlAttribute("contentVersion")]
        public string ContentVersion
        {
            get { return _contentVersion; }
            set { _contentVersion = value; }
        }

        private string documentStatus;
        [XmlAttribute("documentStatus")]
        public string DocumentStatus
        {
            get { return documentStatus; }
            set { documentStatus = value; }
        }

        private string _documentStructureVersion;
        [XmlAttribute("documentStructureVersion")]
        public string DocumentStructureVersion
        {
            get { return _documentStructureVersion; }
            set { _documentStructureVersion = value; }
        }

        private string _type;
        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Nested blocks carry no XmlElement, so each is written under its property name (for
        /// example RequestForPaymentIdentification) and omitted while null.
        /// </summary>
        private requestForPaymentIdentification _requestForPaymentIdentification;
        public requestForPaymentIdentification RequestForPaymentIdentification
        {
            get { return _requestForPaymentIdentification; }
            set { _requestForPaymentIdentification = value; }
        }

        private specialInstruction _specialInstruction;
        public specialInstruction SpecialInstruction
        {
            get { return _specialInstruction; }
            set { _specialInstruction = value; }
        }

        private orderIdentification _orderIdentification;
        public orderIdentification OrderIdentification
        {
            get { return _orderIdentification; }
            set { _orderIdentification = value; }
        }

        private AdditionalInformation _additionalInformation;
        public AdditionalInformation AdditionalInformation
        {
            get { return _additionalInformation; }
            set { _additionalInformation = value; }
        }

        private DeliveryNote _deliveryNote;
        public DeliveryNote DeliveryNote
        {
            get { return _deliveryNote; }
            set { _deliveryNote = value; }
        }

        private buyer _buyer;
        public buyer Buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }

        private seller _seller;
        public seller Seller
        {
            get { return _seller; }
            set { _seller = value; }
        }

        private allowanceCharge _allowanceCharge;
        public allowanceCharge AllowanceCharge
        {
            get { return _allowanceCharge; }
            set { _allowanceCharge = value; }
        }

        /// <summary>
        /// Whatever ListaLineItem holds is written inside an element named ListaLineItem, since
        /// this property has no mapping attribute.
        /// </summary>
        private ListaLineItem _listaLineItem;
        public ListaLineItem ListaLineItem
        {
            get { return _listaLineItem; }
            set { _listaLineItem = value; }
        }

        private totalAmount _totalAmount;
        public totalAmount TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; }
        }

        /// <summary>
        /// Totals come as two separate optional blocks, the total amount and the total
        /// allowance-or-charge.
        /// </summary>
        private TotalAllowanceCharge _totalAllowanceCharge;
        public TotalAllowanceCharge TotalAllowanceCharge
        {
            get { return _totalAllowanceCharge; }
            set { _totalAllowanceCharge = value; }
        }
    }

}
