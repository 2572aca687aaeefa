using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Elemento raíz de la addenda que contiene la solicitud de pago.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "AddendaModelo", Namespace = "http://www.gmodelo.com.mx/CFD/Addenda/Receptor")]
    public class AddendaModelo : BaseEntity
    {
        #region Atributos
        private RequestForPayment _requestForPayment;
        #endregion

        #region Propiedades

        /// <summary>
        /// With no XmlElement attribute this is written as a child named RequestForPayment. If it
        /// is null it is left out entirely.
        /// </summary>
        public RequestForPayment RequestForPayment { get { return _requestForPayment; } set { _requestForPayment = value; } }

        #endregion
    }
}
