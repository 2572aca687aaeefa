/*
 * Holds per-line detail as one XML element whose data is carried entirely in attributes: a line
 * number, discount figures, tax fields, a no-print flag and fifteen free-form slots from CampoUno
 * to CampoQuince. The string attributes are written only when non-null. The int, bool and decimal
 * ones are value types and always appear, defaulting to 0, false and 0. Nothing in the class
 * computes or cross-checks its figures, so whoever fills it must keep them consistent.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable, XmlRoot("The (DI)_CONCEPTO")]
    public class Concepto
    {
        int renglonCfd;
        string _porcentajeDescuento;
        string _precioAntesDescuento;
        string _importeDescuento;
        string _precioBaseConDescuentoIncluido;
        string _subTotalConDescuentoIncluido;
        string _subTotalAntesDescuento;
        string _tipoIeps;
        string _tipoIvaTrasladado;
        string _campoUno;
        string _campoDos;
        string _campoTres;
        string _campoCuatro;
        string _campoCinco;
        string _campoSeis;
        string _campoSiete;
        string _campoOcho;
        string _campoNueve;
        string _campoDiez;
        string _campoOnce;
        string _campoDoce;
        string _campoTrece;
        string _campoCatorce;
        string _campoQuince;
        /// <summary>
        /// Value-type fields start at false and 0, and those defaults are what the XML shows for
        /// any line where they were never set.
        /// </summary>
        bool _noImprimirEnFactura;
        decimal _subTotalQueGravaIva;
        decimal _totalIeps;

        [XmlAttribute("subTotalConDescuentoIncluido")]
        public string SubTotalConDescuentoIncluido
        {
            get { return _subTotalConDescuentoIncluido; }
            set { _subTotalConDescuentoIncluido = value; }
        }

        [XmlAttribute("precioBaseConDescuentoIncluido")]
        public string PrecioBaseConDescuentoIncluido
        {
            get { return _precioBaseConDescuentoIncluido; }
            set { _precioBaseConDescuentoIncluido = value; }
        }

        [XmlAttribute("importeDescuento")]
        public string ImporteDescuento
        {
            get { return _importeDescuento; }
            set { _importeDescuento = value; }
        }

        [XmlAttribute("subTotalAntesDescuento")]
        public string SubTotalAntesDescuento
        {
            get { return _subTotalAntesDescuento; }
            set { _subTotalAntesDescuento = value; }
        }

        /// <summary>
        /// The pre-discount and discounted values sit in separate string attributes, and setting
        /// PrecioAntesDescuento updates no other field.
        /// </summary>
        [XmlAttribute("precioAntesDescuento")]
        public string PrecioAntesDescuento
        {
            get { return _precioAntesDescuento; }
            set { _precioAntesDescuento = value; }
        }

        /// <summary>
        /// Stored as the given text, so both "10" and "0.10" are accepted and the expected scale
        /// must be agreed with whoever reads the XML.
        /// </summary>
        [XmlAttribute("porcentajeDescuento")]
        public string PorcentajeDescuento
        {
            get { return _porcentajeDescuento; }
            set { _porcentajeDescuento = value; }
        }

        /// <summary>
        /// Serialized under the name renglon rather than the property name, so an unset line number
        /// is written as renglon="0".
        /// </summary>
        [XmlAttribute("renglon")]
        public int RenglonCfd
        {
            get { return renglonCfd; }
            set { renglonCfd = value; }
        }
        
        [XmlAttribute("tipoIeps")]
        public string TipoIeps
        {
            get { return _tipoIeps; }
            set { _tipoIeps = value; }
        }
        
        /// <summary>
        /// Decimals are written in invariant culture and keep their scale: 16.50m becomes "16.50"
        /// and 16.5m becomes "16.5", whatever the machine's regional settings.
        /// </summary>
        [XmlAttribute("totalIeps")]
        public decimal TotalIeps
        {
            get { return _totalIeps; }
            set { _totalIeps = value; }
        }
       
        /// <summary>
        /// Unlike the string price fields, this is a decimal, so it cannot carry caller-chosen
        /// formatting and it is always present.
        /// </summary>
        [XmlAttribute("subTotalQueGravaIva")]
        public decimal SubTotalQueGravaIva
        {
            get { return _subTotalQueGravaIva; }
            set { _subTotalQueGravaIva = value; }
        }

        [XmlAttribute("tipoIvaTrasladado")]
        public string TipoIvaTrasladado
        {
            get { return _tipoIvaTrasladado; }
            set { _tipoIvaTrasladado = value; }
        }

        /// <summary>
        /// Written as "true" or "false". Because false is the default, every line carries this
        /// attribute, even when printing was never suppressed.
        /// </summary>
        [XmlAttribute("noImprimirEnFactura")]
        public bool NoImprimirEnFactura
        {
            get { return _noImprimirEnFactura; }
            set { _noImprimirEnFactura = value; }
        }

        /// <summary>
        /// First of fifteen free-form slots, each its own attribute from campoUno to campoQuince,
        /// and the class gives none of them any meaning.
        /// </summary>
        [XmlAttribute("campoUno")]
        public string CampoUno
        {
            get { return _campoUno; }
            set { _campoUno = value; }
        }

        [XmlAttribute("campoDos")]
        public string CampoDos
        {
            get { return _campoDos; }
            set { _campoDos = value; }
        }

        [XmlAttribute("campoTres")]
        public string CampoTres
        {
            get { return _campoTres; }
            set { _campoTres = value; }
        }

        [XmlAttribute("campoCuatro")]
        public string CampoCuatro
        {
            get { return _campoCuatro; }
            set { _campoCuatro = value; }
        }

        [XmlAttribute("campoCinco")]
        public string CampoCinco
        {
            get { return _campoCinco; }
            set { _campoCinco = value; }
        }
        
        [XmlAttribute("campoSeis")]
        public string CampoSeis
        {
            get { return _campoSeis; }
            set { _campoSeis = value; }
        }

        [XmlAttribute("campoSiete")]
        public string CampoSiete
        {
            get { return _campoSiete; }
            set { _campoSiete = value; }
        }

        [XmlAttribute("campoOcho")]
        public string CampoOcho
        {
            get { return _campoOcho; }
            set { _campoOcho = value; }
        }

        [XmlAttribute("campoNueve")]
        public string CampoNueve
        {
            get { return _campoNueve; }
            set { _campoNueve = value; }
        }

        [XmlAttribute("campoDiez")]
        public string CampoDiez
        {
            get { return _campoDiez; }
            set { _campoDiez = value; }
        }

        [XmlAttribute("campoOnce")]
        public string CampoOnce
        {
            get { return _campoOnce; }
            set { _campoOnce = value; }
        }

        [XmlAttribute("campoDoce")]
        public string CampoDoce
        {
            get { return _campoDoce; }
            set { _campoDoce = value; }
        }

        [XmlAttribute("campoTrece")]
        public string CampoTrece
        {
            get { return _campoTrece; }
            set { _campoTrece = value; }
        }

        [XmlAttribute("campoCatorce")]
        public string CampoCatorce
        {
            get { return _campoCatorce; }
            set { _campoCatorce = value; }
        }

        /// <summary>
        /// This is the last slot, so a sixteenth value needs a new field, property and attribute.
        /// </summary>
        [XmlAttribute("campoQuince")]
        public string CampoQuince
        {
            get { return _campoQuince; }
            set { _campoQuince = value; }
        }
    }
}
