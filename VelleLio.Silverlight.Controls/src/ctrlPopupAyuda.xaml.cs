/*
 * Shows an HTML help page inside a Silverlight Popup, loaded through an HtmlHost placed in a
 * scroll viewer. The static Mostrar method builds the popup and an overlay Grid sized to the host
 * page, the container, or the available screen. It wires resize and maximize handling, opens the
 * popup and returns the control. On its first Loaded the control creates the HtmlHost from the
 * stored URL, adds Escape handling and a drag behaviour, and starts a 100 ms polling loop that
 * looks for a close signal in the page. Size state lives in the overlay dimensions and Maximizado,
 * and ctrlPopupAyuda_onResize recomputes both.
 */
using Microsoft.Expression.Interactivity.Layout;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Text;
using VelleLio.Silverlight.Base;
using System.Windows.Controls.Primitives;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlPopupAyuda : UserControl
    {
        #region VARIABLES

        /// <summary>
        /// Address given to the constructor; it is read only on the first Loaded, where new Uri
        /// requires it to be an absolute URI or it throws.
        /// </summary>
        private string _url;
        private bool _mostrarImprimir;
        /// <summary>
        /// HtmlHost that shows the page; it stays null until the first Loaded event creates it.
        /// </summary>
        private HtmlHost _div;
        private ImageSource _urlIcono;
        /// <summary>
        /// Guards Loaded so that a second Loaded event does not create another HtmlHost, duplicate
        /// the key handlers or start a second polling loop.
        /// </summary>
        private bool _cargado;
        /// <summary>
        /// Created in Loaded, so ctrlPopupAyuda_onResize only writes its position once it exists.
        /// </summary>
        private MouseDragElementBehavior _dragBehavior;
        private System.Windows.Controls.Primitives.Popup _popup;
        private PaginaBase _pagina;
        private double _screenWidth;
        private double _screenHeight;
        /// <summary>
        /// Read by ctrlPopupAyuda_onResize; the maximize button and a double click on the title
        /// toggle it.
        /// </summary>
        private bool _maximizado;
        private UserControlContainer _usercontrolContainer;
        #endregion

        #region MIEMBROS

        #region Públicos

        #region Eventos

        /// <summary>
        /// Raised by CerrarAyuda and by the close button, which covers all three close paths: the
        /// button, Escape and the HTML signal.
        /// </summary>
        public event EventHandler EventoSalir;

        #endregion

        #region Propiedades

        public System.Windows.Controls.Primitives.Popup Popup
        {
            get { return _popup; }
            set { _popup = value; }
        }

        public PaginaBase Pagina
        {
            get { return _pagina; }
            set { _pagina = value; }
        }

        public double ScreenWidth
        {
            get { return _screenWidth; }
            set { _screenWidth = value; }
        }

        public double ScreenHeight
        {
            get { return _screenHeight; }
            set { _screenHeight = value; }
        }

        public bool Maximizado
        {
            get { return _maximizado; }
            set { _maximizado = value; }
        }   

        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public UserControlContainer UsercontrolContainer
        {
            get { return _usercontrolContainer; }
            set { _usercontrolContainer = value; }
        }

        #endregion

        #endregion

        #endregion

        #region METODOS

        #region PUBLICOS

        /// <summary>
        /// Only stores the URL here; the content itself is loaded in ctrlPopupAyuda_Loaded.
        /// </summary>
        public ctrlPopupAyuda(string url, string titulo = "", bool mostrarImprimir = true, ImageSource rutaIcono = null)
        {
            InitializeComponent();

            _urlIcono = rutaIcono;
            #region EVENTOS

            this.Loaded += new RoutedEventHandler(ctrlPopupAyuda_Loaded);
            // Makes the HtmlHost re-arrange on each mouse move over the control, for example while
            // the control is being dragged.
            this.MouseMove += new MouseEventHandler((s, a) => { _div.InvalidateArrange(); });
            this.KeyDown += new KeyEventHandler(ctrlPopupAyuda_KeyDown);
            this.scrollViewerContent.KeyDown += new KeyEventHandler(ctrlPopupAyuda_KeyDown);
            // Lets the control take focus, so the Focus call in Mostrar can route Escape to
            // KeyDown.
            this.IsTabStop = true;
            #endregion

            if (!String.IsNullOrEmpty(titulo))
            {
                txtTitlo.Text = titulo;
            }

            // Marking the press as handled keeps it from bubbling to the control, where the drag
            // behaviour would otherwise start a drag.
            btnImprimir.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) => { a.Handled = true; });
            btnImprimir.MouseLeftButtonUp += new MouseButtonEventHandler(btnImprimir_MouseLeftButtonUp);

            btnMaximizar.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) => a.Handled = true);

            btnSalir.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) => a.Handled = true);
            // Hides the popup and raises EventoSalir, but leaves Popup.Child in place, unlike
            // CerrarAyuda.
            btnSalir.MouseLeftButtonUp += new MouseButtonEventHandler((s, a) =>
            {
                _popup.IsOpen = false;
                if (EventoSalir != null)
                {
                    EventoSalir(this, new EventArgs());
                }
            });

            // The vertical bar is shown only when the content is taller than the viewport; a
            // ScrollableHeight of 0 means the page fits.
            scrollViewerContent.SizeChanged += new SizeChangedEventHandler((s, a) =>
            {
                if (scrollViewerContent.ScrollableHeight.Equals(0))
                {
                    scrollViewerContent.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
                else
                {
                    scrollViewerContent.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
            });

            if (rutaIcono != null)
            {
                btnAyuda.Source = rutaIcono;
            }

            if (!mostrarImprimir)
            {
                btnImprimir.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                btnImprimir.Visibility = System.Windows.Visibility.Visible;
            }
            _mostrarImprimir = mostrarImprimir;
            _url = url;
        }

        private void ctrlPopupAyuda_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_cargado)
            {
                _div = new HtmlHost();
                _div.SourceUri = new Uri(_url);
                scrollViewerContent.Content = _div;

                if (_popup != null)
                {
                    _popup.KeyDown += new KeyEventHandler(ctrlPopupAyuda_KeyDown);
                }
                _div.KeyDown += new KeyEventHandler(ctrlPopupAyuda_KeyDown);
                // Starts the close-signal polling once _div exists.
                iniciarVerificarCerrarHTML();

                _dragBehavior = new MouseDragElementBehavior();
                // Keeps dragging within the overlay Grid that Mostrar sizes to the available area.
                _dragBehavior.ConstrainToParentBounds = true;
                _dragBehavior.Attach(this);
                _cargado = true;
            }
        }

        /// <summary>
        /// Muestra la página de ayuda
        /// </summary>
        /// <param name="url">Direccion del contenido HTML</param>
        /// <param name="eventoSalir">Evento que se ejecuta al salir de la página de ayuda</param>
        public static ctrlPopupAyuda Mostrar(string url, EventHandler eventoSalir = null, PaginaBase paginaBase = null, bool maximizado = false, UserControlContainer appContainer = null, EventHandler callback = null, string titulo = "", bool mostrarImprimir = true, ImageSource rutaIcono = null)
        {
            System.Windows.Controls.Primitives.Popup popup = new System.Windows.Controls.Primitives.Popup();
            // Fallback size taken from the browser screen, minus margins, used when neither a page
            // nor a container is given; for example, an availWidth of 1920 gives 1900.
            double screenWidth = (double)HtmlPage.Window.Eval("screen.availWidth") - 20;
            double screenHeight = (double)HtmlPage.Window.Eval("screen.availHeight") - 60;

            // Fills the available area, so the control's own alignment decides where it sits
            // inside it.
            Grid overlay = new Grid();

            ctrlPopupAyuda popAyuda = new ctrlPopupAyuda(url, titulo, mostrarImprimir, rutaIcono);
            popAyuda.Maximizado = maximizado;
            overlay.Children.Add(popAyuda);
            popAyuda.Popup = popup;
            popAyuda.UsercontrolContainer = appContainer;
            if (eventoSalir != null)
            {
                // Wraps the caller's handler so that it always receives the help control as its
                // sender.
                popAyuda.EventoSalir += new EventHandler((s, a) =>
                {
                    eventoSalir(popAyuda, new EventArgs());
                });
            }

            // Declared dynamic so both a Panel and a UserControlContainer can later be read
            // through RenderSize in SizeChangedContainer.
            dynamic parentContent = null;
            if (paginaBase != null)
            {
                // The page content must be a Panel, or this cast throws; the popup is then added
                // to that panel's children.
                Panel contenido = (Panel)paginaBase.Content;

                popAyuda.Pagina = paginaBase;
                contenido.Children.Add(popup);
                parentContent = contenido;

                // ActualWidth and ActualHeight are 0 if the page has not been laid out yet.
                screenWidth = contenido.ActualWidth;
                screenHeight = contenido.ActualHeight;
            }
            else if (appContainer != null)
            {
                screenWidth = appContainer.RenderSize.Width;
                screenHeight = appContainer.RenderSize.Height;

                parentContent = appContainer;
            }

            // Sizes the control before it opens; _dragBehavior is still null at this point because
            // Loaded has not run.
            popAyuda.ctrlPopupAyuda_onResize(overlay, screenWidth, screenHeight);

            // Without a page or a container, no resize handling is attached, and the maximize
            // button only swallows the press.
            if (parentContent != null)
            {
                FrameworkElement sizeParent = (FrameworkElement)parentContent;
                // Runs for as long as the parent lives; SizeChangedContainer ignores the event
                // once the popup is closed.
                sizeParent.SizeChanged += new SizeChangedEventHandler((s, a) =>
                {
                    ctrlPopupAyuda.SizeChangedContainer(parentContent, popAyuda, overlay);
                });

                popAyuda.btnMaximizar.MouseLeftButtonUp += new MouseButtonEventHandler((s, a) =>
                {
                    popAyuda.Maximizado = !popAyuda.Maximizado;
                    ctrlPopupAyuda.SizeChangedContainer(parentContent, popAyuda, overlay);
                });

                popAyuda.borderTitulo.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) =>
                {
                    if (MouseButtonHelper.IsDoubleClick(s, a))
                    {
                        popAyuda.Maximizado = !popAyuda.Maximizado;
                        ctrlPopupAyuda.SizeChangedContainer(parentContent, popAyuda, overlay);
                    }
                });
            }
            popup.Child = overlay;
            popup.VerticalOffset = 0;
            popup.HorizontalOffset = 0;
            popup.IsOpen = true;
            // Gives the control focus so Escape reaches ctrlPopupAyuda_KeyDown.
            popAyuda.Focus();

            if (callback != null)
            {
                // Called after the popup is open and focused.
                callback(popAyuda, new EventArgs());
            }

            return popAyuda;
        }

        /// <summary>
        /// Recomputes sizes from the parent's current RenderSize, but only while the popup is open.
        /// </summary>
        private static void SizeChangedContainer(dynamic parentContent, ctrlPopupAyuda popAyuda, Grid overlay)
        {
            if (popAyuda.Popup.IsOpen)
            {
                double screenWidth = parentContent.RenderSize.Width;
                double screenHeight = parentContent.RenderSize.Height;

                popAyuda.ctrlPopupAyuda_onResize(overlay, screenWidth, screenHeight);
            }
        }

        /// <summary>
        /// When not maximized with a 1000 x 800 area, the control is 480 x 400 in the bottom right;
        /// when maximized it is 1000 x 800 and centred horizontally, with its vertical alignment
        /// left as it was.
        /// </summary>
        private void ctrlPopupAyuda_onResize(Grid overlay, double screenWidth, double screenHeight)
        {
            overlay.Width = screenWidth;
            overlay.Height = screenHeight;
            this.ScreenHeight = screenHeight;
            this.ScreenWidth = screenWidth;
            if (_dragBehavior != null)
            {
                // Writes the overlay size into the behaviour's X and Y position;
                // ConstrainToParentBounds, set in Loaded, keeps the control inside the overlay.
                _dragBehavior.X = screenWidth;
                _dragBehavior.Y = screenHeight;
            }
            if (this.Maximizado)
            {
                this.Width = screenWidth;
                this.Height = screenHeight;
                this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }
            else
            {
                this.Width = 480;
                this.Height = screenHeight / 2;
                this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                this.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;
                this.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            }
        }

        #endregion

        #region PRIVADOS

        private void btnImprimir_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)            
        {
            // Backslashes and single quotes are escaped because the URL is placed inside a
            // single-quoted JavaScript literal; for example, a'b becomes a\'b.
            string urlDocumento = Convert.ToString(_div.Document.DocumentUri).Replace("\\", "\\\\").Replace("'", "\\'");
            StringBuilder jsInvocation = new StringBuilder();
            // Opens the document in a new browser window, prints it, then closes that window.
            jsInvocation.Append("var newWindow = window.open('" + urlDocumento + "');");
            jsInvocation.Append("newWindow.focus();");
            jsInvocation.Append("newWindow.print();");
            jsInvocation.Append("newWindow.close();");
            HtmlPage.Window.Eval(jsInvocation.ToString());
        }

        /// <summary>
        /// Shared by the control, the scroll viewer, the popup and the HtmlHost, so Escape closes
        /// the help wherever the focus is.
        /// </summary>
        private void ctrlPopupAyuda_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                CerrarAyuda();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Cerrar la página de ayuda
        /// </summary>
        public void CerrarAyuda()
        {
            // The popup is hidden at once; its Child is detached 100 ms later by a one-shot timer.
            this.Popup.IsOpen = false;
            Tools.TimerUnaSolaVez(100, (s, a) =>
            {
                this.Popup.Child = null;
            });
            if (EventoSalir != null)
            {
                EventoSalir(this, new EventArgs());
            }
        }

        /// <summary>
        /// Each check schedules the next one, so this forms a polling loop of about 100 ms that
        /// runs while the popup stays open.
        /// </summary>
        private void iniciarVerificarCerrarHTML()
        {
            Tools.TimerUnaSolaVez(100, (s, a) =>
            {
                VerificarCerrarHTML();
            });
        }

        /// <summary>
        /// Método que se ejecuta para verificar si un HTML contiene
        /// un control que envíe la señal de cerrar página
        /// </summary>
        private void VerificarCerrarHTML()
        {
            bool cerrar = false;
            if (_div != null)
            {
                if (_div.Document != null)
                {
                    try
                    {
                        // The page signals a close with an element whose id is txtCerrar and whose
                        // value converts to true, such as "true"; any other text makes
                        // Convert.ToBoolean throw, and the catch treats that as false.
                        HtmlElement txtCerrar = _div.Document.GetElementById("txtCerrar");
                        if (txtCerrar != null)
                        {
                            cerrar = Convert.ToBoolean(txtCerrar.GetProperty("value"));
                        }
                    }
                    catch
                    {
                        cerrar = false;
                    }
                }
            }

            // After a close no new check is scheduled, and a popup closed some other way also ends
            // the loop through the IsOpen test.
            if (cerrar)
            {
                CerrarAyuda();
            }
            else if (this.Popup.IsOpen)
            {
                iniciarVerificarCerrarHTML();
            }
        }

        #endregion

        #endregion
    }

}
