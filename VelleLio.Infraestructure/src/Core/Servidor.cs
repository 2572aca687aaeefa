/*
 * Defines two data-contract records: a server with an id and a name, and a SQL user with an id, a
 * name and an IP address. Only members marked as data members are serialized, and the values are
 * plain ints and strings with no checks.
 */
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    [DataContract]
    public class Servidor
    {
        private int _id;
        [DataMember]
        public int Id { get { return this._id; } set { this._id = value; } }
        [DataMember]
        private string _nombre;
        [DataMember]
        public string Nombre { get { return this._nombre; } set { this._nombre = value; } }
    }

    [DataContract]
    public class UsuarioSQL
    {
        private int _id;
        [DataMember]
        public int Id { get { return this._id; } set { this._id = value; } }
        private string _nombre;
        [DataMember]
        public string Nombre { get { return this._nombre; } set { this._nombre = value; } }
        private string _ip;
        [DataMember]
        public string Ip { get { return this._ip; } set { this._ip = value; } }
    }
}
