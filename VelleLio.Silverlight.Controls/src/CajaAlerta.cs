/*
 * Shows a modal alert box inside a Silverlight Popup and reports which button the user chose.
 * Mostrar builds the CajaAlerta, wraps it in a transparent grid that swallows mouse clicks,
 * disables the main application through HabilitarFondo and opens the popup. The constructors only
 * store settings; CajaAlerta_Loaded later fills the texts, shows the buttons for the chosen
 * sequence, and sets focus and width in a callback. A button click or shortcut key closes the
 * popup, re-enables the application and invokes the callback with an enumTipoBotonAlerta value as
 * sender.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using VelleLio.Silverlight.Base;
using Microsoft.Expression.Interactivity.Layout;
using VelleLio.Silverlight.Controls.Core;
using System.Windows.Browser;

namespace VelleLio.Silverlight.Controls
{
    public partial class CajaAlerta : UserControl
    {
        private string _titulo;
        private enumTipoAlerta _tipo;
        private string _mensaje;
        private enumTipoSecuenciaBotones _secuenciaBotones;
        /// <summary>
        /// Only consulted for the SiNo sequence; null there means the No button gets focus.
        /// </summary>
        private enumTipoBotonAlerta? _enviarFoco;
        /// <summary>
        /// Set by Mostrar after opening; both close paths set IsOpen false on it, so an instance
        /// built without Mostrar has no popup to close.
        /// </summary>
        private System.Windows.Controls.Primitives.Popup _popup;
        /// <summary>
        /// Filled in CajaAlerta_Loaded with the buttons shown for the sequence, in display order.
        /// </summary>
        private List<Boton> _itemsBotones;
        /// <summary>
        /// Invoked with the chosen enumTipoBotonAlerta as sender, so handlers cast sender to that
        /// enum rather than to the control.
        /// </summary>
        private event System.EventHandler _callback;
        public System.Windows.Controls.Primitives.Popup Popup { get { return _popup; } set { _popup = value; } }
        public List<Boton> ItemsBotones { get { return _itemsBotones; } set { _itemsBotones = value; } }
        private double _defaultWidth = 270, _defaultHeight = 120;
        /// <summary>
        /// Leaves _enviarFoco null and keeps the button texts from the XAML.
        /// </summary>
        public CajaAlerta(string mensaje, enumTipoAlerta tipo, enumTipoSecuenciaBotones secuenciaBotones, EventHandler callBack = null)
        {
            InitializeComponent();
            Defaults();
            // Runs before the parameters are copied, so a non-empty titulo below replaces the
            // system name it sets.
            setTitulo();
            _tipo = tipo; _mensaje = mensaje; _secuenciaBotones = secuenciaBotones;
            _callback = callBack;
            AddHandlers();

        }
        public CajaAlerta(string mensaje, enumTipoAlerta tipo, enumTipoSecuenciaBotones secuenciaBotones, EventHandler callBack = null, string titulo = "", string textoBotonAceptar = "_Aceptar", string textoBotonSi = "_Si", string textoBotonNo = "_No", string textoBotonCancelar = "_Cancelar", double width = 270, enumTipoBotonAlerta? enviarFoco = null)
        {
            InitializeComponent();
            Defaults();
            setTitulo();
            if (titulo != "") { _titulo = titulo; }
            _tipo = tipo; _mensaje = mensaje; this._enviarFoco = enviarFoco; _secuenciaBotones = secuenciaBotones; _callback = callBack;
            btnAceptar.Texto = textoBotonAceptar; btnSi.Texto = textoBotonSi; btnNo.Texto = textoBotonNo; btnCancelar.Texto = textoBotonCancelar;
            // Widths at or below 270 are ignored; for example 200 keeps the 270 set by Defaults.
            if (width > _defaultWidth) { this.Width = width; }
            AddHandlers();

        }
        private void CajaAlerta_Loaded(object sender, RoutedEventArgs e)
        {
            txtTitlo.Text = _titulo;
            txtMensaje.Text = _mensaje;
            // Widens to 600 only while the box still has its default width; for example a
            // 150-character message at 270 becomes 600, but an explicit width of 400 stays 400.
            if (this.Width == _defaultWidth) { if (txtMensaje.Text.Length > 100) { this.Width = 600; } }
            // ok, which sizes the message row from txtMensaje.ActualHeight, is handed to
            // TimerUnaSolaVez rather than called here.
            VelleLio.Silverlight.Base.Tools.TimerUnaSolaVez(100, ok);
            double totalSize = 0;
            switch (_secuenciaBotones)
            {
                case enumTipoSecuenciaBotones.Aceptar:
                    break;
                case enumTipoSecuenciaBotones.AceptarCancelar:
                    btnCancelar.Visibility = Visibility.Visible;
                    break;
                case enumTipoSecuenciaBotones.SiNo:
                    btnAceptar.Visibility = Visibility.Collapsed;
                    btnSi.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    break;
                case enumTipoSecuenciaBotones.SiNoCancelar:
                    btnAceptar.Visibility = Visibility.Collapsed;
                    btnSi.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnCancelar.Visibility = Visibility.Visible;
                    break;
            }
            // ActualWidth values are read inside this callback rather than directly, since they
            // stay zero until layout has run; totalSize is captured and only changed here.
            VelleLio.Silverlight.Base.Tools.TimerUnaSolaVez(300, (s, a) =>
            {
                switch (_secuenciaBotones)
                {
                    // totalSize stays 0 for this sequence, so the width check below never widens
                    // the box.
                    case enumTipoSecuenciaBotones.Aceptar:
                        btnAceptar.Focus();
                        _itemsBotones.Add(btnAceptar);
                        break;
                    case enumTipoSecuenciaBotones.AceptarCancelar:
                        // The 30 is added to the summed button widths; for example 80 + 90 + 30 =
                        // 200.
                        totalSize = btnAceptar.ActualWidth + btnCancelar.ActualWidth + 30;
                        btnCancelar.Focus();
                        _itemsBotones.Add(btnAceptar);
                        _itemsBotones.Add(btnCancelar);
                        break;
                    case enumTipoSecuenciaBotones.SiNo:
                        totalSize = btnSi.ActualWidth + btnNo.ActualWidth + 30;
                        // With no requested focus the safer No button is focused; any value other
                        // than Si focuses No as well.
                        if (!_enviarFoco.HasValue) { btnNo.Focus(); }
                        else { if (_enviarFoco.Equals(enumTipoBotonAlerta.Si)) { btnSi.Focus(); } else { btnNo.Focus(); } }

                        _itemsBotones.Add(btnSi);
                        _itemsBotones.Add(btnNo);
                        break;
                    case enumTipoSecuenciaBotones.SiNoCancelar:
                        totalSize = btnSi.ActualWidth + btnNo.ActualWidth + btnCancelar.ActualWidth + 30;
                        btnCancelar.Focus();
                        _itemsBotones.Add(btnSi);
                        _itemsBotones.Add(btnNo);
                        _itemsBotones.Add(btnCancelar);
                        break;
                }
                // The box only grows to fit the buttons, never shrinks.
                if (this.ActualWidth < totalSize) { this.Width = totalSize; }
            });

            // The icon path comes from the enum name, so enumTipoAlerta.info loads icon-info.png;
            // each value needs a matching image resource.
            imgTipoAlerta.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/CajaAlerta/icon-" + this._tipo + ".png", UriKind.Relative));
        }
        /// <summary>
        /// Keyboard shortcuts: A, C, S and N act only when their button is visible, while Escape
        /// always answers Salir.
        /// </summary>
        private void CajaAlerta_KeyDown(object sender, KeyEventArgs e)
        {
            enumTipoBotonAlerta TipoBoton = enumTipoBotonAlerta.Ninguno;
            bool TeclaObtenida = false;
            switch (e.Key)
            {
                case Key.A:
                    if (btnAceptar.Visibility == Visibility.Visible) { TipoBoton = enumTipoBotonAlerta.Aceptar; TeclaObtenida = true; }
                    break;
                case Key.C:
                    if (btnCancelar.Visibility == Visibility.Visible) { TipoBoton = enumTipoBotonAlerta.Cancelar; TeclaObtenida = true; }
                    break;
                case Key.Escape:
                    TipoBoton = enumTipoBotonAlerta.Salir; TeclaObtenida = true;
                    break;
                case Key.S:
                    if (btnSi.Visibility == Visibility.Visible) { TeclaObtenida = true; TipoBoton = enumTipoBotonAlerta.Si; }
                    break;
                case Key.N:
                    if (btnNo.Visibility == Visibility.Visible) { TeclaObtenida = true; TipoBoton = enumTipoBotonAlerta.No; }
                    break;
            }
            if (TeclaObtenida)
            {
                // Marks the key handled so it does not reach the disabled application underneath.
                e.Handled = true;
                _popup.IsOpen = false; HabilitarFondo(true);
                if (_callback != null) { _callback(TipoBoton, new EventArgs()); }



            }
        }
        /// <summary>
        /// Returns null and shows nothing when mensaje is null or empty.
        /// </summary>
        public static CajaAlerta Mostrar(string mensaje, enumTipoAlerta tipo = enumTipoAlerta.info, enumTipoSecuenciaBotones secuenciaBotones = enumTipoSecuenciaBotones.Aceptar, EventHandler callBack = null,
            string titulo = "", string textoBotonAceptar = "_Aceptar", string textoBotonSi = "_Si", string textoBotonNo = "_No", string textoBotonCancelar = "_Cancelar", double width = 270, enumTipoBotonAlerta? enviarFoco = null)
        {
            CajaAlerta myCaja = null;
            if (!string.IsNullOrEmpty(mensaje))
            {
                System.Windows.Controls.Primitives.Popup PP = new System.Windows.Controls.Primitives.Popup();
                // The background grid is sized from the browser's available screen area minus 20
                // and 60.
                double w = (double)(System.Windows.Browser.HtmlPage.Window.Eval("screen.availWidth")) - 20;
                double h = (double)(System.Windows.Browser.HtmlPage.Window.Eval("screen.availHeight")) - 60;
                // If either size came out negative, both values are read again three times and the
                // last reading is used.
                if (w < 0 || h < 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        w = (double)(System.Windows.Browser.HtmlPage.Window.Eval("screen.availWidth")) - 20;
                        h = (double)(System.Windows.Browser.HtmlPage.Window.Eval("screen.availHeight")) - 60;
                    }
                }
                myCaja = new CajaAlerta(mensaje, tipo, secuenciaBotones, (callBack != null ? callBack : null), titulo, textoBotonAceptar, textoBotonSi, textoBotonNo, textoBotonCancelar, width, enviarFoco);
                Grid gridFondo = new Grid()
                {
                    Width = w,
                    Height = h,
                };
                gridFondo.Children.Add(myCaja);
                // A transparent brush, unlike no background, makes the grid hit-testable, so the
                // handlers below can swallow clicks meant for the application.
                gridFondo.Background = new SolidColorBrush(Colors.Transparent);
                gridFondo.MouseLeftButtonDown += (s, a) => { a.Handled = true; };
                gridFondo.MouseLeftButtonUp += (s, a) => { a.Handled = true; };

                PP.Child = gridFondo;
                PP.VerticalOffset = 0;
                PP.HorizontalOffset = 0;
                // Disables the main application before the popup opens; each close path re-enables
                // it.
                HabilitarFondo(false);

                PP.IsOpen = true;

                // Assigned after opening; the close handlers need this reference.
                myCaja.Popup = PP;
            }
            return myCaja;
        }

        //Bloquea la aplicaicon en espera de respuesta del usuario
        private static void HabilitarFondo(bool habilitar)
        {
            try
            {
                //Habilita la aplicacion
                if (((Grid)((UserControlContainer)Application.Current.RootVisual).Content).Children[0].GetType().Name == "Principal")
                {
                    Grid grid = (Grid)((UserControlContainer)Application.Current.RootVisual).Content;
                    UserControl myPrincipal;
                    myPrincipal = (UserControl)grid.Children[0];
                    ((BusyIndicator)myPrincipal.Content).IsEnabled = habilitar;
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps the sender to an answer: a Boton by exact type and Name, an Image (btnSalir) to
        /// Salir, anything else to Ninguno.
        /// </summary>
        private void Boton_Click(object sender, EventArgs e)
        {
            enumTipoBotonAlerta TipoBoton = enumTipoBotonAlerta.Ninguno;
            if (sender.GetType() == typeof(Boton))
            {
                Boton btn = (Boton)sender;
                if (btn.Name != null)
                {
                    switch (btn.Name)
                    {
                        case "btnAceptar":
                            TipoBoton = enumTipoBotonAlerta.Aceptar;
                            break;
                        case "btnSi":
                            TipoBoton = enumTipoBotonAlerta.Si;
                            break;
                        case "btnNo":
                            TipoBoton = enumTipoBotonAlerta.No;
                            break;
                        case "btnCancelar":
                            TipoBoton = enumTipoBotonAlerta.Cancelar;
                            break;
                    }
                }
            }
            else
            {
                if (sender.GetType() == typeof(Image))
                {
                    TipoBoton = enumTipoBotonAlerta.Salir;
                }
            }
            // Re-enables the application and closes the popup before the callback runs, so the
            // callback may open another alert.
            HabilitarFondo(true);
            _popup.IsOpen = false;
            if (_callback != null) { _callback(TipoBoton, new EventArgs()); }

        }

        /// <summary>
        /// Defaults the title to SuperADMINISTRADOR and switches it to KioskoSuperNOMINA when any
        /// loaded assembly's full name begins with the 20-character prefix KioskoSuperNOMINA.UI.
        /// </summary>
        private void setTitulo()
        {
            _titulo = enumNombreSistema.SuperADMINISTRADOR.ToString();
            System.Reflection.Assembly[] ListaAssemblies = System.AppDomain.CurrentDomain.GetAssemblies();
            foreach (System.Reflection.Assembly asm in ListaAssemblies)
            { if (asm.FullName.Substring(0, 20) == "KioskoSuperNOMINA.UI") { _titulo = enumNombreSistema.KioskoSuperNOMINA.ToString(); } }
        }


        private void Defaults()
        {
            // The constructors compare against these values later; the box starts at 270 by 120.
            this.Width = _defaultWidth; this.Height = _defaultHeight;
            ItemsBotones = new List<Boton>();
        }

        private void AddHandlers()
        {
            this.Loaded += new RoutedEventHandler(CajaAlerta_Loaded);
            this.KeyDown += new KeyEventHandler(CajaAlerta_KeyDown);
            // Swallowing right-clicks keeps the Silverlight context menu from opening over the
            // alert.
            this.MouseRightButtonDown += (s, a) => { a.Handled = true; };
            // btnSalir closes on mouse-up; its mouse-down is marked handled so the drag behaviour
            // below does not take it.
            btnSalir.MouseLeftButtonUp += new MouseButtonEventHandler(Boton_Click);
            btnSalir.MouseLeftButtonDown += (s, a) => { a.Handled = true; };
            btnAceptar.Boton_Click += new EventHandler(Boton_Click);
            btnSi.Boton_Click += new EventHandler(Boton_Click);
            btnNo.Boton_Click += new EventHandler(Boton_Click);
            btnCancelar.Boton_Click += new EventHandler(Boton_Click);
            // Lets the user drag the box while keeping it inside the background grid.
            new Microsoft.Expression.Interactivity.Layout.MouseDragElementBehavior() { ConstrainToParentBounds = true }.Attach(this);


            txtMensaje.SizeChanged += (s, a) => { };

        }

        /// <summary>
        /// A message taller than 40 enlarges row 2 to its height plus 10; the box is then 60 plus
        /// that row, so a 70-high message gives a row of 80 and a box of 140.
        /// </summary>
        private void ok(object ss, EventArgs aa)
        {
            if (txtMensaje.ActualHeight > 40) { LayoutRoot.RowDefinitions[2].Height = new GridLength(txtMensaje.ActualHeight + 10); }
            this.Height = 60 + LayoutRoot.RowDefinitions[2].Height.Value;
        }

    }
}
