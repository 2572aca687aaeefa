/*
 * Regimen wraps one tax-regime name with no checks; ListaRegimen collects them in an
 * ObservableCollection, which raises change notifications whenever entries are added or removed.
 */
#region


#endregion

namespace VelleLio.CFD.Core
{
    public class Regimen
    {
        #region "Campos del Regimen Fiscal para el Comprobante 2011"

        private string _nombre;
        #endregion
        #region "Propiedades Regimen Fiscal de Comporbante 2011."
        /// <summary>
        /// Descripción del Regimen Fiscal del EMisor del Comprobante 
        /// </summary>
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
        #endregion
    }

    public class ListaRegimen : System.Collections.ObjectModel.ObservableCollection<Regimen>
    {
        public ListaRegimen()
        {
            
        }
    }
}
