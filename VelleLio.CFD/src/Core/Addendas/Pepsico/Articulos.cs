/*
 * Maps one Detalle line item of an addenda: sixteen string fields, each written as an attribute of
 * the Detalle element. They cover the serial number, item code, description, quantity, several IVA
 * and IEPS figures, unit and list prices, charges, discounts and the net amount. A collection type
 * at the end gathers these items into an observable list. Values are stored exactly as assigned;
 * no arithmetic links precioLista, importeCargos, importeDescuentos and importeNeto.
 */
using System;
using System.Xml.Serialization;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Core.Addendas.Pepsico
{
    /// <summary>
    /// This class shares the name Detalle with another addenda's item type; the separate namespace
    /// keeps them distinct, so imports must pick one.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName="Detalle")]
    public class Detalle
    {
        /// <summary>
        /// These are the backing fields; a null field is left out of the serialized element, so an
        /// unset value produces no attribute.
        /// </summary>
        private string _noSerie;
        private string _codigoPepsico;
        private string _descripcion;
        private string _cantidad;
        private string _ieps;
        private string _ivaImpRet;
        private string _ivaImp;
        private string _costoUnitario;
        private string _negociado;
        private string _factorReduccion;
        private string _precioLista;
        private string _ivaTabaco;
        private string _precioConIva;
        private string _importeCargos;
        private string _importeDescuentos;
        private string _importeNeto;

        [XmlAttribute("noSerie")]
        public string noSerie
        {
            get { return _noSerie; }
            set { _noSerie = value; }
        }

        [XmlAttribute("codigoPepsico")]
        public string codigoPepsico
        {
            get
            { return _codigoPepsico; }
            set
            { _codigoPepsico = value; }
        }

        [XmlAttribute("descripcion")]
        public string descripcion
        {
            get { return _descripcion; }
            set
            { _descripcion = value; }
        }

        [XmlAttribute("cantidad")]
        public string cantidad
        {
            get { return _cantidad; }
            set
            { _cantidad = value; }
        }

        [XmlAttribute("ieps")]
        public string ieps
        {
            get{ return _ieps; }
            set
            { _ieps = value; }
        }

        [XmlAttribute("ivaImpRet")]
        public string ivaImpRet
        {
            get { return _ivaImpRet; }
            set{ _ivaImpRet = value; }
        }

        [XmlAttribute("ivaImp")]
        public string ivaImp
        {
            get { return _ivaImp; }
            set{_ivaImp = value;}
        }

        /// <summary>
        /// Several properties here declare set before get; the order has no effect on behaviour.
        /// </summary>
        [XmlAttribute("costoUnitario")]
        public string costoUnitario
        {
            set{_costoUnitario = value;}
            get { return _costoUnitario; }
        }

        [XmlAttribute("negociado")]
        public string negociado
        {
            set{_negociado = value;}
            get { return _negociado; }
        }

        /// <summary>
        /// factorReduccion is free text; no range or format is enforced on assignment.
        /// </summary>
        [XmlAttribute("factorReduccion")]
        public string factorReduccion
        {
            set
            {_factorReduccion = value;}
            get { return _factorReduccion; }
        }

        [XmlAttribute("precioLista")]
        public string precioLista
        { 
            set{ _precioLista = value;}
            get { return _precioLista; }
        }

        /// <summary>
        /// ivaTabaco is kept apart from ivaImp and ieps; no total here combines them.
        /// </summary>
        [XmlAttribute("ivaTabaco")]
        public string ivaTabaco
        {
            get { return _ivaTabaco; }
            set{_ivaTabaco = value;}
        }

        [XmlAttribute("precioConIva")]
        public string precioConIva
        {
            set { _precioConIva = value; }
            get { return _precioConIva; }
        }


        [XmlAttribute("importeCargos")]
        public string importeCargos
        {
            set { _importeCargos = value; }
            get { return _importeCargos; }
        }

        [XmlAttribute("importeDescuentos")]
        public string importeDescuentos
        {
            set { _importeDescuentos = value; }
            get { return _importeDescuentos; }
        }

        [XmlAttribute("importeNeto")]
        public string importeNeto
        {
            set { _importeNeto = value; }
            get { return _importeNeto; }
        }


    }

    /// <summary>
    /// Collection type that holds these Detalle items, so a list of line items can be assigned as
    /// one property.
    /// </summary>
    public class ListDetallePepsico : System.Collections.ObjectModel.ObservableCollection<Detalle> { }
}
