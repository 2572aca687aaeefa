/*
 * Describes an available item with an id, name, numeric type and order. Each setter raises a
 * change notification named after its property through PropertyChange. ListaDisponible is an
 * observable collection of these items.
 */
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class Disponible: PropertyChange
    {
        private int _id;
        public int Id 
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChange("Id");
            }
        }

        private string _nombre;
        public string Nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                RaisePropertyChange("Nombre");
            }
        }

        private int _tipo;
        public int Tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChange("Tipo");
            }
        }

        /// <summary>
        /// Stored and notified only; this class does no sorting by Orden.
        /// </summary>
        private int _orden;
        public int Orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                RaisePropertyChange("Orden");
            }
        }
    }

    public class ListaDisponible : ObservableCollection<Disponible>
    {
    }
}
