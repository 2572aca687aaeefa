/*
 * Drives page-by-page browsing of search results shown in a ctrlGrid, with first, previous, next
 * and last buttons and a summary of pages and records. ObtenerDatos stores the search criteria,
 * shows the busy indicator and requests the record window Inicio..Limite, either from Ap through
 * ObtenerDatosBusqueda or, when there is no Ap, by raising BusquedaClic. Results come back to
 * AsignarRegistros, either directly or through Ap's ResultadoBusquedaGenerica event hooked at
 * Loaded. AsignarRegistros fills the grid, recomputes the page count and button states and ends
 * the busy state. The navigation buttons shift the window and repeat the query with the stored
 * criteria.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlGridPaginador : UserControl
    {
        /// <summary>
        /// _filtro through _idSucursal keep the criteria of the last ObtenerDatos call, so each
        /// navigation button re-runs the same search with only the record window changed.
        /// </summary>
        private string _filtro = "";
        private string[] _fields = null;
        private string[] _ordenBusqueda = null;
        private string _filtroTipo = "";
        private int _idEmpresa = 0;
        private int _idSucursal = 0;
        private AdministradorPersistencia _ap = null;
        private BusyIndicator _busy;
        private string[] orden;
        /// <summary>
        /// Zero-based offset of the first requested record; Limite is the window end, and every
        /// navigation path keeps it at Inicio + NumeroRegistrosPorPagina (page 2 at 50 per page
        /// gives 50 and 100).
        /// </summary>
        private int _inicio = 0;
        /// <summary>
        /// Page size; must be nonzero, because AsignarRegistros divides by it in decimal and
        /// integer arithmetic, and both throw DivideByZeroException on zero.
        /// </summary>
        private int _numeroRegistrosPorPagina = 50;

        private CajaTexto controlFoco;

        #region Propiedades

        public string[] Orden
        {
            get { return orden; }
            set { orden = value; }
        }
        public AdministradorPersistencia Ap
        {
            get { return _ap; }
            set { _ap = value; }
        }
        public CajaTexto ControlFoco
        {
            get { return controlFoco; }
            set { controlFoco = value; }
        }
        public int Inicio
        {
            get { return _inicio; }
            set { _inicio = value; }
        }

        private int _limite;
        public int Limite
        {
            get { return _limite; }
            set { _limite = value; }
        }

        /// <summary>
        /// A double because it holds Math.Ceiling of records over page size; it is compared
        /// directly with the int PaginaActual to detect the last page.
        /// </summary>
        private double _totalPaginas;
        public double TotalPaginas
        {
            get { return _totalPaginas; }
            set { _totalPaginas = value; }
        }

        private int _paginaActual;
        public int PaginaActual
        {
            get { return _paginaActual; }
            set { _paginaActual = value; }
        }

        private int _totalRegistros;
        public int TotalRegistros
        {
            get { return _totalRegistros; }
            set { _totalRegistros = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public int NumeroRegistrosPorPagina
        {
            get { return _numeroRegistrosPorPagina; }
            set { _numeroRegistrosPorPagina = value; }
        }
        /// <summary>
        /// Must be set before results arrive, since AsignarRegistros writes FuenteDatos on it
        /// without a null check.
        /// </summary>
        private ctrlGrid _gridDatos;
        public ctrlGrid GridDatos
        {
            get { return _gridDatos; }
            set { _gridDatos = value; }
        }

        private string _toolTipPrimero = "Ir a primera página";
        [CategoryAttribute("Propiedades VELLELIO")]
        public string ToolTipPrimero
        {
            get { return _toolTipPrimero; }
            set { _toolTipPrimero = value; }
        }
        private string _toolTipAnterior = "Ir a página anterior";
        [CategoryAttribute("Propiedades VELLELIO")]
        public string ToolTipAnterior
        {
            get { return _toolTipAnterior; }
            set { _toolTipAnterior = value; }
        }
        private string _toolTipSiguiente = "Ir a siguiente página";
        [CategoryAttribute("Propiedades VELLELIO")]
        public string ToolTipSiguiente
        {
            get { return _toolTipSiguiente; }
            set { _toolTipSiguiente = value; }
        }
        private string _toolTipUltimo = "Ir a última página";
        [CategoryAttribute("Propiedades VELLELIO")]
        public string ToolTipUltimo
        {
            get { return _toolTipUltimo; }
            set { _toolTipUltimo = value; }
        }

        #endregion

        #region Constructor
        public ctrlGridPaginador()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(ctrlGridPaginador_Loaded);

            // Pressing an enabled button marks the event handled and focuses the button; the focus
            // change fires btn_GotFocus, which shows the _Over image until the button is released.
            this.btnSiguiente.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) =>
            {
                if (this.btnSiguiente.IsEnabled)
                {
                    a.Handled = true;
                    this.btnSiguiente.Focus();
                }
            });
            // The action itself runs on release, in the MouseLeftButtonUp handler, and the other
            // three buttons below are wired the same way.
            this.btnSiguiente.MouseLeftButtonUp += new MouseButtonEventHandler(btnSiguiente_MouseLeftButtonUp);
            this.btnSiguiente.GotFocus += new RoutedEventHandler(btn_GotFocus);
            this.btnSiguiente.LostFocus += new RoutedEventHandler(btn_LostFocus);
            // Enter on the focused button restores the normal image and performs the same
            // navigation as a click.
            this.btnSiguiente.KeyDown += new KeyEventHandler((s, a) =>
            {
                if (a.Key == Key.Enter)
                {
                    cambiarFondo((Boton)s, 2);
                    SiguientePagina();
                }
            });

            this.btnAnterior.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) =>
            {
                if (this.btnAnterior.IsEnabled)
                {
                    a.Handled = true;
                    this.btnAnterior.Focus();
                }
            });
            this.btnAnterior.MouseLeftButtonUp += new MouseButtonEventHandler(btnAnterior_MouseLeftButtonUp);
            this.btnAnterior.GotFocus += new RoutedEventHandler(btn_GotFocus);
            this.btnAnterior.LostFocus += new RoutedEventHandler(btn_LostFocus);
            this.btnAnterior.KeyDown += new KeyEventHandler((s, a) =>
            {
                if (a.Key == Key.Enter)
                {
                    cambiarFondo((Boton)s, 2);
                    AnteriorPagina();
                }
            });

            this.btnPrimero.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) =>
            {
                if (this.btnPrimero.IsEnabled)
                {
                    a.Handled = true;
                    this.btnPrimero.Focus();
                }
            });
            this.btnPrimero.MouseLeftButtonUp += new MouseButtonEventHandler(btnPrimero_MouseLeftButtonUp);
            this.btnPrimero.GotFocus += new RoutedEventHandler(btn_GotFocus);
            this.btnPrimero.LostFocus += new RoutedEventHandler(btn_LostFocus);
            this.btnPrimero.KeyDown += new KeyEventHandler((s, a) =>
            {
                if (a.Key == Key.Enter)
                {
                    cambiarFondo((Boton)s, 2);
                    PrimerPagina();
                }
            });

            this.btnUltimo.MouseLeftButtonDown += new MouseButtonEventHandler((s, a) =>
            {
                if (this.btnUltimo.IsEnabled)
                {
                    a.Handled = true;
                    this.btnUltimo.Focus();
                }
            });
            this.btnUltimo.MouseLeftButtonUp += new MouseButtonEventHandler(btnUltimo_MouseLeftButtonUp);
            this.btnUltimo.GotFocus += new RoutedEventHandler(btn_GotFocus);
            this.btnUltimo.LostFocus += new RoutedEventHandler(btn_LostFocus);
            this.btnUltimo.KeyDown += new KeyEventHandler((s, a) =>
            {
                if (a.Key == Key.Enter)
                {
                    cambiarFondo((Boton)s, 2);
                    UltimaPagina();
                }
            });
        }

        #endregion

        #region eventos

        //Es llamado cuando se da clic en buscar
        public event EventHandler BusquedaClic;

        /// <summary>
        /// Restores the normal image first, then navigates only if the button is enabled.
        /// </summary>
        void btnPrimero_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            cambiarFondo(btnPrimero, 2);
            if (btnPrimero.IsEnabled)
            {
                PrimerPagina();
            }
        }
        void btnAnterior_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            cambiarFondo(btnAnterior, 2);
            if (btnAnterior.IsEnabled)
            {
                AnteriorPagina();
            }
        }
        void btnSiguiente_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            cambiarFondo(btnSiguiente, 2);
            if (btnSiguiente.IsEnabled)
            {
                SiguientePagina();
            }
        }
        void btnUltimo_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            cambiarFondo(btnUltimo, 2);
            if (btnUltimo.IsEnabled)
            {
                UltimaPagina();
            }
        }

        /// <summary>
        /// Expects sender to be an object array with the record list at index 0 and the boxed int
        /// total at index 1; any other shape makes these casts throw.
        /// </summary>
        private void Ap_ResultadoBusquedaGenerica(object sender, EventArgs e)
        {
            IList registros = (IList)((object[])sender)[0];
            int totalRegistros = (int)((object[])sender)[1];
            AsignarRegistros(registros, totalRegistros);
        }

        private void ctrlGridPaginador_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribes only if Ap is already assigned when the control loads; an Ap assigned
            // later is still used by ObtenerDatos, but its results reach AsignarRegistros only if
            // something else forwards them.
            if (this.Ap != null)
            {
                this.Ap.ResultadoBusquedaGenerica += new EventHandler(Ap_ResultadoBusquedaGenerica);
            }
            // Buttons stay disabled until the first result arrives; Limite takes the page size, so
            // a size set before loading defines the first window.
            DeshabilitarBotones();
            Limite = NumeroRegistrosPorPagina;
            AsignarToolTips();
        }
        void _ap_ResultadoBusquedaGenerica(object sender, EventArgs e)
        {
            GridDatos.FuenteDatos = (IList)((object[])sender)[0];
            TotalRegistros = (int)((object[])sender)[1];
        }
        #endregion

        #region funciones de botones
        private void PrimerPagina()
        {
            // Resets the window to the first page, e.g. 0..50 with the default size.
            Inicio = 0;
            Limite = NumeroRegistrosPorPagina;
            ObtenerDatos(_filtro, _fields, _busy, false, _ordenBusqueda, _filtroTipo, _idEmpresa, _idSucursal);
        }

        private void AnteriorPagina()
        {
            // The guard keeps Inicio from going negative; stepping back from 100..150 gives
            // 50..100.
            if (PaginaActual > 1)
            {
                Inicio -= NumeroRegistrosPorPagina;
                Limite -= NumeroRegistrosPorPagina;
                ObtenerDatos(_filtro, _fields, _busy, false, _ordenBusqueda, _filtroTipo, _idEmpresa, _idSucursal);
            }
        }

        private void SiguientePagina()
        {
            // Stops at the last computed page; the resulting window may end past TotalRegistros,
            // and AsignarRegistros clips that end in the label.
            if (PaginaActual < TotalPaginas)
            {
                Inicio += NumeroRegistrosPorPagina;
                Limite += NumeroRegistrosPorPagina;
                ObtenerDatos(_filtro, _fields, _busy, false, _ordenBusqueda, _filtroTipo, _idEmpresa, _idSucursal);
            }
        }

        private void UltimaPagina()
        {
            // With 120 records at 50 per page, TotalPaginas is 3, giving Inicio 100 and Limite
            // 150; the end past 120 is clipped when shown.
            Inicio = (int)((NumeroRegistrosPorPagina * TotalPaginas) - NumeroRegistrosPorPagina);
            Limite = (int)(NumeroRegistrosPorPagina * TotalPaginas);
            ObtenerDatos(_filtro, _fields, _busy, false, _ordenBusqueda, _filtroTipo, _idEmpresa, _idSucursal);
        }

        #endregion

        #region funciones generales

        /// <summary>
        /// Public entry point for results, reached from the Ap handler and callable by BusquedaClic
        /// subscribers that fetch the records themselves.
        /// </summary>
        public void AsignarRegistros(IList registros, int numeroRegistros)
        {
            GridDatos.FuenteDatos = registros;
            TotalRegistros = numeroRegistros;
            // The count is divided in decimal and converted to double through its string form; 120
            // / 50 gives 2.4, which Math.Ceiling turns into 3 pages.
            double total = double.Parse((decimal.Parse(TotalRegistros.ToString()) / NumeroRegistrosPorPagina).ToString());
            TotalPaginas = Math.Ceiling(total);
            // The current page comes from the window end: Limite 100 at 50 per page is page 2.
            // This is integer division, so it relies on Limite being a multiple of the page size,
            // as all navigation keeps it.
            int paginaActual = Limite / NumeroRegistrosPorPagina;
            PaginaActual = paginaActual;
            // With zero records the label shows page 0 of 0 rather than page 1.
            lblPaginas.Text = string.Format("Página {0} de {1}", TotalRegistros.Equals(0) ? 0 : paginaActual, TotalPaginas);

            if (TotalRegistros > 0)
            {
                int totalR = 0;
                // Clips the shown end to the real total, so window 100..150 of 120 reads
                // "Mostrando 101 - 120 de 120"; the "#,##" group format is only used here, where
                // the total is positive.
                if (Limite > TotalRegistros)
                {
                    totalR = TotalRegistros;
                }
                else { totalR = Limite; }
                lblTotalRegistros.Text = string.Format("Mostrando {0} - {1} de {2}", Inicio + 1, totalR, TotalRegistros.ToString("#,##"));
                VerificarPrimerUltimaPagina();
            }
            else
            {
                DeshabilitarBotones();
                lblTotalRegistros.Text = string.Format("No hay datos para mostrar");
            }

            // Ends the busy state started by ObtenerDatos, whichever path delivered the data.
            if (_busy != null)
            {
                _busy.IsBusy = false;
            }
            if (ControlFoco != null)
            {
                // Hands focus back to the configured CajaTexto through its Foco method after every
                // load.
                ControlFoco.Foco(300);
            }

        }

        private void DeshabilitarBotones()
        {
            HabilitarDeshabilitarBoton(btnPrimero, false);
            HabilitarDeshabilitarBoton(btnAnterior, false);
            HabilitarDeshabilitarBoton(btnSiguiente, false);
            HabilitarDeshabilitarBoton(btnUltimo, false);
        }

        /// <summary>
        /// Enables all four buttons, then disables the pair at each edge; with a single page,
        /// PaginaActual and TotalPaginas both equal 1, so all four end up disabled.
        /// </summary>
        private void VerificarPrimerUltimaPagina()
        {
            bool primeraPagina = false;
            bool ultimaPagina = false;
            HabilitarDeshabilitarBoton(btnPrimero, true);
            HabilitarDeshabilitarBoton(btnAnterior, true);
            HabilitarDeshabilitarBoton(btnSiguiente, true);
            HabilitarDeshabilitarBoton(btnUltimo, true);
            if (PaginaActual == 1)
            {
                primeraPagina = true;
            }
            if (PaginaActual == TotalPaginas)
            {
                ultimaPagina = true;
            }
            if (primeraPagina)
            {
                HabilitarDeshabilitarBoton(btnPrimero, false);
                HabilitarDeshabilitarBoton(btnAnterior, false);
            }
            if (ultimaPagina)
            {
                HabilitarDeshabilitarBoton(btnSiguiente, false);
                HabilitarDeshabilitarBoton(btnUltimo, false);
            }
        }

        /// <summary>
        /// Keeps IsEnabled, cursor and image in step: enabled gets the hand cursor and the normal
        /// image, disabled gets the arrow and the _Deshabilitado image.
        /// </summary>
        private void HabilitarDeshabilitarBoton(Boton btn, bool Habilitar)
        {
            btn.IsEnabled = Habilitar;
            btn.Cursor = Habilitar ? Cursors.Hand : Cursors.Arrow;
            cambiarFondo(btn, Habilitar ? 2 : 3);
        }

        private void AsignarToolTips()
        {
            // Runs only from Loaded, so tool-tip texts changed afterwards are not applied to the
            // buttons.
            System.Windows.Controls.ToolTipService.SetToolTip(btnPrimero, ToolTipPrimero);
            System.Windows.Controls.ToolTipService.SetToolTip(this.btnAnterior, _toolTipAnterior);
            System.Windows.Controls.ToolTipService.SetToolTip(this.btnSiguiente, ToolTipSiguiente);
            System.Windows.Controls.ToolTipService.SetToolTip(this.btnUltimo, ToolTipUltimo);
        }

        /// <summary>
        /// Función que realiza la llamada al servicio para la busqueda dinámica de registros
        /// </summary>
        /// <param name="filtro">cadena filtro</param>
        /// <param name="fields">Campos de busqueda</param>
        /// <param name="busy">Control busy para mostrar animación en lo que se realiza la consulta</param>
        public void ObtenerDatos(string filtro = "", string[] fields = null, BusyIndicator busy = null, bool reiniciar = true, string[] orden = null, string filtroTipo = "", int idEmpresa = 0, int idSucursal = 0)
        {
            // The busy control is replaced on every call; navigation passes the stored one back,
            // so the same indicator is reused across pages.
            _busy = busy;
            // Makes no request at all when the control is rendered in a designer.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (_busy != null)
                {
                    _busy.IsBusy = true;
                }
                // A new search (reiniciar true) returns to the first window and sets provisional
                // button states; AsignarRegistros recomputes them, with cursors and images, once
                // results arrive.
                if (reiniciar)
                {
                    btnPrimero.IsEnabled = false;
                    btnAnterior.IsEnabled = false;
                    btnSiguiente.IsEnabled = true;
                    btnUltimo.IsEnabled = true;
                    Inicio = 0;
                    Limite = NumeroRegistrosPorPagina;
                }
                _filtro = filtro;
                _fields = fields;
                _ordenBusqueda = orden;
                _filtroTipo = filtroTipo;
                _idEmpresa = idEmpresa;
                _idSucursal = idSucursal;

                if (Ap != null)
                {
                    // Its return value is not used; results are expected through the
                    // ResultadoBusquedaGenerica subscription made at Loaded.
                    Ap.ObtenerDatosBusqueda(filtro, fields, null, Inicio, Limite, orden, filtroTipo, idEmpresa, idSucursal);
                }
                else
                {
                    // Without Ap, retrieval is left to BusquedaClic subscribers, which can read
                    // Inicio and Limite for the window and pass the results to AsignarRegistros.
                    if (BusquedaClic != null)
                    {
                        BusquedaClic(this, new EventArgs());
                    }
                }
            }
        }

        private void btn_LostFocus(object sender, RoutedEventArgs e)
        {
            cambiarFondo((Boton)sender, 2);
        }

        /// <summary>
        /// Focus shows the _Over image; btn_LostFocus above restores the normal one.
        /// </summary>
        private void btn_GotFocus(object sender, RoutedEventArgs e)
        {
            cambiarFondo((Boton)sender, 1);
        }

        /// <summary>
        /// cambia la imagen del botón 
        /// </summary>
        /// <param name="btn">Tipo de botón</param>
        /// <param name="seleccionado">1 indica MouseOver - 2 Indica Normal - 3 Indica Deshabilitado</param>
        private void cambiarFondo(Boton btn, int seleccionado)
        {
            // Requires the button content to be a StackPanel whose first child is an Image, and
            // the Image Name selects the resource file (Name plus _Over.png, .png or
            // _Deshabilitado.png); values other than 1, 2 or 3 leave the image unchanged.
            StackPanel stackTemp = (StackPanel)btn.Content;
            Image imagen = (Image)stackTemp.Children[0];
            if (seleccionado == 1)//over
            {
                imagen.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/Paginador/" + imagen.Name + "_Over.png", UriKind.Relative));
            }
            else if (seleccionado == 2)//Normal
            {
                imagen.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/Paginador/" + imagen.Name + ".png", UriKind.Relative));
            }
            else if (seleccionado == 3)//Deshabilitado
            {
                imagen.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/Imagenes/Paginador/" + imagen.Name + "_Deshabilitado.png", UriKind.Relative));
            }
        }

        #endregion

        #region funciones públicas

        /// <summary>
        /// Resets the window to the first page without requesting data; a later ObtenerDatos call
        /// with reiniciar false starts from it.
        /// </summary>
        public void Reiniciar()
        {
            Inicio = 0;
            Limite = NumeroRegistrosPorPagina;
        }
        #endregion
    }
}
