/*
 * Plain holder for one cancellation outcome: an int Status, the Uuid it concerns, a Mensaje and a
 * StatusUUID string.
 */
using System.Security.Cryptography;

namespace VelleLio.CFDI.Core
{
    /// <summary>
    /// Not marked DataContract, unlike the search types; all four members hold 0 or null after the
    /// empty constructor.
    /// </summary>
    public class CFDIResultadoCancelacion
    {
        int _status;
        string _uuid;
        string _mensaje;
        string _statusUUID;

        public CFDIResultadoCancelacion()
        {
            
        }
        
        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Uuid
        {
            get { return _uuid; }
            set { _uuid = value; }
        }

        public string Mensaje
        {
            get { return _mensaje; }
            set { _mensaje = value; }
        }

        public string StatusUUID
        {
            get { return _statusUUID; }
            set { _statusUUID = value; }
        }
    }
}
