/*
 * Shows a message in a popup with a gradient background chosen by ColorFondo. Text is a dependency
 * property whose getter never returns null. The static Mostrar creates the popup, places it in a
 * Grid, opens it and returns the control. Cerrar then closes it through the stored PopupParent.
 * The background is computed once, in the Loaded handler.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VelleLio.Silverlight.Base;
using System.Windows.Controls.Primitives;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlMensajeFoco : UserControl
    {
        /// <summary>
        /// Registered under the name "Text" with an empty-string default and a change callback.
        /// </summary>
        public static readonly DependencyProperty _texto = DependencyProperty.Register("Text", typeof(string), typeof(ctrlMensajeFoco), new PropertyMetadata("", new PropertyChangedCallback(Texto_PropertyChangedCallback)));
        private enumColorMensajeFoco _colorFondo;
        private System.Windows.Controls.Primitives.Popup _popupParent;

        public ctrlMensajeFoco()
        {
            InitializeComponent();
            // Yellow is the default color unless ColorFondo is assigned before the control loads.
            this._colorFondo = enumColorMensajeFoco.Amarillo;
            Loaded += new RoutedEventHandler(ctrlMensajeFoco_Loaded);
        }

        /// <summary>
        /// Builds a vertical gradient from top (0.5,0) to bottom (0.5,1). The color is read only
        /// here, so changing ColorFondo after loading does not repaint.
        /// </summary>
        private void ctrlMensajeFoco_Loaded(object sender, RoutedEventArgs e)
        {
            Brush fondoPintar = new SolidColorBrush(Colors.White);
            LinearGradientBrush mi = new LinearGradientBrush();
            mi.StartPoint = new System.Windows.Point(0.5, 0);
            mi.EndPoint = new System.Windows.Point(0.5, 1);

            GradientStop gsInicial = new GradientStop()
            {
                Color = Tools.ObtenerColorPorHexa("#E1E18E"),
                Offset = 0
            };

            GradientStop gsFinal = new GradientStop()
            {
                Color = Colors.Red,
                Offset = 1
            };

            // Rojo and Amarillo set their own gradient stops and text color; other values keep the
            // initial stops and leave the text color unchanged.
            switch (ColorFondo)
            {
                case enumColorMensajeFoco.Rojo:
                    gsInicial.Color = Tools.ObtenerColorPorHexa("#E1E18E");
                    gsInicial.Offset = 0;
                    gsFinal.Color = Colors.Red;
                    gsFinal.Offset = 1;
                    // This assignment is replaced by the check below, which adds the stops and
                    // uses the gradient for any value except Ninguno.
                    fondoPintar = mi;
                    txtMensaje.Foreground = new SolidColorBrush(Colors.White);
                    break;
                case enumColorMensajeFoco.Amarillo:
                    gsInicial.Color = Tools.ObtenerColorPorHexa("#FAFABC");
                    gsInicial.Offset = 0;
                    gsFinal.Color = Tools.ObtenerColorPorHexa("#EAEA73");
                    gsFinal.Offset = 1;
                    txtMensaje.Foreground = new SolidColorBrush(Colors.Black);
                    break;
            }
           
            // Ninguno leaves the plain white brush; every other value, including unlisted ones,
            // uses the two-stop gradient.
            if(ColorFondo != enumColorMensajeFoco.Ninguno)
            {
                mi.GradientStops.Add(gsInicial);
                mi.GradientStops.Add(gsFinal);
                fondoPintar = mi;
            }

            LayoutRoot.Background = fondoPintar;
        }

        [Category("Propiedades VELLELIO")]
        public string Text
        {
            // A null stored value is returned as "", so callers can use the result without a null
            // check.
            get
            {
                string mensaje = string.Empty;
                mensaje = (string)GetValue(_texto);
                if (mensaje == null)
                {
                    return "";
                }
                else
                {
                    return mensaje;
                }
            }
            set
            {
                SetValue(_texto, value);
            }
        }

        /// <summary>
        /// Writes the new value back through Text, turning a null into an empty string. For
        /// example, setting Text to null stores "" instead.
        /// </summary>
        private static void Texto_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ctrlMensajeFoco parent = (ctrlMensajeFoco)d;
            if (e.NewValue != e.OldValue)
            {
                if (e.NewValue != null)
                {
                    parent.Text = e.NewValue.ToString();
                }
                else { parent.Text = ""; }
            }
        }

        public enumColorMensajeFoco ColorFondo
        {
            get { return _colorFondo; }
            set { _colorFondo = value; }
        }

        public System.Windows.Controls.Primitives.Popup PopupParent
        {
            get { return _popupParent; }
            set { _popupParent = value; }
        }

        /// <summary>
        /// The returned control keeps its popup in PopupParent, and a caller must keep this return
        /// value to close the message later.
        /// </summary>
        public static ctrlMensajeFoco Mostrar(string mensaje, Grid parentContainer, Thickness margin, enumColorMensajeFoco backColor = enumColorMensajeFoco.Amarillo)
        {
            System.Windows.Controls.Primitives.Popup popUpPadre = new System.Windows.Controls.Primitives.Popup();
            ctrlMensajeFoco popUp = new ctrlMensajeFoco() { Text = mensaje, ColorFondo = backColor };
            popUpPadre.Child = popUp;
            popUpPadre.Margin = margin;
            popUp.PopupParent = popUpPadre;

            // The popup is opened and added to the Grid's children, so its Margin positions it
            // within that container.
            popUpPadre.IsOpen = true;
            parentContainer.Children.Add(popUpPadre);

            return popUp;
        }

        /// <summary>
        /// Only closes the popup; it stays in the container's Children. On an instance not created
        /// through Mostrar, PopupParent is null and this call throws.
        /// </summary>
        public void Cerrar()
        {
            this.PopupParent.IsOpen = false;
        }
    }
}
