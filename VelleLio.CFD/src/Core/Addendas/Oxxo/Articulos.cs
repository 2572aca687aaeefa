/*
 * Defines the Articulos addenda tree: Articulos holds a ListDetalle, and each Detalle item writes
 * its nineteen string fields as attributes of one element. Delivery data, store, product,
 * quantity, serial numbers, an IVA pair, three IEPS percentage and amount pairs, and a net amount
 * are all kept as text. The caller therefore formats numbers and dates before assignment. Nothing
 * here computes or checks that the amounts add up to ImporteNeto.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Oxxo
{
    [Serializable]
    [XmlRoot(ElementName = "Detalle")]
    public class Detalle
    {
        /// <summary>
        /// There is one backing field per attribute; a null field means that attribute is omitted
        /// from the serialized Detalle element.
        /// </summary>
        private string _pedidoAdicional;
        private string _remision;
        /// <summary>
        /// This field is held as a string, so the date format written is exactly what the caller
        /// assigned.
        /// </summary>
        private string _fechaEntrega;
        private string _crTienda;
        private string _nombreTienda;
        private string _numProducto;
        private string _descripcion;
        private string _unidadMedida;
        private string _cantidad;
        private string _noSerieProductos;
        private string _porcIva;
        private string _montoIva;
        /// <summary>
        /// IEPS uses three fixed percentage and amount slots rather than a list, so only three IEPS
        /// rates can be represented per item.
        /// </summary>
        private string _porcIeps1;
        private string _montoIeps1;
        private string _porcIeps2;
        private string _montoIeps2;
        private string _porcIeps3;
        private string _montoIeps3;
        private string _ImporteNeto;


        /// <summary>
        /// Property names are lower-case so they match the attribute names exactly.
        /// </summary>
        [XmlAttribute("pedidoAdicional")]
        public string pedidoAdicional
        {
            get { return _pedidoAdicional; }
            set
            { _pedidoAdicional = value; }
        }

        [XmlAttribute("remision")]
        public string remision
        {
            get { return _remision; }
            set
            {
                _remision = value;
            }
        }

        [XmlAttribute("fechaEntrega")]
        public string fechaEntrega
        {
            get { return _fechaEntrega; }
            set
            {
                _fechaEntrega = value;
            }
        }

        [XmlAttribute("crTienda")]
        public string crTienda
        {
            get { return _crTienda; }
            set
            {
                _crTienda = value;
            }
        }

        [XmlAttribute("nombreTienda")]
        public string nombreTienda
        {
            get { return _nombreTienda; }
            set
            {
                _nombreTienda = value;
            }
        }

        [XmlAttribute("numProducto")]
        public string numProducto
        {
            get { return _numProducto; }
            set
            {
                _numProducto = value;
            }
        }

        [XmlAttribute("descripcion")]
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
            }
        }

        [XmlAttribute("unidadMedida")]
        public string unidadMedida
        {
            get { return _unidadMedida; }
            set
            {
                _unidadMedida = value;
            }
        }

        /// <summary>
        /// cantidad is text, not a number, so a decimal separator or thousands grouping passes
        /// through unchanged.
        /// </summary>
        [XmlAttribute("cantidad")]
        public string cantidad
        {
            get { return _cantidad; }
            set
            {
                _cantidad = value;
            }
        }

        [XmlAttribute("noSerieProductos")]
        public string noSerieProductos
        {
            get { return _noSerieProductos; }
            set
            {
                _noSerieProductos = value;
            }
        }

        /// <summary>
        /// porcIva and montoIva are independent strings; setting one does not derive or update the
        /// other.
        /// </summary>
        [XmlAttribute("porcIva")]
        public string porcIva
        {
            get { return _porcIva; }
            set
            {
                _porcIva = value;
            }
        }

        [XmlAttribute("montoIva")]
        public string montoIva
        {
            get { return _montoIva; }
            set
            {
                _montoIva = value;
            }
        }

        [XmlAttribute("porcIeps1")]
        public string porcIeps1
        {
            get { return _porcIeps1; }
            set
            {
                _porcIeps1 = value;
            }
        }

        [XmlAttribute("montoIeps1")]
        public string montoIeps1
        {
            get { return _montoIeps1; }
            set
            {
                _montoIeps1 = value;
            }
        }


        [XmlAttribute("porcIeps2")]
        public string porcIeps2
        {
            get { return _porcIeps2; }
            set
            {
                _porcIeps2 = value;
            }
        }

        [XmlAttribute("montoIeps2")]
        public string montoIeps2
        {
            get { return _montoIeps2; }
            set
            {
                _montoIeps2 = value;
            }
        }

        [XmlAttribute("porcIeps3")]
        public string porcIeps3
        {
            get { return _porcIeps3; }
            set
            {
                _porcIeps3 = value;
            }
        }

        [XmlAttribute("montoIeps3")]
        public string montoIeps3
        {
            get { return _montoIeps3; }
            set
            {
                _montoIeps3 = value;
            }
        }

        /// <summary>
        /// This attribute keeps the capital I, unlike every other attribute of Detalle; renaming it
        /// changes the XML.
        /// </summary>
        [XmlAttribute("ImporteNeto")]
        public string ImporteNeto
        {
            get { return _ImporteNeto; }
            set
            {
                _ImporteNeto = value;
            }
        }
    }
    
    /// <summary>
    /// Concrete ObservableCollection type for the Detalle items; ListDetalleOxxo wraps the same
    /// element type.
    /// </summary>
    public class ListDetalle : System.Collections.ObjectModel.ObservableCollection<Detalle> { }

    /// <summary>
    /// Root container whose Detalle property serializes the whole list; a null list produces no
    /// item elements.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Articulos")]
    public class Articulos
    {
        private ListDetalle _detalle;

        public ListDetalle Detalle
        {
            get { return _detalle; }
            set { _detalle = value; }
        }
    }
}
