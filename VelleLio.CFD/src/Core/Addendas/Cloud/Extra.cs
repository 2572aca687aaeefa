/*
 * Describes the Extra XML element: seven string values about the origin store, destination store
 * and customer number. Each value is written as a child element whose name comes from its
 * XmlElement attribute, not from the property name. Every value stays a string, so no format or
 * numeric check happens here. A property left null is omitted from the serialized output.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Cloud
{
    [Serializable]
    [XmlRoot(ElementName = "Extra")]
    public class Extra
    {
        private string _tiendaOrigen;
        private string _nombreTiendaOrigen;
        private string _tiendaDestino;
        private string _nombreTiendaDestino;
        private string _direccionTiendaDestino;
        private string _ceDestino;
        private string _numeroCliente;

        [XmlElement("tiendaOrigen")]
        public string TiendaOrigen
        {
            get { return _tiendaOrigen; }
            set { _tiendaOrigen = value; }
        }

        [XmlElement("nombreTiendaOrigen")]
        public string NombreTiendaOrigen
        {
            get { return _nombreTiendaOrigen; }
            set { _nombreTiendaOrigen = value; }
        }

        [XmlElement("tiendaDestino")]
        public string TiendaDestino
        {
            get { return _tiendaDestino; }
            set { _tiendaDestino = value; }
        }
        
        [XmlElement("nombreTiendaDestino")]
        public string NombreTiendaDestino
        {
            get { return _nombreTiendaDestino; }
            set { _nombreTiendaDestino = value; }
        }

        [XmlElement("direccionTiendaDestino")]
        public string DireccionTiendaDestino
        {
            get { return _direccionTiendaDestino; }
            set { _direccionTiendaDestino = value; }
        }

        /// <summary>
        /// The element name is upper-case CEDestino while the property is CeDestino; renaming the
        /// attribute changes the XML produced.
        /// </summary>
        [XmlElement("CEDestino")]
        public string CeDestino
        {
            get { return _ceDestino; }
            set { _ceDestino = value; }
        }

        [XmlElement("numeroCliente")]
        public string NumeroCliente
        {
            get { return _numeroCliente; }
            set { _numeroCliente = value; }
        } 
    }
}
