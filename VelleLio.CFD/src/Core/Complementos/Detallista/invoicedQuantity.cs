using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    /// <summary>
    /// Clase que representa la cantidad del producto y el tipo de cantidad
    /// que maneja el producto
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="detallista:invoicedQuantity")]
    public class invoicedQuantity
    {
        #region Atributos
        private string _unitOfMeasure;
        private string _value;
        #endregion

        #region Propiedades

        [System.Xml.Serialization.XmlAttribute("unitOfMeasure")]
        public string UnitOfMeasure { get { return _unitOfMeasure; } set { _unitOfMeasure = value; } }

        /// <summary>
        /// Value becomes the element's text and UnitOfMeasure its attribute. Neither is checked, so
        /// the quantity text goes out exactly as assigned.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        public string Value { get { return _value; } set { _value = value; } }
        #endregion

    }
}
