using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Pemex
{
    /// <summary>
    /// Clase que mapea los elementos de la addenda de Pemex
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Addenda_Pemex")]
    public class AddendaPemex : BaseEntity
    {
        private string _nAcreedor;
        private string _ejercicio;
        /// <summary>
        /// All fields are free-form strings, and nothing in this class checks their format.
        /// </summary>
        private string _claveTransp;
        private string _aRelacion;
        private string _idAnalitico;
        private string _tipoProducto;
        private string _cedula;
        private string _contratoSiic;
        private string _analitico;
        
        /// <summary>
        /// Propiedad que se usa para guardar el número de acreedor
        /// </summary>
        [XmlElement("N_ACREEDOR")]
        public string NAcreedor
        {
            get { return _nAcreedor; }
            set { _nAcreedor = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar el ejercicio
        /// </summary>
        [XmlElement("EJERCICIO")]
        public string Ejercicio
        {
            get { return _ejercicio; }
            set { _ejercicio = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar la clave de transporte
        /// </summary>
        [XmlElement("CLAVE_TRANSP")]
        public string ClaveTransp
        {
            get { return _claveTransp; }
            set { _claveTransp = value; }
        }

        /// <summary>
        /// Propiedad que guarda el contenido de la etiqueta A_RELACION
        /// </summary>
        [XmlElement("A_RELACION")]
        public string ARelacion
        {
            get { return _aRelacion; }
            set { _aRelacion = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar contenido de la etiqueta ID_ANALITICO
        /// </summary>
        [XmlElement("ID_ANALITICO")]
        public string IdAnalitico
        {
            get { return _idAnalitico; }
            set { _idAnalitico = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar contenido de la etiqueta TIPO_PRODUCTO
        /// </summary>
        [XmlElement("TIPO_PRODUCTO")]
        public string TipoProducto
        {
            get { return _tipoProducto; }
            set { _tipoProducto = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar contenido de la etiqueta CEDULA
        /// </summary>
        [XmlElement("CEDULA")]
        public string Cedula
        {
            get { return _cedula; }
            set { _cedula = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar contenido de la etiqueta CONTRATO_SIIC
        /// </summary>
        [XmlElement("CONTRATO_SIIC")]
        public string ContratoSiic
        {
            get { return _contratoSiic; }
            set { _contratoSiic = value; }
        }

        /// <summary>
        /// Propiedad que se usa para guardar contenido de la etiqueta ANALITICO
        /// </summary>
        [XmlElement("ANALITICO")]
        public string Analitico
        {
            get { return _analitico; }
            set { _analitico = value; }
        }
    }
}
