/*
 * Describes one order row for XML output, plus a collection type that holds several rows. Id and
 * RowOrder are attributes. The other five properties have no XML attributes, so each becomes a
 * child element named after its property and is omitted when null. ListaPedido adds nothing to
 * ObservableCollection, so it raises change notifications as rows are added or removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Soriana
{
    [Serializable, XmlRoot(ElementName = "Pedidos")]
    public class Pedidos
    {
        private string _id;
        private string _rowOrder;
        private string _proveedor;
        private string _remision;
        private string _folioPedido;
        private string _tienda;
        private string _cantidadArticulos;

        [XmlAttribute("Id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute("RowOrder")]
        public string RowOrder
        {
            get { return _rowOrder; }
            set { _rowOrder = value; }
        }

        public string Proveedor
        {
            get { return _proveedor; }
            set { _proveedor = value; }   
        }

        public string Remision
        {
            get { return _remision; }
            set { _remision = value; }
        }

        public string FolioPedido
        {
            get { return _folioPedido; }
            set { _folioPedido = value; }
        }

        public string Tienda
        {
            get { return _tienda; }
            set { _tienda = value; }
        }

        public string CantidadArticulos
        {
            get { return _cantidadArticulos; }
            set { _cantidadArticulos = value; }
        }
    }

    /// <summary>
    /// When this collection is serialized as the root, the element is named Pedidoss and each row
    /// is written as a child element inside it.
    /// </summary>
    [Serializable, XmlRoot(ElementName = "Pedidoss")]
    public class ListaPedido : ObservableCollection<Pedidos>
    {
    }
}
