/*
 * Models an addenda as one XML element in its own namespace, with twenty-four string attributes
 * and one nested Articulos element. Every value is a string, so the serializer writes each exactly
 * as assigned and checks no number, date or reference. Callers must format amounts, rates and
 * references before setting them. Any property left null is omitted rather than written empty. The
 * namespace from XmlRoot takes effect when this class is serialized as the root.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Oxxo
{
    [Serializable, XmlRoot(ElementName="AddendaOXXO", Namespace="http://www.buzonfiscal.com/schema/xsd/oxxo")]
    public class AddendaOXXO: BaseEntity
    {
        /// <summary>
        /// Each backing field starts as null, so an attribute appears in the output only after its
        /// property has been assigned.
        /// </summary>
        private string _noVersAdd;
        private string _claseDoc;
        private string _plaza;
        private string _tipoProv;
        private string _locType;
        private string _folioPago;
        private string _ordCompra;
        private string _glnEmisor;
        private string _glnReceptor;
        private string _moneda;
        private string _tipoCambio;
        private string _cfdReferenciaSerie;
        private string _cfdReferenciaFolio;
        private string _montoDescuento0;
        private string _tipoDescuento0;
        private string _montoDescuento1;
        private string _tipoDescuento1;
        private string _montoDescuento2;
        private string _tipoDescuento2;
        private string _montoDescuento3;
        private string _tipoDescuento3;
        private string _importeTotal;
        private string _tipoValidacion;
        private string _fuenteNota;
        private Articulos _articulos;

        [XmlAttribute("noVersAdd")]
        public string noVersAdd
        {
            get { return _noVersAdd; }
            set { _noVersAdd = value; }
        }

        [XmlAttribute("claseDoc")]
        public string claseDoc
        {
            get { return _claseDoc; }
            set { _claseDoc = value; }
        }

        [XmlAttribute("plaza")]
        public string plaza
        {
            get { return _plaza; }
            set { _plaza = value; }
        }

        [XmlAttribute("tipoProv")]
        public string tipoProv
        {
            get { return _tipoProv; }
            set { _tipoProv = value; }
        }

        [XmlAttribute("locType")]
        public string locType
        {
            get { return _locType; }
            set { _locType = value; }
        }

        [XmlAttribute("folioPago")]
        public string folioPago
        {
            get { return _folioPago; }
            set { _folioPago = value; }
        }

        [XmlAttribute("ordCompra")]
        public string ordCompra
        {
            get { return _ordCompra; }
            set { _ordCompra = value; }
        }

        [XmlAttribute("glnEmisor")]
        public string glnEmisor
        {
            get { return _glnEmisor; }
            set { _glnEmisor = value; }
        }

        [XmlAttribute("glnReceptor")]
        public string glnReceptor
        {
            get { return _glnReceptor; }
            set { _glnReceptor = value; }
        }

        [XmlAttribute("moneda")]
        public string moneda
        {
            get { return _moneda; }
            set { _moneda = value; }
        }

        /// <summary>
        /// Kept as text, so the caller's formatting reaches the XML unchanged: a rate assigned as
        /// "17.5000" is written with all four decimals and with no culture conversion.
        /// </summary>
        [XmlAttribute("tipoCambio")]
        public string tipoCambio
        {
            get { return _tipoCambio; }
            set { _tipoCambio = value; }
        }

        /// <summary>
        /// The series and the folio are separate attributes, so if only one of them is set, only
        /// that one is written.
        /// </summary>
        [XmlAttribute("cfdReferenciaSerie")]
        public string cfdReferenciaSerie
        {
            get { return _cfdReferenciaSerie; }
            set { _cfdReferenciaSerie = value; }
        }

        [XmlAttribute("cfdReferenciaFolio")]
        public string cfdReferenciaFolio
        {
            get { return _cfdReferenciaFolio; }
            set { _cfdReferenciaFolio = value; }
        }

        /// <summary>
        /// Discounts use four fixed slots numbered 0 to 3, each an amount paired with a type
        /// attribute of the same suffix. Each attribute is written or omitted on its own null
        /// check.
        /// </summary>
        [XmlAttribute("montoDescuento0")]
        public string montoDescuento0
        {
            get { return _montoDescuento0; }
            set { _montoDescuento0 = value; }
        }

        [XmlAttribute("tipoDescuento0")]
        public string tipoDescuento0
        {
            get { return _tipoDescuento0; }
            set { _tipoDescuento0 = value; }
        }

        [XmlAttribute("montoDescuento1")]
        public string montoDescuento1
        {
            get { return _montoDescuento1; }
            set { _montoDescuento1 = value; }
        }

        [XmlAttribute("tipoDescuento1")]
        public string tipoDescuento1
        {
            get { return _tipoDescuento1; }
            set { _tipoDescuento1 = value; }
        }

        [XmlAttribute("montoDescuento2")]
        public string montoDescuento2
        {
            get { return _montoDescuento2; }
            set { _montoDescuento2 = value; }
        }

        [XmlAttribute("tipoDescuento2")]
        public string tipoDescuento2
        {
            get { return _tipoDescuento2; }
            set { _tipoDescuento2 = value; }
        }

        /// <summary>
        /// This is the last discount slot, so a fifth discount has nowhere to go in this element.
        /// </summary>
        [XmlAttribute("montoDescuento3")]
        public string montoDescuento3
        {
            get { return _montoDescuento3; }
            set { _montoDescuento3 = value; }
        }

        [XmlAttribute("tipoDescuento3")]
        public string tipoDescuento3
        {
            get { return _tipoDescuento3; }
            set { _tipoDescuento3 = value; }
        }

        /// <summary>
        /// Nothing computes this from the discount slots or the items, so the XML reports whatever
        /// string is assigned here.
        /// </summary>
        [XmlAttribute("importeTotal")]
        public string importeTotal
        {
            get { return _importeTotal; }
            set { _importeTotal = value; }
        }

        [XmlAttribute("tipoValidacion")]
        public string tipoValidacion
        {
            get { return _tipoValidacion; }
            set { _tipoValidacion = value; }
        }
        
        [XmlAttribute("fuenteNota")]
        public string fuenteNota
        {
            get { return _fuenteNota; }
            set { _fuenteNota = value; }
        }

        /// <summary>
        /// With no XmlElement attribute, the child is named Articulos after the property and is
        /// left out when null.
        /// </summary>
        public Articulos Articulos
        {
            get { return _articulos; }
            set { _articulos = value; }
        }
    }
}
