using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase existe par soportar la cantidad del producto de la factura
    /// que se esta procesando
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "invoicedQuantity")]
    public class invoicedQuantity
    {

        #region Atributos
        private string _unitOfMeasure;
        /// <summary>
        /// The field shares its name with the setter keyword. The setter must therefore write
        /// this.value; a plain value = value would assign the parameter to itself.
        /// </summary>
        private string value;
        #endregion

        #region Propiedades
        [System.Xml.Serialization.XmlAttribute("unitOfMeasure")]
        public string UnitOfMeasure { get { return _unitOfMeasure; } set { _unitOfMeasure = value; } }

        [System.Xml.Serialization.XmlText]
        public string Value { get { return value; } set { this.value = value; } }

        #endregion


    }
}
