/*
 * Two XML-serializable data classes: requestForPaymentIdentification carries the entity type and
 * creator identifier, and orderIdentification carries a reference identification plus the
 * reference and promised delivery dates.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName = "requestForPaymentIdentification")]
    public class requestForPaymentIdentification
    {
        private string _entityType;
        private string _uniqueCreatorIdentification;

        [XmlElement("entityType")]
        public string EntityType
        {
            get { return _entityType; }
            set { _entityType = value; }
        }

        [XmlElement("uniqueCreatorIdentification")]
        public string UniqueCreatorIdentification
        {
            get { return _uniqueCreatorIdentification; }
            set { _uniqueCreatorIdentification = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "orderIdentification")]
    public class orderIdentification
    {
        private referenceIdentification _referenceIdentification;
        /// <summary>
        /// Dates are held as strings, so the serializer writes exactly the text the caller set, and
        /// any date format must be applied before assignment.
        /// </summary>
        private string _referenceDate;
        private string _fechaPromesaEnt;

        /// <summary>
        /// Without an XmlElement attribute the child element is named ReferenceIdentification,
        /// after the property, unlike the explicitly named elements beside it.
        /// </summary>
        public referenceIdentification ReferenceIdentification
        {
            get { return _referenceIdentification; }
            set { _referenceIdentification = value; }
        }

        [XmlElement("ReferenceDate")]
        public string ReferenceDate
        {
            get { return _referenceDate; }
            set { _referenceDate = value; }
        }

        /// <summary>
        /// Fecha de promesa de entrega
        /// </summary>
        [XmlElement("FechaPromesaEnt")]
        public string FechaPromesaEnt
        {
            get { return _fechaPromesaEnt; }
            set { _fechaPromesaEnt = value; }
        }
    }
}
