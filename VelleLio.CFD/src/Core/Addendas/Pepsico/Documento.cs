/*
 * Defines two attribute-only addenda elements: Proveedor, with an idProveedor attribute, and
 * Documento, which identifies the invoice through tipoDoc, folioUUID, serie, folio and referencia.
 * All values are strings stored as assigned, with no link to the comprobante data they describe.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Pepsico
{
    [Serializable]
    [XmlRoot(ElementName="Proveedor")]
    public class Proveedor
    {
        private string _idProveedor;

        [XmlAttribute("idProveedor")]
        public string IdProveedor
        {
            get { return _idProveedor; }
            set { _idProveedor = value; }
        }
    }

    /// <summary>
    /// Each property maps to an attribute, so Documento serializes as one empty element carrying up
    /// to five attributes; null ones are omitted.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Documento")]
    public class Documento
    {
        private string _tipoDoc;
        private string _folioUUID;
        private string _serie;
        private string _folio;
        private string _referencia;


        [XmlAttribute("tipoDoc")]
        public string TipoDoc
        {
            get { return _tipoDoc; }
            set { _tipoDoc = value; }
        }

        [XmlAttribute("folioUUID")]
        public string FolioUUID
        {
            get { return _folioUUID; }
            set { _folioUUID = value; }
        }

        [XmlAttribute("serie")]
        public string Serie
        {
            get { return _serie; }
            set { _serie = value; }
        }

        [XmlAttribute("folio")]
        public string Folio
        {
            get { return _folio; }
            set{ _folio = value; }
        }

        [XmlAttribute("referencia")]
        public string Referencia
        {
            get { return _referencia; }
            set{_referencia = value;}
        }
    }
}
