/*
 * Defines a label record made of an id, a name, a type and an order value, plus an observable list
 * of such labels for binding. Nothing here sorts by Orden or rejects duplicate Id values.
 */
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class Etiqueta
    {
        private int _id;
        private string _nombre;
        private int _tipo;
        private int _orden;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        public int Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public int Orden
        {
            get { return _orden; }
            set { _orden = value; }
        }
        
    }


    /// <summary>
    /// Adds no members: the collection raises CollectionChanged on add and remove, but editing an
    /// Etiqueta's properties raises nothing.
    /// </summary>
    public class ListaEtiqueta : ObservableCollection<Etiqueta>
    {
    }
}
