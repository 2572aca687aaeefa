/*
 * Request holder for a cancellation: Usuario and Password, a list of uuid strings, two byte arrays
 * DerCertCSD and DerKeyCSD, a ContrasenaCSD string, RfcEmisor and a FechaCancelacion date. Every
 * member is a plain get/set with no checks.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace VelleLio.CFDI.Core
{
    public class CFDITimbradoCancelar
    {
        string _usuario;
        string _password;
        /// <summary>
        /// _uuids is null until a list is assigned; an empty list or duplicate entries are accepted
        /// here.
        /// </summary>
        List<string> _uuids;
        byte[] _derCertCSD;
        byte[] _derKeyCSD;
        string _contrasenaCSD;
        string _rfcEmisor;
        /// <summary>
        /// _fechaCancelacion is a non-nullable DateTime, so an instance that never sets it holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        DateTime _fechaCancelacion;

        public CFDITimbradoCancelar()
        {
            
        }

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

        public List<string> Uuids
        {
            get { return _uuids; }
            set { _uuids = value; }
        }

        public byte[] DerCertCSD
        {
            get { return _derCertCSD; }
            set { _derCertCSD = value; }
        }

        public byte[] DerKeyCSD
        {
            get { return _derKeyCSD; }
            set { _derKeyCSD = value; }
        }

        public string ContrasenaCSD
        {
            get { return _contrasenaCSD; }
            set { _contrasenaCSD = value; }
        }

        public string RfcEmisor
        {
            get { return _rfcEmisor; }
            set { _rfcEmisor = value; }
        }

        public DateTime FechaCancelacion
        {
            get { return _fechaCancelacion; }
            set { _fechaCancelacion = value; }
        }
    }
}
