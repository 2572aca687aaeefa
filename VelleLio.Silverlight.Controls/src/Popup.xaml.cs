/*
 * Wraps whatever content the window holds in a custom header and layout. The constructor builds a
 * header row: an icon, a title, a record count and four 16 px image buttons for print, maximize,
 * help and exit. On Loaded it moves the existing Content into a bordered dock panel and can add a
 * help text strip below it. It also passes the original content to Navegacion and, for catalog
 * windows, finds an AdministradorPersistencia child whose total fills the record count. The header
 * properties find children by Name through ObtenerBotonSTP and move 16 px between a button and the
 * title. Popup_SizeChanged then recomputes the title width from the content width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Printing;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;
using VelleLio.Silverlight.Controls.Servicios;

namespace VelleLio.Silverlight.Controls
{
    public partial class Popup : ChildWindow
    {
        /// <summary>
        /// Passed, together with the original content, to Navegacion.AsignarNavegacion when the
        /// window loads.
        /// </summary>
        public RequestManager RequestManager = new RequestManager();

        /// <summary>
        /// Child order is fixed by the constructor: icon, title, record count, print, maximize,
        /// help, exit. Icono, Titulo and Popup_SizeChanged reach the icon and the title by index 0
        /// and 1, so that order must be kept.
        /// </summary>
        private StackPanel stp = new StackPanel() { Orientation = Orientation.Horizontal };

        /// <summary>
        /// Created only in Popup_Loaded and only when TieneAyudaGenerica is true, so it stays null
        /// before loading or when there is no help strip.
        /// </summary>
        private ctrlBloqueTexto txtAyuda;
        private DockPanel dockPanel;

        /// <summary>
        /// Content height captured on the first counted help resize; the window height is then set
        /// to this base plus the help text height.
        /// </summary>
        private double alturaInicial = 0;
        /// <summary>
        /// Size restored when leaving maximized. It is captured from Content.RenderSize on the
        /// maximize button's mouse down, only while both values are still zero.
        /// </summary>
        private double _alturaI = 0;
        private double _anchoI = 0;
        /// <summary>
        /// Makes ActualizarTamanoAyuda ignore its first call, which only sets this flag.
        /// </summary>
        private bool cargar = false;
        private bool _maximizado = false;

        /// <summary>
        /// These flags alone change nothing on screen; only the property setters resize or blank
        /// the header images.
        /// </summary>
        private bool _tieneAyudaGenerica = true;
        private Image _icono = null;
        private bool _tieneBotonMaximizar = false;
        private bool _tieneBotonImprimir = false;
        private bool _tieneBotonAyuda = false;
        private bool _tieneBotonSalir = true;


        /// <summary>
        /// A call with no arguments binds to the parameterless overload below, by C# overload
        /// rules. Both constructors reach the same setup.
        /// </summary>
        public Popup(UserControlContainer usercontrolContainer = null)
        {
            InitializeComponent();

            ParametrizarPopUp(usercontrolContainer);
        }

        public Popup()
        {
            InitializeComponent();

            ParametrizarPopUp(null);
        }

        //Establezco valores predeterminados para el pop-up
        private void ParametrizarPopUp(UserControlContainer usercontrolContainer)
        {
            // Full overlay opacity with a transparent brush keeps the modal overlay in place while
            // leaving the page behind it visible.
            OverlayOpacity = 1;
            this.OverlayBrush = new SolidColorBrush(Colors.Transparent);
            Background = new SolidColorBrush(Colors.White);
            _usercontrolContainer = usercontrolContainer;
            // Set through the field, not the property, so the EsCatalogo setter's title and count
            // changes do not run during construction.
            _esCatalogo = false;

            //Agrego los eventos
            Loaded += Popup_Loaded;
            SizeChanged += Popup_SizeChanged;
            this.KeyDown += Popup_KeyDown;
            Closed += new EventHandler(Popup_Closed);
            // Marking the right-button press handled stops it from bubbling out of the window. In
            // Silverlight this also keeps the plug-in's default context menu from opening.
            this.MouseRightButtonDown += (s, a) => { a.Handled = true; };


            #region (***Agrego los elementos de la parte superior del popup***)
            //Agrego el icono, el titulo y el boton salir al encabezado.
            stp.Children.Add(new Image() { Name = "btnImgTitulo", Height = 16, Width = 16, Margin = new Thickness(0, 1, 2, 1), Source = new BitmapImage(new Uri("", UriKind.Relative)) });
            // Takes whatever Titulo holds during construction; later values reach this block
            // through the Titulo setter.
            stp.Children.Add(new TextBlock() { Name = "txtTitulo", Text = Titulo, VerticalAlignment = System.Windows.VerticalAlignment.Center, 
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left });
            
            // Shows text only for catalog windows: "Registros: 0" from the EsCatalogo setter, then
            // the total reported by the persistence manager.
            TextBlock txtTotalCount = new TextBlock { Name = "txtTotalCount", Text = "", VerticalAlignment = System.Windows.VerticalAlignment.Center };

            var imprimir = new Image() { Name = "btnImprimir", Height = 16, Width = 16, Margin = new Thickness(0, 1, 2, 1), Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/css/iconos/printer.png", UriKind.Relative)), Cursor = Cursors.Hand };
            var maximizar = new Image() { Name = "btnMaximizar", Height = 16, Width = 16, Margin = new Thickness(0, 1, 2, 1), Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/css/iconos/maximizar_popup.png", UriKind.Relative)), Cursor = Cursors.Hand };
            var ayuda = new Image() { Name = "btnAyuda", Height = 16, Width = 16, Margin = new Thickness(0, 1, 2, 1), Source = new BitmapImage(new Uri("", UriKind.Relative)), Cursor = Cursors.Hand };
            var btnSalir = new Image() { Name = "btnSalir", Height = 16, Width = 16, Margin = new Thickness(0, 1, 2, 1), Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/css/iconos/salir.png", UriKind.Relative)), Cursor = Cursors.Hand };

            imprimir.MouseLeftButtonUp += imprimir_MouseLeftButtonUp;
            // Each header image marks its press handled so the press stops at the image; the
            // action itself runs on button up.
            imprimir.MouseLeftButtonDown += (s, a) => { a.Handled = true; };
            maximizar.MouseLeftButtonUp += maximizar_MouseLeftButtonUp;
            maximizar.MouseLeftButtonDown += (s, a) => 
            {
                // Captures the restore size only on the first press before maximizing. For
                // example, content of 600 x 400 stores 600 and 400, and later presses skip this
                // because the values are no longer zero.
                if (!_maximizado && _anchoI.Equals(0) && _alturaI.Equals(0))
                {
                    _anchoI = Content.RenderSize.Width;
                    _alturaI = Content.RenderSize.Height;
                }
                a.Handled = true; 
            };
            ayuda.MouseLeftButtonUp += ayuda_MouseLeftButtonUp;
            ayuda.MouseLeftButtonDown += (s, a) => { a.Handled = true; };
            btnSalir.MouseLeftButtonUp += salir_MouseLeftButtonUp;
            btnSalir.MouseLeftButtonDown += (s, a) => { a.Handled = true; };

            // The order of these additions produces the index layout that the header properties
            // depend on.
            stp.Children.Add(txtTotalCount);
            stp.Children.Add(imprimir);
            stp.Children.Add(maximizar);
            stp.Children.Add(ayuda);
            stp.Children.Add(btnSalir);
            #endregion
        }

        //Si vuelven a abrir un popup, libero la accion del padre que debe estar en off
        private void Popup_Closed(object sender, EventArgs e)
        {
            ((System.Windows.Controls.Primitives.Popup)Parent).IsOpen = false;
        }

        //Cuando se carga el pop-up
        private void Popup_Loaded(object sender, RoutedEventArgs e)
        {
            //Modifico la cabecera
            try
            {
                FindName("contextMenu");
                // Hides the window's built-in close button; closing goes through the header's exit
                // image instead.
                HasCloseButton = false;

                stp.Height = 22;
                // Title accepts any object, so the header panel becomes the title bar content.
                Title = stp;

                //Agrego un dock panel, la ayuda, el usercontrol y la barra principal en el popup general
                dockPanel = new DockPanel();
                dockPanel.Name = "dpPopup";
                // An element may have only one parent, so Content is cleared before the original
                // control is placed inside the border.
                var c = (UIElement)Content;
                Content = null;
                Border bContent = new Border() { Child = c, BorderThickness = new Thickness(1), BorderBrush = new SolidColorBrush(Color.FromArgb(208, 208, 208, 208)) }; //Linea gris donde está el borde del contenido del usercontrol
                DockPanel.SetDock(bContent, Dock.Top);
                dockPanel.Children.Add(bContent);

                //Agrego la ayuda
                if (TieneAyudaGenerica)
                {
                    txtAyuda = new ctrlBloqueTexto() { Height = 16, Text = "", FontSize = 11, TextAlignment = TextAlignment.Center, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, TextWrapping = TextWrapping.Wrap, Name = "txtAyudaPopup" };
                    // Hooked only outside design mode; each resize of the help text runs
                    // ActualizarTamanoAyuda.
                    if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual)) txtAyuda.SizeChanged += ayuda_SizeChanged;

                    DockPanel panelAyuda = new DockPanel();
                    panelAyuda.Background = new SolidColorBrush(VelleLio.Silverlight.Base.Tools.ObtenerColorPorHexa("#E6E8EB"));
                    // Refers to the same object as panelAyuda.
                    DockPanel dp = panelAyuda as DockPanel;
                    Border bAyuda = new Border() { Child = dp };
                    DockPanel.SetDock(txtAyuda, Dock.Bottom);
                    dp.Children.Add(txtAyuda);
                    // The help strip is docked below the content. TieneAyudaGenerica and
                    // ActualizarTamanoAyuda later find this inner DockPanel as txtAyuda's
                    // DockPanel parent.
                    DockPanel.SetDock(bAyuda, Dock.Bottom);
                    dockPanel.Children.Add(bAyuda);
                }

                // From here on, code that reads Content (printing, ObtenerBarraBotones, the size
                // handlers) sees the dock panel, not the original control.
                Content = dockPanel;



                // Navigation is wired to the original control c, not to the wrapping dock panel.
                Navegacion.AsignarNavegacion(c, RequestManager);


                // EsCatalogo has to be true before Loaded fires for this search to run. The type
                // check is exact, so subclasses do not match, and since the loop does not stop
                // early, the last match wins.
                if (EsCatalogo)
                {
                    List<Object> Hijos = new List<object>();
                    Hijos = Navegacion.BuscarHijos(Content , Hijos);
                    foreach (Object controlHijo in Hijos)
                    {
                        if (controlHijo.GetType() == typeof(AdministradorPersistencia))
                        {
                            PManager = (AdministradorPersistencia)controlHijo;
                        }
                    }

                    if ( PManager != null)
                    {
                        AdministradorPersistencia P = PManager as AdministradorPersistencia;
                        // Subscribed before TotalRegistros is called so the result reaches the
                        // header. The sender holds the total, for example 42 gives "Registros:
                        // 42".
                        P.ResultdoTotalRegistros += (s, a) =>
                        {
                            TextBlock tbTxtTotalCount = (TextBlock)ObtenerBotonSTP("txtTotalCount");
                            tbTxtTotalCount.Text = string.Format("Registros: {0}", s.ToString());
                        };
                        PManager.TotalRegistros();
                    }
                    
                }


            }
            catch (Exception ex)
            {
                // A pop-up left half built is reported instead of shown as if whole.
                CajaAlerta.Mostrar("No se pudo cargar la ventana: " + ex.Message, enumTipoAlerta.error);
            }
        }

        //Evento al imprimir
        public event System.EventHandler Imprimir_Click;
        /// <summary>
        /// Raised only when someone calls EjecutarTeclaRapida; Popup_KeyDown does not raise it.
        /// </summary>
        public event EventHandler<KeyEventArgs> Tecla_Rapida;

        private bool _esNuevoRegistro;
        /// <summary>
        /// Plain flag with no logic; this class never reads it.
        /// </summary>
        public bool EsNuevoRegistro
        {
            get { return _esNuevoRegistro; }
            set { _esNuevoRegistro = value; }
        }


        [Category("Propiedades VELLELIO")]
        public bool TieneAyudaGenerica
        {
            get { return _tieneAyudaGenerica; }
            set
            {
                _tieneAyudaGenerica = value;


                // Outside design mode, this looks up txtAyuda's DockPanel. Before Loaded, txtAyuda
                // is null and only the flag is stored, which then decides whether Loaded builds
                // the strip. After Loaded, this toggles the strip's visibility.
                if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    var tmp = AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), txtAyuda, "");
                    if (tmp != null)
                    {
                        if (!_tieneAyudaGenerica)
                        {
                            ((DockPanel)tmp).Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            ((DockPanel)tmp).Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }
        [Category("Propiedades VELLELIO")]
        public Image Icono
        {
            get { return _icono; }
            set
            {
                _icono = value;
                // Copies only the Source of the given image into the header icon; the Image object
                // itself is not placed in the header. Null sets an empty relative source.
                if (_icono != null)
                {
                    ((Image)stp.Children[0]).Source = _icono.Source;
                }
                else
                {
                    ((Image)stp.Children[0]).Source = new BitmapImage(new Uri("", UriKind.Relative));
                }
            }
        }
        private string _titulo;
        [Category("Propiedades VELLELIO")]
        public string Titulo
        {
            get
            {
                return _titulo;
            }
            set
            {
                _titulo = value;
                ((TextBlock)stp.Children[1]).Text = _titulo;
            }
        }
        [Category("Propiedades VELLELIO")]
        public bool TieneBotonMaximizar
        {
            get { return _tieneBotonMaximizar; }
            set
            {
                _tieneBotonMaximizar = value;

                Image maximizar = (Image)ObtenerBotonSTP("btnMaximizar");
                //Cambio el titulo
                TextBlock txtTitulo = (TextBlock)ObtenerBotonSTP("txtTitulo");

                // Hiding sets width 0 and widens the title by 16; showing does the reverse. A
                // width of 0 also removes the button from the sum in Popup_SizeChanged. Each call
                // shifts by 16 whatever the previous state was.
                if (!_tieneBotonMaximizar) //Lo oculto
                {
                    maximizar.Source = new BitmapImage(new Uri("", UriKind.Relative));
                    maximizar.Width = 0;
                    txtTitulo.Width = txtTitulo.Width + 16;
                }
                else //Lo muestro
                {
                    maximizar.Source = new BitmapImage(new Uri("/SuperADMINISTRADOR.UI;component/Content/css/iconos/maximizar_popup.png", UriKind.Relative));
                    maximizar.Width = 16;
                    txtTitulo.Width = txtTitulo.Width - 16;
                }


            }
        }
        [Category("Propiedades VELLELIO")]
        public bool TieneBotonImprimir
        {
            get { return _tieneBotonImprimir; }
            set
            {
                _tieneBotonImprimir = value;

                // Works the same way as TieneBotonMaximizar, for the print image.
                Image imprimir = (Image)ObtenerBotonSTP("btnImprimir");
                //Cambio el titulo
                TextBlock txtTitulo = (TextBlock)ObtenerBotonSTP("txtTitulo");

                if (!_tieneBotonImprimir) //Lo oculto
                {
                    imprimir.Source = new BitmapImage(new Uri("", UriKind.Relative));
                    imprimir.Width = 0;
                    txtTitulo.Width = txtTitulo.Width + 16;
                }
                else //Lo muestro
                {
                    imprimir.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/css/iconos/printer.png", UriKind.Relative));
                    imprimir.Width = 16;
                    txtTitulo.Width = txtTitulo.Width - 16;
                }


            }
        }
        [Category("Propiedades VELLELIO")]
        public bool TieneBotonAyuda
        {
            get { return _tieneBotonAyuda; }
            set
            {
                _tieneBotonAyuda = value;

                // Works the same way as TieneBotonMaximizar, for the help image.
                Image ayuda = (Image)ObtenerBotonSTP("btnAyuda");
                //Cambio el titulo
                TextBlock txtTitulo = (TextBlock)ObtenerBotonSTP("txtTitulo");

                if (!_tieneBotonAyuda) //Lo oculto
                {
                    ayuda.Source = new BitmapImage(new Uri("", UriKind.Relative));
                    ayuda.Width = 0;
                    txtTitulo.Width = txtTitulo.Width + 16;
                }
                else //Lo muestro
                {
                    ayuda.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/css/iconos/ayuda.png", UriKind.Relative));
                    ayuda.Width = 16;
                    txtTitulo.Width = txtTitulo.Width - 16;
                }


            }
        }
        [Category("Propiedades VELLELIO")]
        public bool TieneBotonSalir
        {
            get { return _tieneBotonSalir; }
            set
            {
                _tieneBotonSalir = value;

                // Works the same way as TieneBotonMaximizar, for the exit image.
                Image salir = (Image)ObtenerBotonSTP("btnSalir");
                //Cambio el titulo
                TextBlock txtTitulo = (TextBlock)ObtenerBotonSTP("txtTitulo");

                if (!_tieneBotonSalir) //Lo oculto
                {
                    salir.Source = new BitmapImage(new Uri("", UriKind.Relative));
                    salir.Width = 0;
                    txtTitulo.Width = txtTitulo.Width + 16;
                }
                else //Lo muestro
                {
                    salir.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/css/iconos/salir.png", UriKind.Relative));
                    salir.Width = 16;
                    txtTitulo.Width = txtTitulo.Width - 16;
                }


            }
        }

        // Map the whole windows content browser area to a var
        private FrameworkElement _chrome;
        // The dark background inside the Root Element
        private FrameworkElement _overlay;

        // The lightbox root element
        private FrameworkElement _root;

        /// <summary>
        /// The as casts leave a field null when the applied template has no part with that name.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _chrome = GetTemplateChild("Chrome") as FrameworkElement;
            _overlay = GetTemplateChild("Overlay") as FrameworkElement;
            _root = GetTemplateChild("Root") as FrameworkElement;
        }

        private UserControlContainer _usercontrolContainer;
        [Category("Propiedades VELLELIO")]
        public UserControlContainer UsercontrolContainer
        {
            get { return _usercontrolContainer; }
            set { _usercontrolContainer = value; }
        }

        public event EventHandler clickBotonSalir;
        void salir_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Subscribers run before Close, while the window is still open.
            if (clickBotonSalir != null) { clickBotonSalir(this, new EventArgs()); }
            this.Close();
        }

        void ayuda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MostrarAyuda();
        }
        /// <summary>
        /// While null, MostrarAyuda does nothing.
        /// </summary>
        private string _ayudaPagina;
        [Category("Propiedades VELLELIO")]
        public string AyudaPagina
        {
            get { return _ayudaPagina; }
            set { _ayudaPagina = value; }
        }

        /// <summary>
        /// Stops a second help window from opening; the close callback passed in MostrarAyuda
        /// resets it.
        /// </summary>
        bool _ayudaAbierta;
        [Category("Propiedades VELLELIO")]
        public bool AyudaAbierta
        {
            get { return _ayudaAbierta; }
            set { _ayudaAbierta = value; }
        }

        [Category("Propiedades VELLELIO")]
        public Popup PopupBase
        {
            get
            {
                // Returns whatever ObtenerPadreBase finds for type Popup starting from this
                // window; F1 opens help on that window.
                return (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this, "");
            }
        }

        void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                if (PopupBase != null)
                {
                    PopupBase.MostrarAyuda();
                }
                // F1 is marked handled even when no base window is found.
                e.Handled = true;
            }
        }

        private bool _esCatalogo;
        [Category("Propiedades VELLELIO")]
        public bool EsCatalogo
        {
            get { return _esCatalogo; }
            set
            {
                _esCatalogo = value;

                TextBlock txtTotalCount = (TextBlock)ObtenerBotonSTP("txtTotalCount");
                TextBlock txtTitulo = (TextBlock)ObtenerBotonSTP("txtTitulo");

                // True shows "Registros: 0" and narrows the title by the count's width plus 250.
                // False clears the text and widens the title by 150.
                if (value) //Lo muestro
                {
                    txtTotalCount.Text = "Registros: 0";
                    txtTitulo.Width = txtTitulo.Width - txtTotalCount.Width - 250;
                }
                else //Lo oculto
                {
                    txtTotalCount.Text = "";
                    txtTitulo.Width = txtTitulo.Width + 150;
                }
            }
        }

        /// <summary>
        /// Filled in Popup_Loaded for catalog windows.
        /// </summary>
        private AdministradorPersistencia _pManager;
        public AdministradorPersistencia PManager
        {
            get { return _pManager; }
            set { _pManager = value; }
        }
        //Obtenemos la barra de botones del controlUsuario que este activo.
        public BarraBotones ObtenerBarraBotones()
        {
            List<Object> Hijos = new List<object>();
            // After Loaded, the search runs over the dock panel. It returns the first child whose
            // type is exactly BarraBotones, or null.
            Hijos = Navegacion.BuscarHijos(Content, Hijos);
            foreach (Object controlHijo in Hijos)
            {
                if (controlHijo.GetType().Equals(typeof(BarraBotones)))
                {
                    return (BarraBotones)controlHijo;
                }
            }
            return null;
        }

        //Llamo al evento follower de alguna tecla
        public void EjecutarTeclaRapida(KeyEventArgs e)
        {
            // Forwards the key arguments unchanged to any subscribers.
            if (Tecla_Rapida != null)
            {
                Tecla_Rapida(this, e);
            }
        }

        //Obtiene la propiedad del boton del stackpanel del encabezado
        private object ObtenerBotonSTP(string nombre)
        {
            // Reads each header child's Name through reflection and returns the first match, or
            // null when no child has that name.
            object o = null;
            foreach (var item in stp.Children)
            {
                if (item.GetType().GetProperty("Name").GetValue(item, null).ToString() == nombre)
                {
                    o = item;
                    break;
                }
            }
            return o;
        }

        //Boton para maximizar el popup
        void maximizar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_maximizado)
            {
                //looking at screen size
                double h = 0;
                // Sizes the window from the browser's screen.availWidth and availHeight minus 20
                // and 60. For example, 1920 x 1040 becomes 1900 x 980.
                double w = (double)System.Windows.Browser.HtmlPage.Window.Eval("screen.availWidth") - 20;
                h = (double)System.Windows.Browser.HtmlPage.Window.Eval("screen.availHeight") - 60;
                this.Width = w;

                //Se setea directamente la altura
                Tools.TimerUnaSolaVez(50, (s, a) => { this.Height = h; });

                this.Close();
                this.Show();

                _maximizado = true;
            }
            else
            {
                // Restores the size captured on the first mouse down; the height again goes
                // through the 50 ms callback.
                this.Width = _anchoI;

                Tools.TimerUnaSolaVez(50, (s, a) => { this.Height = _alturaI; });

                this.Close();
                this.Show();

                _maximizado = false;
            }
            
        }

        //public evento a suceder
        private void imprimir_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Focus moves to the help text first, and printing waits 150 ms; this step is skipped
            // when there is no help strip.
            if (txtAyuda != null) ((Control)txtAyuda).Focus();
            VelleLio.Silverlight.Base.Tools.TimerUnaSolaVez(150, (ss, aa) =>
            {
                // Any subscriber replaces the built-in printing; PrintDocument is used only when
                // no one subscribes.
                if (Imprimir_Click != null)
                {
                    Imprimir_Click(this, new EventArgs());
                }
                else
                {
                    PrintDocument pd = new PrintDocument();
                    pd.PrintPage += (s, a) =>
                    {
                        // Prints Content, which after Loaded is the whole dock panel, including
                        // the border and the help strip.
                        a.PageVisual = Content;
                    };
                    pd.Print(enumNombreSistema.SuperADMINISTRADOR.ToString());
                }
            });
        }

        void ayuda_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ActualizarTamanoAyuda();
        }

        //Actualizo el tamaño de la ayuda
        private void ActualizarTamanoAyuda()
        {

            // Outside design mode, the first call only sets cargar. Later calls capture
            // alturaInicial once, copy the strip's Height to the help text, then queue a new
            // window height. For example, content of 400 and help text of 32 gives 448.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (cargar)
                {
                    if (alturaInicial == 0)
                    {
                        alturaInicial = Content.RenderSize.Height;
                    }

                    txtAyuda.Height = ((DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), txtAyuda, "")).Height;

                    // Deferred through the dispatcher so that ActualHeight reflects the help text
                    // after layout.
                    Dispatcher.BeginInvoke(() =>
                    {
                        UpdateLayout();
                        SetValue(HeightProperty, alturaInicial + txtAyuda.ActualHeight + 16);
                        UpdateLayout();
                    });
                }
                // Set after the check, so the first call leaves the height alone.
                cargar = true;
            }
            else
            {
                ((DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), txtAyuda, "")).Height = 16;
                ((DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), txtAyuda, "")).VerticalAlignment = VerticalAlignment.Stretch;
            }
        }

        //Si tiene ayuda la muestro en el pop-up
        private void MostrarAyuda()
        {
            if (AyudaPagina != null && !AyudaAbierta)
            {
                // The help address is ServerUri plus "Ayuda/" plus the page name. The callback
                // passed to Mostrar clears AyudaAbierta, and the flag is set only after Mostrar
                // returns.
                string uri = VelleLio.Silverlight.Base.Tools.ServerUri() + "Ayuda/" + AyudaPagina;
                ctrlPopupAyuda.Mostrar(uri, (s, a) => { AyudaAbierta = false; }, null, false, UsercontrolContainer, null, "", true, null);
                AyudaAbierta = true;
            }
        }

        //Redimensiono el tamaño del boton salir del encabezado cuando cambia el tamaño del pop-up
        void Popup_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Widths of the icon and buttons; hidden buttons contribute 0.
            Image btnImgTitulo = (Image)ObtenerBotonSTP("btnImgTitulo");
            TextBlock tbTitulo = (TextBlock)ObtenerBotonSTP("txtTitulo");
            Image btnMaximizar = (Image)ObtenerBotonSTP("btnMaximizar");
            Image btnImprimir = (Image)ObtenerBotonSTP("btnImprimir");
            Image btnAyuda = (Image)ObtenerBotonSTP("btnAyuda");
            Image btnSalir = (Image)ObtenerBotonSTP("btnSalir");

            ((TextBlock)(stp.Children[1])).Width = Content.RenderSize.Width - (btnImgTitulo.Width + btnMaximizar.Width + btnImprimir.Width + btnAyuda.Width + btnSalir.Width + 10);

        }
   }
}
