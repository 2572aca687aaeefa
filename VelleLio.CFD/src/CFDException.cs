using System;

namespace VelleLio.CFD
{
    /// <summary>
    /// Clase para  las excepciones especificas del CFD
    /// </summary>
    public class CFDException : Exception
    {
        private int _numeroError;

        /// <summary>
        /// Obtiene o asigna el número de error asociado a la excepción
        /// </summary>
        public int NumeroError
        {
            get { return _numeroError; }
            set { _numeroError = value; }
        }

        /// <summary>
        /// NumeroError defaults to 0 when not given.
        /// </summary>
        public CFDException(string strMessage, int numeroError = 0) : base(strMessage) 
        {
            this._numeroError = numeroError;
        }
    }
}
