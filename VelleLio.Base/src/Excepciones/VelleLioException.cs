/*
 * Defines two application exceptions: one carries an integer error number, defaulting to 0, and
 * the other carries a new key value, defaulting to an empty string.
 */
using System;

namespace VelleLio.Base.Excepciones
{
    public class VelleLioException : Exception
    {
        private int _numeroError;
        
        public int NumeroError
        {
            get { return _numeroError; }
            set { _numeroError = value; }
        }

        /// <summary>
        /// numeroError is optional; NumeroError also has a setter, so a handler can change the
        /// number after construction.
        /// </summary>
        public VelleLioException(string message, int numeroError = 0)
            : base(message)
        {
            _numeroError = numeroError;
        }
    }

    /// <summary>
    /// Derives from Exception, not VelleLioException, so a catch for VelleLioException does not
    /// catch it.
    /// </summary>
    public class ClaveExistenteException : Exception
    {
        private string _claveNueva;

        public string ClaveNueva
        {
            get { return _claveNueva; }
            set { _claveNueva = value; }
        }
        public ClaveExistenteException(string message, string claveNueva = "")
            :base (message)
        {
            _claveNueva = claveNueva;
        }
    }
}
