/*
 * XML-serializable root for the RequestCFD addenda. The version, order id, payment request id and
 * type go on the root tag as attributes, while the document, supplier and receptions are nested
 * child objects. It derives from BaseEntity and adds no logic of its own.
 */
using System;

using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Pepsico
{
    [Serializable]
    [XmlRoot(ElementName = "RequestCFD")]
    public class RequestCFD : BaseEntity
    {
        private string _version;
        private string _idPedido;
        private string _idSolicitudPago;
        private string _tipo;
        private Documento _documento;
        private Proveedor _proveedor;
        private Recepciones _recepciones;

        
        /// <summary>
        /// These are strings, so each is written as assigned, and a null value produces no
        /// attribute.
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlAttribute("idPedido")]
        public string IdPedido
        {
            get { return _idPedido; }
            set { _idPedido = value; }
        }

        [XmlAttribute("idSolicitudPago")]
        public string IdSolicitudPago
        {
            get { return _idSolicitudPago; }
            set { _idSolicitudPago = value; }
        }

        [XmlAttribute("tipo")]
        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public Documento Documento
        {
            get { return _documento; }
            set { _documento = value; }
        }

        public Proveedor Proveedor
        {
            get { return _proveedor; }
            set { _proveedor = value; }
        }

        /// <summary>
        /// XmlArray tells the serializer to write a Recepciones wrapper element with one child
        /// element for each item held in Recepciones.
        /// </summary>
        [XmlArray("Recepciones")]
        public Recepciones Recepciones
        {
            get { return _recepciones; }
            set { _recepciones = value; }
        }
    }
}
