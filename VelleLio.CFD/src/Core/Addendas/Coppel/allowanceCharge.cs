/*
 * Holds one discount or charge of the Coppel addenda as strings for XmlSerializer. Sequence
 * number, settlement type and charge type are written as attributes of the element, while the
 * special services type and the amount-or-percentage object become child elements. Nothing is
 * checked or converted, so the caller must supply each text exactly as it should appear.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase representa un descuento o cargo aplicado a la factura
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "allowanceCharge")]
    public class allowanceCharge
    {
        #region Atributos
        private string _sequenceNumber;
        private string _settlementType;
        private string _allowanceChargeType;
        private string _specialServicesType;
        private monetaryAmountOrPercentage _monetaryAmountOrPercentage;
        #endregion

        #region Propiedades

        [System.Xml.Serialization.XmlAttribute("sequenceNumber")]
        public string SequenceNumber { get { return _sequenceNumber; } set { _sequenceNumber = value; } }

        [System.Xml.Serialization.XmlAttribute("settlementType")]
        public string SettlementType { get { return _settlementType; } set { _settlementType = value; } }

        [System.Xml.Serialization.XmlAttribute("allowanceChargeType")]
        public string AllowanceChargeType { get { return _allowanceChargeType; } set { _allowanceChargeType = value; } }

        /// <summary>
        /// Written as a child element, not as an attribute like the three values above.
        /// </summary>
        [System.Xml.Serialization.XmlElement("specialServicesType")]
        public string SpecialServicesType { get { return _specialServicesType; } set { _specialServicesType = value; } }

        /// <summary>
        /// Has no XML attribute, so XmlSerializer writes it as a child element named after the
        /// property, and a null value is left out.
        /// </summary>
        public monetaryAmountOrPercentage MonetaryAmountOrPercentage { get { return _monetaryAmountOrPercentage; } set { _monetaryAmountOrPercentage = value; } }

        #endregion
    }
}
