/*
 * Holds a generic lookup record as a serializable data contract: an Id, a text Clave with its
 * numeric ClaveNumero and a combined ClaveNombre, a Nombre, an Abreviacion, an EstaBaja flag with
 * a NombreBaja text, earlier values of the key, name and abbreviation, and a free Extra text. Each
 * property is a plain get/set over its own private field, so the class only carries data and runs
 * no logic.
 */
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    [DataContract]
    public class ConsultaGenerica
    {
        private int _id;
        [DataMember]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _clave;
        [DataMember]
        public string Clave
        {
            get { return _clave; }
            set { _clave = value; }
        }

        private string _claveAnterior;
        [DataMember]
        public string ClaveAnterior
        {
            get { return _claveAnterior; }
            set { _claveAnterior = value; }
        }

        private int _claveNumero;
        [DataMember]
        public int ClaveNumero
        {
            get { return _claveNumero; }
            set { _claveNumero = value; }
        }

        private string _nombre;
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        /// <summary>
        /// Starts as an empty string when built with new, but DataContractSerializer does not run
        /// field initializers when it creates an instance, so after deserialization a missing
        /// member stays null.
        /// </summary>
        private string _nombreAnteior = string.Empty;
        [DataMember]
        public string NombreAnterior
        {
            get { return _nombreAnteior; }
            set { _nombreAnteior = value; }
        }

        /// <summary>
        /// Same empty-string default as NombreAnterior; every other string property here starts as
        /// null.
        /// </summary>
        private string _nombreBaja = "";
        [DataMember]
        public string NombreBaja
        {
            get { return _nombreBaja; }
            set { _nombreBaja = value; }
        }

        private string _claveNombre;
        [DataMember]
        public string ClaveNombre
        {
            get { return _claveNombre; }
            set { _claveNombre = value; }
        }

        private string _extra;
        [DataMember]
        public string Extra
        {
            get { return _extra; }
            set { _extra = value; }
        }

        private bool _estaBaja;
        [DataMember]
        public bool EstaBaja
        {
            get { return _estaBaja; }
            set { _estaBaja = value; }
        }

        private string _abreviacion;
        [DataMember]
        public string Abreviacion
        {
            get { return _abreviacion; }
            set { _abreviacion = value; }
        }

        private string _abreviacionAnterior;
        [DataMember]
        public string AbreviacionAnterior
        {
            get { return _abreviacionAnterior; }
            set { _abreviacionAnterior = value; }
        }
    }
}
