/*
 * Defines a serializable line item that carries a quantity, unit, key, description, price and
 * amount, plus an observable list type for holding such items. Every property only reads and
 * writes its private field, so Importe is never derived from Cantidad and Precio here.
 */
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace VelleLio.Infraestructure.Core
{
    [DataContract]
    public class ArticuloServicioImportacion
    {
        private decimal _cantidad;
        [DataMember]
        public decimal Cantidad { get { return _cantidad; } set { _cantidad = value; } }

        private string _unidad;
        [DataMember]
        public string Unidad { get { return _unidad; } set { _unidad = value; } }

        private string _clave;
        [DataMember]
        public string Clave { get { return _clave; } set { _clave = value; } }

        private string _descripcion;
        [DataMember]
        public string Descripcion { get { return _descripcion; } set { _descripcion = value; } }

        private decimal _precio;
        [DataMember]
        public decimal Precio { get { return _precio; } set { _precio = value; } }

        private decimal _importe;
        [DataMember]
        public decimal Importe { get { return _importe; } set { _importe = value; } }

        public ArticuloServicioImportacion()
        {
        }
    }

    /// <summary>
    /// Adds no members; it gives the item collection a named type that raises change notifications
    /// on add, remove and reset.
    /// </summary>
    public class ListaArticuloServicioImportacion : ObservableCollection<ArticuloServicioImportacion>
    {
        public ListaArticuloServicioImportacion()
            : base()
        {
        }
    }
}
