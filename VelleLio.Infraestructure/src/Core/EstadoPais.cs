/*
 * A serializable carrier for one state of a country, with every property exposed as a data member.
 * ServiciosCodigoPostal.ObtenerEstados fills it from an Estado, and GuardarActualizarEstadosSL
 * reads Clave, Nombre, Abreviacion, Rango1 and Rango2 back out to write the states XML. The
 * "Anterior" properties start out equal to their current counterparts when ObtenerEstados builds
 * the object.
 */
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    [DataContract]
    public class EstadoPais
    {
        private int _id;
        private string _clave;
        private string _claveAnterior;
        private string _nombrePais;
        private int _claveNumero;
        private string _nombre;
        /// <summary>
        /// Starts as string.Empty, so NombreAnterior reads "" rather than null when never assigned;
        /// every other string field here starts as null.
        /// </summary>
        private string _nombreAnteior = string.Empty;
        /// <summary>
        /// ObtenerEstados builds this as the two-digit clave, a space, then the name, for example
        /// Clave "7" gives "07 " followed by Nombre.
        /// </summary>
        private string _claveNombre;
        private string _subClave;
        private string _abreviacion;
        private string _abreviacionAnterior;
        /// <summary>
        /// The range strings are copied from the Estado entity, and GuardarActualizarEstadosSL
        /// writes them to the rango1 and rango2 elements only when they are not empty.
        /// </summary>
        private string _rango1;
        private string _rango2;

        [DataMember]
        public string Abreviacion
        {
            get { return _abreviacion; }
            set { _abreviacion = value; }
        }

        [DataMember]
        public string AbreviacionAnterior
        {
            get { return _abreviacionAnterior; }
            set { _abreviacionAnterior = value; }
        }

        [DataMember]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DataMember]
        public string Clave
        {
            get { return _clave; }
            set { _clave = value; }
        }

        [DataMember]
        public string ClaveAnterior
        {
            get { return _claveAnterior; }
            set { _claveAnterior = value; }
        }

        [DataMember]
        public string NombrePais
        {
            get { return _nombrePais; }
            set { _nombrePais = value; }
        }

        [DataMember]
        public int ClaveNumero
        {
            get { return _claveNumero; }
            set { _claveNumero = value; }
        }

        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        [DataMember]
        public string NombreAnterior
        {
            get { return _nombreAnteior; }
            set { _nombreAnteior = value; }
        }

        [DataMember]
        public string ClaveNombre
        {
            get { return _claveNombre; }
            set { _claveNombre = value; }
        }

        [DataMember]
        public string SubClave
        {
            get { return _subClave; }
            set { _subClave = value; }
        }

        [DataMember]
        public string Rango2
        {
            get { return _rango2; }
            set { _rango2 = value; }
        }

        [DataMember]
        public string Rango1
        {
            get { return _rango1; }
            set { _rango1 = value; }
        }
    }
}
