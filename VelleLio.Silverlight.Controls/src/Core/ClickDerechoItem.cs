/*
 * Holds the data for one right-click menu entry: an identifying name, visible text, optional icon
 * image and an enabled flag (true by default). ListaClickDerechoItem is the observable list that a
 * menu such as MenuClickDerecho takes as Items.
 */
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class ClickDerechoItem
    {
        private string _texto;
        private string _nombre;
        private Image _icono;
        private bool _habilitado = true;

        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        public Image Icono
        {
            get { return _icono; }
            set { _icono = value; }
        }

        public string Texto
        {
            get { return _texto; }
            set { _texto = value; }
        }

        public bool Habilitado
        {
            get { return _habilitado; }
            set { _habilitado = value; }
        }
    }

    public class ListaClickDerechoItem : ObservableCollection<ClickDerechoItem>
    {
    }
}
