/*
 * Represents a Detallista total allowance or charge: the type is written as an
 * allowanceOrChargeType attribute, and the special services type and amount are child elements.
 * Amount is a string, so its numeric format is set by the caller.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    /// <summary>
    /// Implementación del complemento de Detallista llamado TotalAllowanceCharge
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "detallista:TotalAllowanceCharge")]
    public class TotalAllowanceCharge
    {
        private string _allowanceOrChargeType;
        private string _specialServicesType;
        private string _amount;

        /// <summary>
        /// This is the only member written as an attribute; the other two carry the detallista
        /// prefix in their element names.
        /// </summary>
        [XmlAttribute("allowanceOrChargeType")]
        public string AllowanceOrChargeType
        {
            get { return _allowanceOrChargeType; }
            set { _allowanceOrChargeType = value; }
        }

        [XmlElement("detallista:specialServicesType")]
        public string SpecialServicesType
        {
            get { return _specialServicesType; }
            set { _specialServicesType = value; }
        }

        [XmlElement("detallista:Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }
}
