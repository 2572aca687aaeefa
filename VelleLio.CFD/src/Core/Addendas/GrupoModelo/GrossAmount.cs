/*
 * Wraps the purchase amount for the Grupo Modelo addenda as one Amount child element holding the
 * caller's text unchanged.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Clase que define el inmporte de la compra 
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="grossAmount")]
    public class GrossAmount
    {
        #region Atributos
        private string _amount;
        #endregion

        #region Propiedades
        /// <summary>
        /// A null amount drops the element from the output.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Amount")]
        public string Amount { get { return _amount; } set { _amount = value; } }
        #endregion

    }
}
