/*
 * Holds one validation outcome as a pass/fail flag and a message; the parameterless constructor
 * leaves Status false and Mensaje null until the properties are set.
 */
namespace VelleLio.CFD.Core
{
    public class CFDDetalleValidacion
    {
        private bool _status;

        public bool Status
        {
            get { return _status; }
            set { _status = value; }
        }
        private string _mensaje;

        public string Mensaje
        {
            get { return _mensaje; }
            set { _mensaje = value; }
        }

        public CFDDetalleValidacion(bool status, string mensaje)
        {
            _status = status;
            _mensaje = mensaje;
        }

        public CFDDetalleValidacion()
        {

        }
    }
}
