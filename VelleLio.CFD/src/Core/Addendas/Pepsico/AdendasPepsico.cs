/*
 * Models the concept lines of an addenda. Each Concepto carries unit, description, quantity, unit
 * value and amount as XML attributes, and Conceptos is a plain list of them with no members of its
 * own. Every value is a string, so nothing here computes the amount or compares it against
 * quantity times unit value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Pepsico
{
    [Serializable]
    public class Conceptos : List<Concepto>
    {

    }

    [Serializable]
    [XmlRoot(ElementName="Concepto")]
    public class Concepto
    {
        private string _unidad;
        [XmlAttribute("unidad")]
        public string Unidad
        {
            get { return _unidad; }
            set { _unidad = value; }
        }

        private string _descripcion;
        [XmlAttribute("descripcion")]
        public string Descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; }
        }

        private string _cantidad;
        [XmlAttribute("cantidad")]
        public string Cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; }
        }

        private string _valorUnitario;
        [XmlAttribute("valorUnitario")]
        public string ValorUnitario
        {
            get { return _valorUnitario; }
            set { _valorUnitario = value; }
        }

        /// <summary>
        /// A null value is left out of the element rather than written as an empty attribute.
        /// </summary>
        private string _importe;
        [XmlAttribute("importe")]
        public string Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }

    }
}
