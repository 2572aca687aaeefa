/*
 * Carries one system table entry as a serializable data contract: an Id, a Nombre, the table
 * content as one string and a constraint name. Every property only reads or writes its private
 * field, with no validation or defaults.
 */
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    [DataContract]
    public class TablaSistema
    {
        private int _id;
        [DataMember]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _nombre;
        [DataMember]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        private string _contenidoTabla;
        [DataMember]
        public string ContenidoTabla
        {
            get { return _contenidoTabla; }
            set { _contenidoTabla = value; }
        }

        private string _constraintName;
        [DataMember]
        public string ConstraintName
        {
            get { return _constraintName; }
            set { _constraintName = value; }
        }
    }
}
