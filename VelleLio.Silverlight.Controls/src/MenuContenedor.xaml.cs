/*
 * A StackPanel loaded from XAML that carries a plain Nombre string, stored with no change
 * notification.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
    public partial class MenuContenedor : StackPanel
    {
        private string _nombre;

        public MenuContenedor()
        {
            InitializeComponent();
        }

        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
    }
}
