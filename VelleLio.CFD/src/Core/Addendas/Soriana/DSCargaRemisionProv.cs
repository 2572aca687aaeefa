using System;
using System.Xml.Serialization;
using System.Xml;

namespace VelleLio.CFD.Core.Addendas.Soriana
{
    /// <summary>
    /// Esta clase hace la generacion del xml que sera adjuntado
    /// en la addenda para el sistema de Soriana
    /// </summary>
    [System.Xml.Serialization.XmlRoot("DSCargaRemisionProv")]
    [System.Serializable()]
    public class DSCargaRemisionProv : BaseEntity
    {
        private Remision _remision;
        [System.Xml.Serialization.XmlElement("Remision")]
        public Remision Remision { get { return _remision; } set { _remision = value; } }

        private Pedidoss _pedidos;
        [System.Xml.Serialization.XmlElement("Pedidos")]
        public Pedidoss Pedidos { get { return _pedidos; } set { _pedidos = value; } }

        private Articulos _articulos;
        /// <summary>
        /// XmlElement on a list drops the wrapper. Each Articulo is written as its own
        /// &lt;Articulos&gt; element directly under the root.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Articulos")]
        public Articulos Articulos { get { return _articulos; } set { _articulos = value; } }

    }
}
