/*
 * Hosts one user control at a time: SwitchControl empties the layout root, then adopts the new
 * control's size and adds it, while null just leaves the container empty. It also carries
 * connection data that callers set and read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
    public partial class UserControlContainer : UserControl
    {
        public void SwitchControl(UserControl newControl)
        {
            LayoutRoot.Children.Clear();
            if (newControl != null)
            {
                // The child's declared Height and Width are copied as they are, so an unset size
                // carries over as NaN.
                this.Height = newControl.Height;
                this.Width = newControl.Width;
                LayoutRoot.Children.Add(newControl);
            }
        }

        public UserControlContainer()
        {
            InitializeComponent();
            this.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
        }

        private VelleLio.Silverlight.Base.Core.DatosConexion _objConexion;
        public VelleLio.Silverlight.Base.Core.DatosConexion ObjConexion
        {
            get
            {
                return this._objConexion;
            }
            set
            {
                this._objConexion = value;
            }
        }
    }
}
