/*
 * Plain holder for the result of one stamping call: an int status and a message, the uuid, a
 * VersionTFD string, an optional stamping date, the SelloSAT, CertificadoSAT and CadenaOriginal
 * strings, and two byte arrays, CfdiTimbrado and QrCode. It has no logic; every member is a
 * get/set over its own field.
 */
using System;
using System.Security.Cryptography;

namespace VelleLio.CFDI.Core
{
    public class CFDIResultadoCertificacion
    {
        int _status;
        string _mensaje;
        string _uuid;
        string _versionTFD;
        DateTime? _fechaTimbrado;
        string _selloSAT;
        string _certificadoSAT;
        string _cadenaOriginal;
        byte[] _cfdiTimbrado;
        byte[] _qrCode;

        public CFDIResultadoCertificacion()
        {
            
        }

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Mensaje 
        {
            get { return _mensaje; }
            set { _mensaje = value; }
        }

        public string Uuid
        {
            get { return _uuid; }
            set { _uuid = value; }
        }

        public string VersionTFD
        {
            get { return _versionTFD; }
            set { _versionTFD = value; }
        }

        /// <summary>
        /// FechaTimbrado is nullable and stays null until something assigns it, since the empty
        /// constructor sets nothing.
        /// </summary>
        public DateTime? FechaTimbrado
        {
            get { return _fechaTimbrado; }
            set { _fechaTimbrado = value; }
        }

        public string SelloSAT
        {
            get { return _selloSAT; }
            set { _selloSAT = value; }
        }

        public string CertificadoSAT
        {
            get { return _certificadoSAT; }
            set { _certificadoSAT = value; }
        }

        public string CadenaOriginal
        {
            get { return _cadenaOriginal; }
            set { _cadenaOriginal = value; }
        }

        /// <summary>
        /// Both byte-array properties hand out the stored array itself, so changing its bytes
        /// through any reference changes what this object holds.
        /// </summary>
        public byte[] CfdiTimbrado
        {
            get { return _cfdiTimbrado; }
            set { _cfdiTimbrado = value; }
        }

        public byte[] QrCode
        {
            get { return _qrCode; }
            set { _qrCode = value; }
        }
    }
}
