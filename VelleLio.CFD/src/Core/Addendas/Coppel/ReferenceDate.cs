using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase representa la seccion refernceDate la cual solicita los datos de
    /// fecha inicial y fecha final de la factura.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="ReferenceDate")]
    public class ReferenceDate
    {
        #region Atributo
        private string _value;
        private string _type;
        #endregion

        #region Propiedades

        /// <summary>
        /// Value is written as the element's text and Type as its attribute, giving
        /// &lt;ReferenceDate type="..."&gt;value&lt;/ReferenceDate&gt;. A null Type leaves the
        /// attribute out.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string Value { get { return _value; } set { _value = value; } }

        [System.Xml.Serialization.XmlAttribute("type")]
        public string Type { get { return _type; } set { _type = value; } }



        #endregion

    }
}
