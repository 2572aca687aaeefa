/*
 * Holds one Pais record for data binding. Each settable property stores its value in a backing
 * field and then calls the inherited RaisePropertyChange with its own name, so bound views refresh
 * after every assignment, even when the value has not changed. ListaPais is the bindable
 * collection type for these records.
 */
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class Pais : PropertyChange
    {
        #region Estados

        /// <summary>
        /// Numeric fields start at 0 and string fields start at null until their properties are
        /// assigned.
        /// </summary>
        int _id = 0;
        int _clave = 0;
        string _nombre;
        string _abreviacionCP;
        string _estadosNombreArchivo;
        string _municipiosNombreArchivo;
        string _ciudadesNombreArchivo;
        int _posicion = 0;

        #endregion

        #region Propiedades

        public int Id
        {
            get { return _id; }
            set { _id = value; RaisePropertyChange("Id"); }
        }

        public int Clave
        {
            get { return _clave; }
            set { _clave = value; RaisePropertyChange("Clave"); }
        }

        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
                RaisePropertyChange("Nombre");
            }
        }

        public string AbreviacionCP
        {
            get { return _abreviacionCP; }
            set { _abreviacionCP = value; RaisePropertyChange("AbreviacionCP"); }
        }

        public string EstadosNombreArchivo
        {
            get { return _estadosNombreArchivo; }
            set { _estadosNombreArchivo = value; RaisePropertyChange("EstadosNombreArchivo"); }
        }

        public string MunicipiosNombreArchivo
        {
            get { return _municipiosNombreArchivo; }
            set { _municipiosNombreArchivo = value; RaisePropertyChange("MunicipiosNombreArchivo"); }
        }

        public string CiudadesNombreArchivo
        {
            get { return _ciudadesNombreArchivo; }
            set { _ciudadesNombreArchivo = value; RaisePropertyChange("CiudadesNombreArchivo"); }
        }

        public int Posicion
        {
            get { return _posicion; }
            set { _posicion = value; RaisePropertyChange("Posicion"); }
        }

        /// <summary>
        /// This property is read-only and constant. It always returns the text "Estados" and never
        /// raises a change notification, so a binding to it reads the same value every time.
        /// </summary>
        public string Estados
        {
            get { return "Estados"; }
        }
        
        #endregion
    }

    /// <summary>
    /// An empty subclass, so Pais collections get a named type that can be used in XAML. Through
    /// ObservableCollection it reports added and removed records, but not changes inside a record.
    /// </summary>
    public class ListaPais : ObservableCollection<Pais> { }
}
