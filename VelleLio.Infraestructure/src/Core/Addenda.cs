using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VelleLio.Infraestructure.Core
{
    /// <summary>
    /// Clase de entidad Addenda
    /// </summary>
    public class Addenda
    {

        #region Variables privadas
        private int _id;
        private string _nombre;
        private string _ruta;
        private string _nombreArchivo;
        private IList<AddendaItem> _items;
        private List<AddendaItem> _listUltimoNivel;
        #endregion
        
        #region Propiedades
        
        /// <summary>
        /// Propiedad Id Getter y Setter
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Propiedad Nombre Getter y Setter
        /// </summary>
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        /// <summary>
        /// Propiedad Ruta Getter y Setter
        /// </summary>
        public string Ruta
        {
            get { return _ruta; }
            set { _ruta = value; }
        }

        /// <summary>
        /// Propiedad NombreArchivo Getter y Setter
        /// </summary>
        public string NombreArchivo
        {
            get { return _nombreArchivo; }
            set { _nombreArchivo = value; }
        }

        /// <summary>
        /// Propiedad que almacena la lista de addendaItem
        /// </summary>
        public IList<AddendaItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// Propiedad cual almacena los campos de la addenda
        /// </summary>
        public string camposAdenda
        {
          // Builds a string like "[Nombre](Padre1)|campoA|campoB|(Padre2)|campoC": the parent name
          // is written once before each run of leaf fields that share it. Items must be set first.
          get
            {
                _listUltimoNivel = new List<AddendaItem>();
            buscarUltimoNivel(_items);
            StringBuilder cadenaProv= new StringBuilder();
            string padre="";
            foreach (var item in _listUltimoNivel)
	            {
                    if (padre != item.NombrePadre)
                    {
                        cadenaProv.Append("(" + item.NombrePadre  + ")|");
                        padre = item.NombrePadre;

                    }
    
                    cadenaProv.Append( item.Campo+ "|");
	            }
            // Drops the trailing separator; with no leaf fields only "[Nombre]" is returned.
            if (cadenaProv.Length > 0)
            {
                cadenaProv.Remove(cadenaProv.Length-1, 1);
            }

            return "["+ Nombre+ "]"+ cadenaProv.ToString();
         }
        }

        #endregion

        /// <summary>
        /// Metodo encargado de obtener el ultimo nivel de la addenda 
        /// </summary>
        private void buscarUltimoNivel(IList<AddendaItem> list)
        {

            // Collects items whose Items list is empty, leaving out those under "Articulos"; items
            // whose Items is null are skipped together with their subtree.
            foreach (var item in list)
            {
                if (item.Items != null)
                {
                    if (item.Items.Count == 0)
                    {
                        if (item.NombrePadre != "Articulos")
                        {
                            _listUltimoNivel.Add(item);
                        }
                       
                    }
                    else
                    {
                        buscarUltimoNivel(item.Items);
                    }
                }
            }

        }


    }


}
