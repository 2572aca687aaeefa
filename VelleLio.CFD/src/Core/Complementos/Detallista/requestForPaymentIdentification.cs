using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    #region Detallista RequestForPaymentIdentification
    /// <summary>
    /// El elemento “requestForPaymentIdentification” contiene el atributo “entityType” y que identifica  el tipo de entidad al que se refiere el documento y que para la versión actual de factura electrónica, su valor siempre será “INVOICE”, es decir, solamente aceptará facturas.
    /// </summary>
    [Serializable]
    [XmlRoot("detallista:requestForPaymentIdentification")]
    public class requestForPaymentIdentification
    {
        /// <summary>
        /// Serialized as the prefixed element "detallista:entityType". The prefix is part of the
        /// literal name and is not bound through namespace mapping.
        /// </summary>
        private string _entityType;
        /// <summary>
        /// Identifica el tipo de entidad al que se refiere el documento y que para la versión actual de factura electrónica, su valor siempre será “INVOICE”, es decir, solamente aceptará facturas.
        /// </summary>
        [XmlElement("detallista:entityType")]
        public string EntityType
        {
            get { return _entityType; }
            set { _entityType = value; }
        }


    }
    #endregion

}
