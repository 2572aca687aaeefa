/*
 * Describes a state record as plain get/set properties over private fields, including a reference
 * to its Pais, and defines ListaEstado, an ObservableCollection of Estado. The collection reports
 * additions, removals and replacements to bound controls. Estado itself implements no change
 * notification, so edits to an item's properties after binding are not announced.
 */
using System;
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class Estado
    {
        #region fields

        private int _id;
        private int _clave;
        private String _nombre;
        private Pais _pais;
        private String _subClave;
        private String _abreviacion;
        private String _rango1;
        private String _rango2;

        #endregion

        #region Propiedades

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Clave
        {
            get { return _clave; }
            set { _clave = value; }
        }

        public String Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        public Pais Pais
        {
            get { return _pais; }
            set { _pais = value; }
        }

        public String Abreviacion
        {
            get { return _abreviacion; }
            set { _abreviacion = value; }
        }

        public String SubClave
        {
            get { return _subClave; }
            set { _subClave = value; }
        }

        public String Rango1
        {
            get { return _rango1; }
            set { _rango1 = value; }
        }

        public String Rango2
        {
            get { return _rango2; }
            set { _rango2 = value; }
        }

        #endregion

    }

    #region ListaEstado

    /// <summary>
    /// Adds no members beyond a parameterless constructor, which starts the list empty.
    /// </summary>
    public class ListaEstado : ObservableCollection<Estado>
    {
        #region constructores

        public ListaEstado() : base()
        { }
        #endregion
    }

    #endregion
}
