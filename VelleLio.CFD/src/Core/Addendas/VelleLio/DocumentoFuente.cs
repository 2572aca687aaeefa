/*
 * Identifies the source document of a voucher by name, series and folio, all written as attributes
 * of one element. Null attributes are omitted, so any of the three can be missing from the output.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    /// <summary>
    /// Documento de origen del comprobante, identificado por nombre, serie y folio.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("The (DI)_DOCUMENTOFUENTE")]
    public class DocumentoFuente
    {
        #region Atributos
        private string _nombreDocumento;
        private string _serie;
        private string _folio;
        #endregion

        #region Propiedades

        [System.Xml.Serialization.XmlAttribute("nombreDocumento")]
        public string NombreDocumento { get { return _nombreDocumento; } set { _nombreDocumento = value; } }

        [System.Xml.Serialization.XmlAttribute("serie")]
        public string Serie { get { return _serie; } set { _serie = value; } }

        /// <summary>
        /// The folio stays a string, so leading zeros and letters pass through serialization
        /// unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("folio")]
        public string Folio { get { return _folio; } set { _folio = value; } }

        #endregion
    }
}
