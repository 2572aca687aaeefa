/*
 * Exception that carries only a message, passed unchanged to the base Exception.
 */
using System;

namespace VelleLio.Base.Excepciones
{
    public class ValidaXSDException : Exception
    {
        public ValidaXSDException(string message)
            : base(message)
        {

        }
    }
}
