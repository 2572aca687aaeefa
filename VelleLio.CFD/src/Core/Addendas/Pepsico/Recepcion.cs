using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace VelleLio.CFD.Core.Addendas.Pepsico
{
    /// <summary>
    /// Esta clase representa las recepcines para efecto de esta addenda
    /// tendremos la necesidad de enviar numero de recepcion, y la cantidad, 
    /// la posicion sera obtenida a partir del orden en el que es añadida a la lista
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Recepcion")]
    public class Recepcion
    {

        #region Atributos
        private string _idRecepcion;
        private int _posicion;
        private Conceptos _conceptos;

        #endregion

        #region Propiedades

        [System.Xml.Serialization.XmlAttribute("idRecepcion")]
        public string IdRecepcion { get { return _idRecepcion; } set { _idRecepcion = value; } }

        /// <summary>
        /// Posicion never reaches the XML. After deserialization it stays 0 unless it is set again
        /// from the item's place in its list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int Posicion { get { return _posicion; } set { _posicion = value; } }

        /// <summary>
        /// This is written under the name Concepto, not Conceptos.
        /// </summary>
        [XmlElement("Concepto")]
        public Conceptos Conceptos { get { return _conceptos; } set { _conceptos = value; } }
        #endregion


    }
}
