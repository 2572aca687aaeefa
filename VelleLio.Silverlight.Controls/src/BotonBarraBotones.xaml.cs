/*
 * An image-based toolbar button that switches between a normal and a "_Seleccionado" PNG chosen by
 * TipoBoton, tracks a Seleccionado flag from focus and mouse input, and raises Click. On load,
 * outside design mode, it looks up its enclosing BarraBotones through
 * AdministradorPersistencia.ObtenerPadre and keeps it in BarraPadre. Mouse-down, mouse-up and
 * Enter then report this button's TipoBoton to that bar. Click fires on mouse-up only while
 * Seleccionado is true, but on Enter without that check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelleLio.Silverlight.Base;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    public partial class BotonBarraBotones : UserControl
    {
        public BotonBarraBotones()
        {
            InitializeComponent();
            // Ninguno means no image: every image-setting path skips this value, so imgBoton stays
            // unset until a real type is assigned.
            _tipoBoton = enumTipoBoton.Ninguno;
            // The control must be a tab stop to receive keyboard focus, which the GotFocus,
            // LostFocus and KeyDown handlers depend on.
            this.IsTabStop = true;
            this.Loaded += new RoutedEventHandler(BotonBarraBotones_Loaded);
            this.GotFocus += new RoutedEventHandler(BotonBarraBotones_GotFocus);
            this.LostFocus += new RoutedEventHandler(BotonBarraBotones_LostFocus);
            this.KeyDown += new KeyEventHandler(BotonBarraBotones_KeyDown);
        }
        private void BotonBarraBotones_Loaded(object sender, RoutedEventArgs e)
        {
            // In design mode nothing is loaded and BarraPadre stays null.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (_tipoBoton != enumTipoBoton.Ninguno)
                {
                    // Builds the resource path from the enum name, so a value X loads
                    // ".../Original/X.png".
                    imgBoton.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/BarraBotones/Original/" + _tipoBoton.ToString() + ".png", UriKind.Relative));
                }
                // BarraPadre is only assigned here. The mouse and Enter handlers dereference it,
                // so they rely on Loaded having run outside design mode.
                this.BarraPadre = (BarraBotones)AdministradorPersistencia.ObtenerPadre(typeof(BarraBotones), this, "");
            }
        }

        #region "Propiedades"
        private enumTipoBoton _tipoBoton;
        public enumTipoBoton TipoBoton
        {
            get
            {
                return _tipoBoton;
            }
            set
            {
                _tipoBoton = value;
                // Assigning a type also resets the image to its unselected form and clears
                // Seleccionado, unless the value is Ninguno.
                RestablecerBotonFondo();
            }
        }

        private string _tooltip;
        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                _tooltip = value;
                // Each assignment replaces the tooltip with a new ToolTip offset 5 pixels
                // horizontally and vertically.
                ToolTipService.SetToolTip(this, new ToolTip()
                {
                    VerticalOffset = 5,
                    Content = value,
                    HorizontalOffset = 5
                });
            }
        }

        private bool _seleccionado = false;
        public bool Seleccionado
        {
            get
            {
                return _seleccionado;
            }
            set
            {
                _seleccionado = value;
            }
        }

        private BarraBotones _barraPadre;
        public BarraBotones BarraPadre
        {
            get { return _barraPadre; }
            set { _barraPadre = value; }
        }
        #endregion

        #region "Eventos"
        //Evento que se lanza cuando se pulsa el botón
        public event EventHandler Click;
        #endregion

        private void imgBoton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MostrarImagenBoton();
            BarraPadre.SeleccionarBoton(TipoBoton);
            // Marks the press as handled so it does not bubble to parent elements.
            e.Handled = true;
        }

        private void imgBoton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // MostrarImagenBoton on mouse-down sets this flag unless the type is Ninguno. For
            // Ninguno, the flag keeps whatever focus last left in it.
            if (Seleccionado)
            {
                if (Click != null)
                {
                    Click(this, new EventArgs());
                }

                BarraPadre.FocoBotonResultadoBusqueda = TipoBoton;

                Seleccionado = true;
            }
        }

        public void MostrarImagenBoton()
        {
            if (_tipoBoton != enumTipoBoton.Ninguno)
            {
                // The selected variant appends "_Seleccionado" to the name, giving for example
                // X_Seleccionado.png.
                imgBoton.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/BarraBotones/Original/" + _tipoBoton.ToString() + "_Seleccionado.png", UriKind.Relative));
                Seleccionado = true;
            }
        }

        public void RestablecerBotonFondo()
        {
            if (_tipoBoton != enumTipoBoton.Ninguno)
            {
                imgBoton.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/BarraBotones/Original/" + _tipoBoton.ToString() + ".png", UriKind.Relative));
                Seleccionado = false;
            }
        }

        private void BotonBarraBotones_GotFocus(object sender, RoutedEventArgs e)
        {
            Seleccionado = true;
        }

        private void BotonBarraBotones_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the button both clears the flag and restores the plain image.
            Seleccionado = false;
            RestablecerBotonFondo();
        }

        private void BotonBarraBotones_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter raises Click without checking Seleccionado, and it is marked handled so
            // parents do not also react to the key.
            if (e.Key == Key.Enter)
            {
                BarraPadre.FocoBotonResultadoBusqueda = TipoBoton;
                Seleccionado = true;
                if (Click != null)
                {
                    Click(this, new EventArgs());
                }
                e.Handled = true;
            }
        }
    }
}
