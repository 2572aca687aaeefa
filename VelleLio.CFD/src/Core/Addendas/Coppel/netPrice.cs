using System;
using System.Xml.Serialization;


namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase define la propiedad netPrice para indicar el precio neto
    /// de la partida actual en esta factura
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "netPrice")]
    public class netPrice
    {
        #region Atributos
        private string _amount;
        #endregion

        #region Propiedades
        /// <summary>
        /// This is written as a child &lt;Amount&gt; element, not an attribute. If it is null,
        /// netPrice is written with no Amount inside.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Amount")]
        public string Amount { get { return _amount; } set { _amount = value; } }
        #endregion
    }
}
