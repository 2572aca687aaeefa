/*
 * Carries a message and an integer error number; the number defaults to zero when the constructor
 * omits it and can be changed after the exception is created.
 */
namespace VelleLio.CFD
{
    using System;

    public class CFDIException : Exception
    {
        private int _numeroError;

        public int NumeroError
        {
            get
            {
                return _numeroError;
            }

            set
            {
                _numeroError = value;
            }
        }

        public CFDIException(string strMessage, int numeroError = 0): base(strMessage)
        {
            _numeroError = numeroError;
        }
    }
}
