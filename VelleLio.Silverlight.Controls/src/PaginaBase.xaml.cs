/*
 * Base page hosted in a TabItem of a TabControl, giving derived screens a title, a record count,
 * print and help buttons and a shared exit flow. Print clicks are deferred and re-raised as
 * btnImprimir_onClick. F1 and the help button open a popup for AyudaPagina. Leaving removes the
 * owning tab, in some paths only after the button bar's confirmation callbacks.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VelleLio.Silverlight.Base;


namespace VelleLio.Silverlight.Controls
{
    public partial class PaginaBase : Page
    {
        private bool _esNuevoRegistro;
        private bool _mostrarRegistros;
        private bool _mostrarBotonImprimir;
        private string _guiaPantalla;
        private string _ayudaPagina;
        private bool _ayudaAbierta;

        /// <summary>
        /// Passed to Servicios.Navegacion.AsignarNavegacion on the first load outside design mode.
        /// </summary>
        public VelleLio.Silverlight.Base.RequestManager RequestManager = new VelleLio.Silverlight.Base.RequestManager();
        /// <summary>
        /// Guards that navigation setup so that a later Loaded event does not run it again.
        /// </summary>
        private bool cargar = true;
        private bool _mantenimiento = true;
        private bool _esCatalogo = true;
        private string _titulo = "Altas, Bajas, Cambios, Consulta y/o Impresión";


        public PaginaBase()
        {
            InitializeComponent();
            _mostrarRegistros = true;
            _mostrarBotonImprimir = true;
            Loaded += PaginaBase_Loaded;
            KeyUp += PaginaBase_KeyUp;
            KeyDown += PaginaBase_KeyDown;
            btnSalirPantalla.MouseLeftButtonUp += btnSalirPantalla_MouseLeftButtonUp;
            scrollViewer.SizeChanged += scrollViewer_SizeChanged;
            btn_Imprimir.MouseLeftButtonUp += btn_Imprimir_MouseLeftButtonUp;
            btnAyuda.MouseLeftButtonUp += btnAyuda_MouseLeftButtonUp;
            // Marks the guide button's press as handled, so ordinary handlers on parent elements
            // do not receive it.
            btnGuia.MouseLeftButtonDown += (s, a) => { a.Handled = true; };
            btnGuia.MouseLeftButtonUp += btnGuia_MouseLeftButtonUp;
        }


        #region "Propiedades"
        public bool Mantenimiento
        {
            get { return _mantenimiento; }
            set { _mantenimiento = value; }
        }


        public bool EsNuevoRegistro
        {
            get { return _esNuevoRegistro; }
            set { _esNuevoRegistro = value; }
        }


        public TextBlock CajaTotalRegistros
        {
            get { return txtRegistros; }
        }


        public bool EsCatalogo
        {
            get { return _esCatalogo; }
            set
            {
                _esCatalogo = value;
                // Setting false collapses the button bar and the record count, but setting true
                // again does not make them visible.
                if (!value)
                {
                    barraBotones1.Visibility = Visibility.Collapsed;
                    txtRegistros.Visibility = Visibility.Collapsed;
                }
            }
        }


        public string Titulo
        {
            get { return _titulo; }
            set
            {
                _titulo = value;
                txtTitulo.Text = value;
            }
        }


        public bool MostrarRegistros
        {
            get { return _mostrarRegistros; }
            set
            {
                _mostrarRegistros = value;
                // Unlike EsCatalogo, this setter both shows and hides txtRegistros.
                txtRegistros.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        public bool MostrarBotonImprimir
        {
            get { return _mostrarBotonImprimir; }
            set
            {
                _mostrarBotonImprimir = value;
                btn_Imprimir.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        public string GuiaPantalla
        {
            get { return _guiaPantalla; }
            set { _guiaPantalla = value; }
        }


        public string AyudaPagina
        {
            get { return _ayudaPagina; }
            set { _ayudaPagina = value; }
        }


        public bool AyudaAbierta
        {
            get { return _ayudaAbierta; }
            set { _ayudaAbierta = value; }
        }


        /// <summary>
        /// Null is possible here, and PaginaBase_KeyDown checks for it.
        /// </summary>
        private PaginaBase BasePage
        {
            get { return (PaginaBase)AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), this, ""); }
        }
        #endregion

        #region "Eventos"
        public event EventHandler btnImprimir_onClick;

        public event EventHandler<KeyEventArgs> Tecla_Rapida;
        #endregion

        #region "Métodos"
        public void OcultarImprimir()
        {
            btn_Imprimir.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Lets callers raise Tecla_Rapida from outside, since neither key handler here raises it.
        /// </summary>
        public void EjecutarTeclaRapida(KeyEventArgs e)
        {
            EventHandler<KeyEventArgs> handler = Tecla_Rapida;
            if (handler != null)
                handler(this, e);
        }


        private void btn_Imprimir_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            barraBotones1.Focus();
            // Focus moves to the button bar first, and then printing is scheduled through
            // Tools.TimerUnaSolaVez with 150 instead of being raised directly.
            Tools.TimerUnaSolaVez(150, (s, a) => Imprimir(sender, new EventArgs()));
        }


        public void Imprimir(object sender, EventArgs e)
        {
            btnImprimir_Click(sender, new EventArgs());
        }


        /// <summary>
        /// Always raises btnImprimir_onClick with this page as the sender, whatever sender reached
        /// Imprimir.
        /// </summary>
        private void btnImprimir_Click(object sender, EventArgs args)
        {
            EventHandler handler = btnImprimir_onClick;
            if (handler != null)
                handler(this, new EventArgs());
        }


        private void scrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each scrollbar is shown only when there is content to scroll in its direction. For
            // example, a ScrollableHeight of 0 hides the vertical bar.
            if (scrollViewer.ScrollableHeight.Equals(0d))
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            else
                scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;

            if (scrollViewer.ScrollableWidth.Equals(0d))
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            else
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
        }


        private void PaginaBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (cargar)
                {
                    Servicios.Navegacion.AsignarNavegacion(Content, RequestManager);
                    cargar = false;
                }
            }
        }


        public void NavegarTabAnterior()
        {
            // Assumes the page is the content of a TabItem inside a TabControl, and the casts
            // throw otherwise. Example: index 2 selects tab 1, index 0 closes this page, and -1
            // does nothing.
            TabControl tabControl = (TabControl)((TabItem)Parent).Parent;
            if (tabControl.SelectedIndex > 0)
                tabControl.SelectedIndex = tabControl.SelectedIndex - 1;
            else if (tabControl.SelectedIndex == 0)
                Salir();
        }


        /// <summary>
        /// Removing the TabItem from its TabControl's Items closes the page, and GC.Collect then
        /// forces a collection.
        /// </summary>
        public void Salir()
        {
            TabItem tabItem = (TabItem)Parent;
            ((TabControl)tabItem.Parent).Items.Remove(tabItem);
            GC.Collect();
        }


        public void SalirPreguntando(EventHandler cb = null)
        {
            barraBotones1.ValidarSalir((s, a) =>
                barraBotones1.ValidarBotonGrabarActivo((ss, aa) =>
                {
                    // The callback's sender carries the alert button that was chosen. Any choice
                    // other than Cancelar closes the tab and then calls cb with a null sender.
                    if ((enumTipoBotonAlerta)ss != enumTipoBotonAlerta.Cancelar)
                    {
                        Salir();
                        if (cb != null)
                            cb(null, new EventArgs());
                    }
                }, null));
        }


        private void btnSalirPantalla_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SalirPreguntando(null);
        }


        public BarraBotones ObtenerBarraBotones()
        {
            return barraBotones1;
        }


        private void PaginaBase_KeyUp(object sender, KeyEventArgs e)
        {
        }


        private void PaginaBase_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 asks the PaginaBase returned by AdministradorPersistencia.ObtenerPadre to show
            // its help. The key is marked handled even when no such page is found.
            if (e.Key == Key.F1)
            {
                if (BasePage != null)
                    BasePage.MostrarAyuda();
                e.Handled = true;
            }
        }


        private void btnGuia_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }


        private void btnAyuda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MostrarAyuda();
        }


        private void MostrarAyuda()
        {
            // Opens at most one popup at a time: AyudaPagina must be set and AyudaAbierta must be
            // false. Example: an AyudaPagina of "clientes.htm" gives Tools.ServerUri() followed by
            // Ayuda/clientes.htm.
            if (AyudaPagina != null && !AyudaAbierta)
            {
                string direccion = Tools.ServerUri() + "Ayuda/" + AyudaPagina;
                ctrlPopupAyuda.Mostrar(direccion, (s, a) =>
                {
                    // The close callback clears the flag so help can be opened again, and it
                    // returns focus to the page.
                    AyudaAbierta = false;
                    Focus();
                }, this, false, null, null, "", true, null);
                AyudaAbierta = true;
            }
        }
        #endregion
    }
}
