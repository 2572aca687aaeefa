/*
 * Root element of an addenda in its own XML namespace. It holds payment term, voucher type and
 * remarks as attributes, plus a list of detail entries, and it extends BaseEntity.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    [Serializable]
    [XmlRoot(ElementName="ap", Namespace="http://www.tiendasneto.com/ap")]
    public class Ap : BaseEntity
    {
        private string _plazoPago;
        [XmlAttribute("plazoPago")]
        public string PlazoPago
        {
            get { return _plazoPago; }
            set { _plazoPago = value; }
        }

        private string _tipoComprobante;
        [XmlAttribute("tipoComprobante")]
        public string TipoComprobante
        {
            get { return _tipoComprobante; }
            set { _tipoComprobante = value; }
        }

        private string _observaciones;
        [XmlAttribute("observaciones")]
        public string Obervaciones
        {
            get { return _observaciones; }
            set { _observaciones = value; }
        }

        private List<Detalle> _detalle;
        /// <summary>
        /// XmlElement on a list writes each item as a repeated Detalle element directly under ap,
        /// with no wrapping element. A null or empty list writes none.
        /// </summary>
        [XmlElement("Detalle")]
        public List<Detalle> Detalle
        {
            get { return _detalle; }
            set { _detalle = value; }
        }
    }
}
