/*
 * Root object of the SuperNeto addenda. It is written as an element named ap in the addenda's
 * namespace and wraps a single Ap child, which is also named ap.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    /// <summary>
    /// Elemento raíz de la addenda.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "ap", Namespace = "http://www.tiendasneto.com/ap")]
    public class Comprobante : BaseEntity
    {
        #region Atributos
        private Ap _ap;
        #endregion

        #region Propiedades

        /// <summary>
        /// A null Ap leaves the root element with no child.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ap")]
        public Ap Ap { get { return _ap; } set { _ap = value; } }

        #endregion
    }
}
