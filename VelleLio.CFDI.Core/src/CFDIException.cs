/*
 * Exception carrying a message and an integer NumeroError, which is 0 when the constructor gets no
 * code and can still be changed afterward.
 */
using System;

namespace VelleLio.CFDI.Core
{
    public class CFDIException : Exception 
    {
        int _numeroError;

        public int NumeroError
        {
            get { return _numeroError; }
            set { _numeroError = value; }
        }

        public CFDIException(string strMessage, int numeroError = 0) : base(strMessage) 
        {
            _numeroError = numeroError;
        }
    }
}
