/*
 * Request holder for a stamping call: Usuario and Password strings, the document as a byte array,
 * and a Zip bool that defaults to false.
 */
using System.Security.Cryptography;

namespace VelleLio.CFDI.Core
{
    public class CFDITimbrado
    {
        string _usuario;
        string _password;
        byte[] _cfdi;
        bool _zip;

        public string Usuario
        {
            get { return _usuario; }
            set { _usuario = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Cfdi returns the stored array itself, not a copy.
        /// </summary>
        public byte[] Cfdi
        {
            get { return _cfdi; }
            set { _cfdi = value; }
        }

        public bool Zip
        {
            get { return _zip; }
            set { _zip = value; }
        }
    }
}
