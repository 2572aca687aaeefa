/*
 * Describes a generic lookup record. Every setter stores the value and then raises a change
 * notification through the PropertyChange base class, using the property's own name. This lets
 * bindings to each property refresh. It keeps current and previous key, name and abbreviation, a
 * numeric key, a combined key-name text, an extra text, and a deactivation flag with its own name.
 * ListaConsultaGenerica is an observable collection of these records.
 */
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class ConsultaGenerica: PropertyChange
    {
        private int _id;
        /// <summary>
        /// Notification is raised on every assignment, even when the value is unchanged.
        /// </summary>
        public int Id 
        {
            get { return _id; }
            set 
            {
                _id = value;
                // The string passed must match the property name exactly, or bindings to Id are
                // not refreshed.
                RaisePropertyChange("Id");
            }
        }

        private string _clave;
        public string Clave
        {
            get { return _clave; }
            set
            {
                _clave = value;
                RaisePropertyChange("Clave");
            }
        }

        private string _claveAnterior;
        public string ClaveAnterior
        {
            get { return _claveAnterior; }
            set
            {
                _claveAnterior = value;
                RaisePropertyChange("ClaveAnterior");
            }
        }

        private int _claveNumero;
        public int ClaveNumero
        {
            get { return _claveNumero; }
            set
            {
                _claveNumero = value;
                RaisePropertyChange("ClaveNumero");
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

        /// <summary>
        /// NombreAnterior and NombreBaja start as empty strings, while the other string properties
        /// start as null.
        /// </summary>
        private string _nombreAnteior = string.Empty;
        public string NombreAnterior
        {
            get { return _nombreAnteior; }
            set
            {
                _nombreAnteior = value;
                RaisePropertyChange("NombreAnterior");
            }
        }

        private string _nombreBaja = "";
        public string NombreBaja
        {
            get { return _nombreBaja; }
            set
            {
                _nombreBaja = value;
                RaisePropertyChange("NombreBaja");
            }
        }

        private string _claveNombre;
        public string ClaveNombre
        {
            get { return _claveNombre; }
            set
            {
                _claveNombre = value;
                RaisePropertyChange("ClaveNombre");
            }
        }

        private string _extra;
        public string Extra
        {
            get { return _extra; }
            set
            {
                _extra = value;
                RaisePropertyChange("Extra");
            }
        }

        private bool _estaBaja;
        public bool EstaBaja
        {
            get { return _estaBaja; }
            set
            {
                _estaBaja = value;
                RaisePropertyChange("EstaBaja");
            }
        }

        private string _abreviacion;
        public string Abreviacion
        {
            get { return _abreviacion; }
            set
            {
                _abreviacion = value;
                RaisePropertyChange("Abreviacion");
            }
        }

		private string _abreviacionAnterior;
		public string AbreviacionAnterior
		{
			get { return _abreviacionAnterior; }
			set
			{
				_abreviacionAnterior = value;
                RaisePropertyChange("AbreviacionAnterior");
			}
		}

        /// <summary>
        /// Read-only and returns the backing field of ClaveNombre. It raises no notification under
        /// its own name, so it only reflects ClaveNombre at the moment it is read.
        /// </summary>
        public string EtiquetaCombo
        {
            get { return _claveNombre; }
        }
    }

    public class ListaConsultaGenerica : ObservableCollection<ConsultaGenerica>
    {
    }
}
