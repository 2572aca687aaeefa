/*
 * Request holder for the Disponibles call in IPAC: Usuario, Password and RfcEmisor strings, each
 * null until set and passed on unchecked.
 */
using System.Security.Cryptography;

namespace VelleLio.CFDI.Core
{
    public class CFDITimbradoDisponibles
    {
        string _usuario;
        string _password;
        string _rfcEmisor;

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

        public string RfcEmisor
        {
            get { return _rfcEmisor; }
            set { _rfcEmisor = value; }
        }
    }
}
