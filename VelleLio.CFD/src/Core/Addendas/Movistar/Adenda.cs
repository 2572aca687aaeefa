/*
 * Models an addenda tree in the namespace given on the root element. Adenda holds five string
 * fields as child elements plus a Lineas container, LineasMovistar wraps the list, and each
 * LineaMovistar contributes numRecepcion and posicion attributes. The three classes nest in that
 * order when serialized. Lineas and Detalle carry no XmlElement attributes, so their element names
 * follow the property names.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Movistar
{
    [Serializable]
    [XmlRoot(ElementName = "adenda", Namespace = "com.adquira.invoice.cfd.adenda.tmm")]
    public class Adenda : BaseEntity
    {
        private string _pedido;
        private string _procesoCompra;
        private string _centroCosto;
        private string _cuentaContable;
        private string _areaFuncional;
        private LineasMovistar _lineas;

        [XmlElement("pedido")]
        public string Pedido
        {
            get { return _pedido; }
            set { _pedido = value; }
        }

        [XmlElement("areaFuncional")]
        public string AreaFuncional
        {
            get { return _areaFuncional; }
            set { _areaFuncional = value; }
        }

        [XmlElement("cuentaContable")]
        public string CuentaContable
        {
            get { return _cuentaContable; }
            set { _cuentaContable = value; }
        }

        [XmlElement("centroCosto")]
        public string CentroCosto
        {
            get { return _centroCosto; }
            set { _centroCosto = value; }
        }

        [XmlElement("procesoCompra")]
        public string ProcesoCompra
        {
            get { return _procesoCompra; }
            set { _procesoCompra = value; }
        }

        public LineasMovistar Lineas
        {
            get { return _lineas; }
            set { _lineas = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "lineas")]
    public class LineasMovistar
    {
        private ListaLineaMovistar _detalle;

        public ListaLineaMovistar Detalle
        {
            get { return _detalle; }
            set { _detalle = value; }
        }
    }

    /// <summary>
    /// XmlRoot names lineas here as well as on LineasMovistar; it only applies when this type is
    /// serialized as the document root, not when it appears as an item inside the list.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "lineas")]
    public class LineaMovistar
    {
        private string _numRecepcion;
        private string _posicion;

        [XmlAttribute("numRecepcion")]
        public string NumRecepcion
        {
            get { return _numRecepcion; }
            set { _numRecepcion = value; }
        }

        [XmlAttribute("posicion")]
        public string Posicion
        {
            set { _posicion = value; }
            get { return _posicion; }
        }
    }

    /// <summary>
    /// ObservableCollection subclass that gives the line list a concrete named type for the Detalle
    /// property.
    /// </summary>
    public class ListaLineaMovistar : System.Collections.ObjectModel.ObservableCollection<LineaMovistar> { }

}
