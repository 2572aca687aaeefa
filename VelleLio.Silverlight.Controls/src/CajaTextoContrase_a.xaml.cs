/*
 * Implements a password entry box with a label, a masked input (txtValor) and an optional reveal
 * icon, and keeps the Text dependency property in step with the input's Password. On first load it
 * binds Text two-way to the mapped property of the surrounding data context. Key handling enforces
 * the Longitud limit, raises the control's own key events and then moves focus to the previous or
 * next control. Forward navigation is held back by an alert when a required field is empty. On
 * losing focus the value is trimmed and copied to Text, and if it differs from the value captured
 * on focus, the button bar is marked as modified.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
namespace VelleLio.Silverlight.Controls
{
    public partial class CajaTextoContraseña : ControlBase
    {
        #region Eventos

        public event EventHandler<KeyEventArgs> CajaContrasena_KeyDown;
        public event EventHandler CajaTextoContraseña_TextChanged;
        public event EventHandler<KeyEventArgs> CajaTextoContraseña_KeyUp;

        #endregion

        #region Campos

        private bool _esRojo;
        private bool _esNegativo;
        /// <summary>
        /// Makes Funcion_Loaded set up the binding only once; it becomes true after the first call
        /// even in design mode, where nothing is bound.
        /// </summary>
        private bool _cargado;
        /// <summary>
        /// Flipped on each Insert key press; while true, a password exactly Longitud long does not
        /// block further character keys.
        /// </summary>
        private bool _teclaInsert;
        private int _longitud;
        /// <summary>
        /// Appended to the label by the Etiqueta setter and stripped again by its getter.
        /// </summary>
        private string _separador;
        /// <summary>
        /// Setting this updates the icon and column width at once, so it also takes effect after
        /// the control has loaded.
        /// </summary>
        public bool MostrarContrasena
        {
            get { return _mostrarContrasena; }
            set
            {
                _mostrarContrasena = value;
                MostrarOcultarVista();
            }
        }
        private bool _mostrarContrasena = false;

        #endregion
        #region Constructor y Eventos del Control

        public CajaTextoContraseña()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CajaTextoContraseña_Loaded);
            this.MouseRightButtonDown += CajaTextoContraseña_MouseRightButtonDown;
            txtValor.MouseRightButtonDown += new MouseButtonEventHandler(txtValor_MouseRightButtonDown);
            txtValor.MouseRightButtonUp += new MouseButtonEventHandler(txtValor_MouseRightButtonUp);
            // While the pointer is over the icon, masking is switched off and the plain password
            // is written to the inner box's Text; leaving turns masking back on and calls
            // InicializarConversion(true).
            imgVerPass.MouseEnter += (s, a) => { txtValor.AsignarMascara = false; txtValor.Text = txtValor.Password; };
            imgVerPass.MouseLeave += (s, a) => { txtValor.AsignarMascara = true; txtValor.InicializarConversion(true); };
            // Defaults of 100 characters and a colon separator.
            this._longitud = 100;
            this._separador = ":";
        }

        private void CajaTextoContraseña_Loaded(object sender, RoutedEventArgs e)
        {
            Funcion_Loaded();
        }

        /// <summary>
        /// Public so a container can run the load logic itself; the _cargado flag makes later
        /// calls, including the Loaded event, do nothing.
        /// </summary>
        public void Funcion_Loaded()
        {
            if (!_cargado)
            {
                #region Enlazar
                if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    MostrarOcultarVista();
                    LayoutRoot.UpdateLayout();
                    // With no mapped property, Text is left unbound.
                    if (PropiedadMapeo != "")
                    {
                        // Inside a grid cell the path reads the row object through the cell's
                        // DataContext, and columns 0, 1, 2 and 4 are set to zero width so column 3
                        // is the only one left.
                        if (Parent.GetType() == typeof(DataGridCell))
                        {
                            Binding b = new Binding("Parent.DataContext." + PropiedadMapeo);
                            b.Mode = BindingMode.TwoWay;
                            this.SetBinding(CajaTextoContraseña._texto, b);
                            LayoutRoot.ColumnDefinitions[0].Width = new GridLength(0);
                            LayoutRoot.ColumnDefinitions[1].Width = new GridLength(0);
                            LayoutRoot.ColumnDefinitions[2].Width = new GridLength(0);
                            LayoutRoot.ColumnDefinitions[4].Width = new GridLength(0);
                        }
                        else
                        {
                            // Outside a grid, the source is the element named LayoutRoot_Fuente
                            // and the path starts from its DataContext.
                            Binding b = new Binding("DataContext." + PropiedadMapeo);
                            b.ElementName = "LayoutRoot_Fuente";
                            b.Mode = BindingMode.TwoWay;
                            this.SetBinding(CajaTextoContraseña._texto, b);
                        }
                    }
                }
                #endregion
            }
            this._cargado = true;
        }

        private void MostrarOcultarVista()
        {
            imgVerPass.Visibility = MostrarContrasena ? Visibility.Visible: Visibility.Collapsed;
            // The reveal column is 16 px wide when the icon is shown and 5 px as a margin
            // otherwise.
            LayoutRoot.ColumnDefinitions[4].Width =  MostrarContrasena ? new GridLength(16) : new GridLength(5);
        }

        /// <summary>
        /// Highlights the box and records the current password in ValorAnterior, so LostFocus can
        /// detect a change. It also shows TextoAyuda either in the help block of Principal or,
        /// failing that, in the help block of the enclosing dpPopup panel.
        /// </summary>
        private void txtValor_GotFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(true);
            this.ValorAnterior = txtValor.Password;
            if (this.Principal != null)
            {
                // Mustro el Help
                ((ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = this.TextoAyuda;
            }
            else
            {
                DockPanel dp = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                if (dp != null)
                {
                    if (dp.FindName("txtAyudaPopup") != null)
                    {
                        ((ctrlBloqueTexto)dp.FindName("txtAyudaPopup")).Text = this.TextoAyuda;
                    }
                }
            }
            // Selecting everything makes the next typed key replace the whole password.
            this.txtValor.SelectAll();
        }

        /// <summary>
        /// The value is trimmed before it is copied to Text, so the bound source never receives
        /// more than Longitud characters from typing.
        /// </summary>
        private void txtValor_LostFocus(object sender, RoutedEventArgs e)
        {
            this.menuClicDerecho.Visibility = Visibility.Collapsed;
            this.menuClicDerecho.popUpMenu.IsOpen = false;
            AplicarColorFondo(false);
            LongitudPermitida();
            // A null ValorAnterior is normalised so the ToString comparison below cannot throw.
            if (ValorAnterior == null)
            {
                ValorAnterior = "";
            }
            this.Text = txtValor.Password;
            // For example, focusing with "abc" and leaving with "abcd" marks the button bar as
            // modified, but only when ModificaRegistro is set.
            if (ValorAnterior.ToString() != this.Text)
            {
                if (this.ModificaRegistro)
                {
                    ModificaBarraBotones();
                }
            }

        }
        private void txtValor_KeyDown(object sender, KeyEventArgs e)
        {
            string valor = "";
            Match match = null;
            bool permitido = true;
            // Keys outside TeclasPermitidas count as character input. At or above the limit they
            // are swallowed unless the length equals Longitud with Insert toggled on, or text is
            // selected and will be replaced. With Longitud 8, eight characters, Insert off and no
            // selection, the key is handled and the box turns red; at nine characters it is
            // blocked even with Insert on.
            if (!TeclasPermitidas(e))
            {
                if (txtValor.Password.Length >= this.Longitud)
                {
                    if (txtValor.Password.Length != this.Longitud || !_teclaInsert)
                    {
                        if (txtValor.SelectionLength == 0)
                        {
                            e.Handled = true;
                            PonerFondoRojo(e);
                            // Restores the focus colour after 100 ms so the red acts as a brief
                            // flash.
                            VelleLio.Silverlight.Base.Tools.TimerUnaSolaVez(100, (s, a) => { AplicarColorFondo(true); });
                        }
                    }

                }

            }
            // The toggle runs after the length check, so the check uses the state from before this
            // press; Insert itself is a permitted key and is never blocked.
            if (e.Key == Key.Insert)
            {
                if (_teclaInsert)
                {
                    _teclaInsert = false;
                }
                else
                {
                    _teclaInsert = true;
                }
            }
            // The sender passed is the password string, not the control, and the event is raised
            // even when the key was swallowed.
            if (CajaContrasena_KeyDown != null)
            {
                CajaContrasena_KeyDown(txtValor.Password, e);
            }
            if (VelleLio.Silverlight.Base.Tools.teclaNavegacionAnterior(e))
            {

                // Text is refreshed before focus moves so the bound value is current.
                // CancelarNavegacion is consumed and reset whether or not it blocked the move.
                this.Text = txtValor.Password;
                if (permitido)
                {
                    if (!this.CancelarNavegacion)
                    {
                        this.EnviarAnterior(ControlAnterior);
                    }
                    this.CancelarNavegacion = false;
                }
            }
            if (VelleLio.Silverlight.Base.Tools.teclaNavegacionSiguiente(e))
            {
                this.Text = txtValor.Password;
                // An empty required field sets CancelarNavegacion and shows the alert; after
                // Accept, focus returns here after 100 ms.
                if (txtValor.Password == "" && EsObligatorio)
                {
                    this.CancelarNavegacion = true;
                    CajaAlerta.Mostrar(TextoObligatorio, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) =>
                    {
                        VelleLio.Silverlight.Base.Tools.TimerUnaSolaVez(100, (ss, aa) => { this.Focus(); });
                    });
                }
            }
            // This must come after the required-field block: that block's CancelarNavegacion stops
            // EnviarSiguiente here, and the flag is then cleared for the next key.
            if (VelleLio.Silverlight.Base.Tools.teclaNavegacionSiguiente(e))
            {
                if (permitido)
                {
                    if (!this.CancelarNavegacion)
                    {
                        this.EnviarSiguiente(ControlSiguiente);
                    }
                    this.CancelarNavegacion = false;
                }
            }

        }

        private void txtValor_KeyUp(object sender, KeyEventArgs e)
        {
            // Resets the background to the focus colour, which also clears the red warning.
            AplicarColorFondo(true);
            if (CajaTextoContraseña_KeyUp != null)
            {
                CajaTextoContraseña_KeyUp(this, e);
            }
        }
        private void txtValor_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtValor.Focus();
            // The menu is placed 40 px left of the pointer's X position and 5 px from the top.
            this.menuClicDerecho.Margin = new Thickness(e.GetPosition(this).X - 40, 5, 0, 0);
            this.menuClicDerecho.Visibility = Visibility.Visible;
            this.menuClicDerecho.popUpMenu.IsOpen = true;


        }
        void txtValor_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking right-button-down as handled suppresses Silverlight's built-in context menu,
            // so the custom menu can open on button up.
            e.Handled = true;
        }
        void CajaTextoContraseña_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion
        #region Propiedades y Métodos Publicos

        #region Properties

        [CategoryAttribute("Propiedades VELLELIO")]
        public int Longitud
        {
            get { return _longitud; }
            set { _longitud = value; }
        }
        /// <summary>
        /// The getter removes every occurrence of the separator, including any inside the label
        /// itself. For example, setting "Clave" with ":" stores "Clave:" and reads back "Clave".
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string Etiqueta
        {
            get
            {
                string valor = this.txtEtiqueta.Text;
                if (this._separador != "")
                {
                    valor = valor.Replace(_separador, "");
                }
                return valor;
            }
            set
            {
                this.txtEtiqueta.Text = value + this._separador;
            }
        }
        [CategoryAttribute("Propiedades VELLELIO")]
        public double WidthEtiqueta
        {
            get
            {
                double valor = LayoutRoot.ColumnDefinitions[1].Width.Value;
                if (Double.IsNaN(valor))
                {
                    valor = 0;
                }
                return valor;
            }
            set
            {
                // Column 1 holds the label and column 0 is a 5 px spacer, which collapses when the
                // label width is 0.
                LayoutRoot.ColumnDefinitions[1].Width = new GridLength(value);
                if (value == 0)
                {
                    LayoutRoot.ColumnDefinitions[0].Width = new GridLength(value);
                }
                else
                {
                    LayoutRoot.ColumnDefinitions[0].Width = new GridLength(5);
                }
            }
        }
        [CategoryAttribute("Propiedades VELLELIO")]
        public double HeightEtiqueta
        {
            get
            {
                double valor = this.txtEtiqueta.Height;
                if (Double.IsNaN(valor))
                {
                    valor = 0;
                }
                return valor;
            }
            set { this.txtEtiqueta.Height = value; }
        }
        [CategoryAttribute("Propiedades VELLELIO")]
        public string Separador
        {
            get { return _separador; }
            // The old separator is stripped before the switch and the label is then re-assigned
            // through Etiqueta, so "Clave:" changed to "-" becomes "Clave-".
            set
            {

                string valor = this.txtEtiqueta.Text;
                if (this._separador != "")
                {
                    valor = valor.Replace(_separador, "");
                }

                this._separador = value;
                this.Etiqueta = valor;
            }
        }
        [CategoryAttribute("Propiedades VELLELIO")]
        public string Text
        {
            get
            {
                return txtValor.Password;
            }
            // Truncates to Longitud before writing both the box and the dependency property; with
            // Longitud 4, "secreto" becomes "secr". Null and empty values pass through unchanged.
            set
            {
                string ss = value;
                if (!string.IsNullOrEmpty(ss))
                {
                    if (ss.Length > this.Longitud)
                    {
                        ss = ss.Substring(0, this.Longitud);
                    }
                }
                this.txtValor.Password = ss;
                this.SetValue(CajaTextoContraseña._texto, ss);
            }
        }
        public static readonly DependencyProperty _texto = DependencyProperty.Register("Text", typeof(string), typeof(CajaTextoContraseña), new PropertyMetadata("", new PropertyChangedCallback(Texto_PropertyChangedCallback)));
        /// <summary>
        /// Values pushed in by the binding are routed through the Text setter, so they are
        /// truncated and shown in the box; null clears it. Nothing happens unless PropiedadMapeo is
        /// non-empty.
        /// </summary>
        private static void Texto_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CajaTextoContraseña ctb = (CajaTextoContraseña)d;
            if (e.NewValue != e.OldValue && ctb.PropiedadMapeo != "")
            {
                if (e.NewValue != null)
                {
                    ctb.Text = e.NewValue.ToString();
                    ctb.txtValor.Password = e.NewValue.ToString();
                }
                else
                {
                    ctb.Text = "";
                }
            }
        }

        /// <summary>
        /// Toggles only the inner box and its background (white or grey), while the control itself
        /// stays enabled.
        /// </summary>
        public bool Habilitar
        {
            get
            {
                return txtValor.IsEnabled;
            }
            set
            {
                txtValor.IsEnabled = value;
                if (txtValor.IsEnabled)
                {
                    txtValor.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    Color c = VelleLio.Silverlight.Base.Tools.ObtenerColorPorHexa("#D4CFCF");
                    txtValor.Background = new SolidColorBrush(c);
                }
            }
        }



        /// <summary>
        /// Hides the base property, so it also toggles the inner box only when called through this
        /// type; a call through a base reference reaches base.IsEnabled alone.
        /// </summary>
        public new bool IsEnabled
        {
            get { return base.IsEnabled; }
            set
            {
                base.IsEnabled = value;
                txtValor.IsEnabled = value;
                if (value)
                {
                    txtValor.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    Color c = VelleLio.Silverlight.Base.Tools.ObtenerColorPorHexa("#D4CFCF");
                    txtValor.Background = new SolidColorBrush(c);
                }
            }
        }
        #endregion
        #region Métodos Públicos
        /// <summary>
        /// Focus is deferred by a one-shot timer, and 0 is mapped to 100 ms.
        /// </summary>
        public void Foco(int milisegundos = 0)
        {
            VelleLio.Silverlight.Base.Tools.TimerUnaSolaVez((milisegundos.Equals(0) ? 100 : milisegundos), (s, a) => { this.txtValor.Focus(); });
        }
        #endregion

        #region Métodos Privados
        private void AplicarColorFondo(bool focus)
        {
            if (focus)
            {
                Byte bc1 = Convert.ToByte("FB", 16);
                Byte bc2 = Convert.ToByte("FB", 16);
                Byte bc3 = Convert.ToByte("BF", 16);
                // Alpha and red both take bc1, giving a nearly opaque pale yellow as the focus
                // colour.
                Color c = Color.FromArgb(bc1, bc1, bc2, bc3);
                txtValor.Background = new SolidColorBrush(c);
            }
            else
            {
                txtValor.Background = new SolidColorBrush(Colors.White);
            }
        }
        private void LongitudPermitida()
        {
            if (txtValor.Password.Length > _longitud)
            {
                txtValor.Password = txtValor.Password.Substring(0, _longitud);
            }
        }

        /// <summary>
        /// Also marks the key as handled, so the character is not entered.
        /// </summary>
        private void PonerFondoRojo(KeyEventArgs e)
        {
            txtValor.Background = new SolidColorBrush(Colors.Red);
            _esRojo = true;
            e.Handled = true;
        }
        #endregion

        #endregion
        /// <summary>
        /// Forwards the change with this control as the sender and empty arguments.
        /// </summary>
        private void txtValor_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (CajaTextoContraseña_TextChanged != null)
            {
                CajaTextoContraseña_TextChanged(this, new EventArgs());
            }
        }
        #region Eventos / Métodos Privados
        /// <summary>
        /// Returns true for editing, navigation and modifier keys, plus Space and Add, which all
        /// bypass the length limit; any other key, including letters and digits, returns false.
        /// </summary>
        private bool TeclasPermitidas(KeyEventArgs e)
        {
            bool permitido = false;
            switch (e.Key)
            {
                case Key.Back:
                    permitido = true;
                    break;

                case Key.Tab:
                    permitido = true;
                    break;

                case Key.Enter:
                    permitido = true;
                    break;

                case Key.LeftShift: case Key.RightShift:
                    permitido = true;
                    break;

                case Key.LeftCtrl: case Key.RightCtrl:
                    permitido = true;
                    break;

                case Key.LeftAlt: case Key.RightAlt:
                    permitido = true;
                    break;

                case Key.CapsLock:
                    permitido = true;
                    break;

                case Key.Escape:
                    permitido = true;
                    break;

                case Key.Space:
                    permitido = true;
                    break;

                case Key.PageUp:
                    permitido = true;
                    break;

                case Key.PageDown:
                    permitido = true;
                    break;

                case Key.End:
                    permitido = true;
                    break;

                case Key.Home:
                    permitido = true;
                    break;

                case Key.Left:
                    permitido = true;
                    break;

                case Key.Up:
                    permitido = true;
                    break;

                case Key.Right:
                    permitido = true;
                    break;

                case Key.Down:
                    permitido = true;
                    break;

                case Key.Insert:
                    permitido = true;
                    break;

                case Key.Delete:
                    permitido = true;
                    break;

                case Key.Add:
                    permitido = true;
                    break;

            }
            return permitido;
        }
        /// <summary>
        /// Uses the page's button bar if there is one; otherwise it searches the popup content,
        /// where the last BarraBotones found wins. ModificarBarra(true) is called only when that
        /// bar has a save button.
        /// </summary>
        private void ModificaBarraBotones()
        {
            BarraBotones BarraBotonesDevolver = null;
            if (this.PaginaBase != null)
            {
                BarraBotonesDevolver = this.PaginaBase.barraBotones1;
            }
            else
            {
                if (PopupBase != null)
                {
                    List<object> listado = new List<object>();
                    listado = VelleLio.Silverlight.Controls.Servicios.Navegacion.BuscarHijos(this.PopupBase.Content, listado);
                    foreach (object o in listado)
                    {
                        if (o.GetType() == typeof(BarraBotones))
                        {
                            BarraBotonesDevolver = (BarraBotones)o;
                        }
                    }
                }
            }
            if (BarraBotonesDevolver != null)
            {
                if (BarraBotonesDevolver.btnGuardar != null)
                {
                    BarraBotonesDevolver.ModificarBarra(true);
                }
            }
        }
        #endregion
        #region Metodos del Clip Board
        void menuClicDerecho_ClickMenu(object sender, EventArgs e)
        {
            // Pastes the clipboard contents into the inner box.
            VelleLio.Silverlight.Base.ClipBoard.Pegar(this.txtValor);
        }
        #endregion
    }
}
