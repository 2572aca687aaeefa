using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase existe para la addenda de coppel y indica la forma en la que esta
    /// sera calculada
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "payableAmount")]
    public class payableAmount
    {
        #region Atributos
        private string _amount;
        #endregion

        #region Propiedades
        /// <summary>
        /// This has the same shape as netPrice and baseAmount: one &lt;Amount&gt; child holding the
        /// string as given, left out when null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Amount")]
        public string Amount { get { return _amount; }set { _amount = value; } }
        #endregion

    }
}
