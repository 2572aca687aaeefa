/*
 * Holds a location as ten string parts, from Calle to CodigoPostal. It has no XML attributes,
 * validation or defaults: every part starts as null and is stored exactly as assigned, so any
 * formatting or completeness checks are up to callers.
 */
namespace VelleLio.CFD.Core
{
    public class t_UbicacionFiscal
    {
        private string _calle;
        private string _noExterior;
        private string _noInterior;
        private string _colonia;
        private string _localidad;
        private string _referencia;
        private string _municipio;
        private string _estado;
        private string _pais;
        private string _codigoPostal;

        public string Calle
        {
            get { return _calle; }
            set { _calle = value; }
        }

        public string NoExterior
        {
            get { return _noExterior; }
            set { _noExterior = value; }
        }

        public string NoInterior
        {
            get { return _noInterior; }
            set { _noInterior = value; }
        }

        public string Colonia
        {
            get { return _colonia; }
            set { _colonia = value; }
        }

        public string Localidad
        {
            get { return _localidad; }
            set { _localidad = value; }
        }

        public string Referencia
        {
            get { return _referencia; }
            set { _referencia = value; }
        }

        public string Municipio
        {
            get { return _municipio; }
            set { _municipio = value; }
        }

        public string Estado
        {
            get { return _estado; }
            set { _estado = value; }
        }

        public string Pais
        {
            get { return _pais; }
            set { _pais = value; }
        }

        /// <summary>
        /// Kept as a string so that leading zeros survive: "01000" stays "01000", where an integer
        /// would become 1000.
        /// </summary>
        public string CodigoPostal
        {
            get { return _codigoPostal; }
            set { _codigoPostal = value; }
        }
    }
}
