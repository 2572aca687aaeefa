/*
 * Serializable record for a city: every one of its five members is a DataMember property that only
 * reads or writes its private field, with no checks or derived values.
 */
namespace VelleLio.Infraestructure.Core
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The using directive sits inside the namespace, so DataContract and DataMember resolve from
    /// there.
    /// </summary>
    [DataContract()]
    public class Ciudad
    {
        private int _id;
        private int _clave;
        private string _nombre;
        /// <summary>
        /// Stored as int, so a count above int.MaxValue cannot be held.
        /// </summary>
        private int _numeroHabitantes;
        private int _claveLada;

        [DataMember()]
        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [DataMember()]
        public int Clave
        {
            get { return this._clave; }
            set { this._clave = value; }
        }

        [DataMember()]
        public string Nombre
        {
            get { return this._nombre; }
            set { this._nombre = value; }
        }

        [DataMember()]
        public int NumeroHabitantes
        {
            get { return this._numeroHabitantes; }
            set { this._numeroHabitantes = value; }
        }

        [DataMember()]
        public int ClaveLada
        {
            get { return this._claveLada; }
            set { this._claveLada = value; }
        }
    }
}
