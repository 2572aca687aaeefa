/*
 * Implements a Silverlight grid control whose rows, header borders and editors live inside grdBase
 * and are found by name. A row or header number is parsed from an element name as the text after
 * its first underscore, and the matching Border is then fetched as "renglon_{n}" or
 * "bdr_encabezado_{n}". The selected row is kept as a 1-based number in IndiceSeleccionado, where
 * -1 means no selection, and list positions are that number minus one. The grid is built by
 * IniciarGrid, called once from Loaded or on each FuenteDatos assignment. Mouse and keyboard
 * handlers do nothing while Habilitar is false, except right-click, and they forward selections,
 * links, row hovers and editor keys to subscribers.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlGrid : UserControl
    {
        #region Declaracion de variables
        Border _bdrMensaje = null;
        object _memoria;
        /// <summary>
        /// One-shot flag read by OnKeyUp: while it is true the next key-up is swallowed, the flag
        /// is cleared, and neither navigation nor base.OnKeyUp runs for that key.
        /// </summary>
        bool _noNavegarFoco = false;
        bool _cumpleCondicionCombinarCelda = false;
        /// <summary>
        /// True until the grid has first been built; ctrlGrid_Loaded builds the grid only while it
        /// is still true, and assigning FuenteDatos clears it, so a source set before loading stops
        /// a second build on Loaded.
        /// </summary>
        bool _cargar = true;
        string _campoOrdenado = string.Empty;
        ListSortDirection _direccionOrdenado = ListSortDirection.Ascending;
        ListSortDirection? _ultimoOrdenado = null;
        StackPanel _editor = null;
        bool _hayErrorCampoUnico = false;
        bool _existeMensajeCampoExistente = false;
        bool _validarLostFocusControlEditor = true;
        /// <summary>
        /// Starts white; the constructor copies it into grdBase, and the ColorFondo setter keeps
        /// the two in step afterwards.
        /// </summary>
        SolidColorBrush _colorFondo = new SolidColorBrush(Colors.White);
        bool _puedeEliminarRenglon = true;
        object _registroOriginal;
        /// <summary>
        /// Context menu; the Unloaded handler hides it when it is not null, so it is not left
        /// showing after the grid leaves the visual tree.
        /// </summary>
        MenuClickDerecho _menu = null;
        string _propiedadFiltroReporte = "";
        private int _numeroColumnasCombinar = 0;
        private int _indiceRenglonInsertado = -1;
        private bool _esRenglonInsertado = false;
        private int _indiceColumnaPrimerEditor = 0;
        private bool _proponerUltimoRenglon = true;
        private int _maximoRenglones = 0;
        private bool _grabarConfiguracion = false;
        private bool _aplicaNavegacionEnter = true;
        private bool _habilitar = true;
        private string _textoAyuda = "Ayuda.";
        private bool _esEdicion = false;
        private bool _ocultarEncabezados = false;
        private UIElement _controlSiguiente;
        private UIElement _controlAnterior;
        private bool _manejaContextMenu = false;
        private Type _tipoEntidadCaptura;
        private Type _tipoEntidadCapturaLista;
        private bool _cancelarEdicion;
        /// <summary>
        /// 1-based number of the selected row, or -1 when nothing is selected; FuenteDatos resets
        /// it to -1 on every assignment.
        /// </summary>
        private int _indiceSeleccionado = -1;
        private bool _esEditor = false;
        private TextAlignment _alineadoEncabezado = TextAlignment.Left;
        private double _altoEncabezado = 17;

        /// <summary>
        /// Changing the colour repaints grdBase at once, in addition to storing it.
        /// </summary>
        public SolidColorBrush ColorFondo
        {
            get
            {
                return _colorFondo;
            }
            set
            {
                _colorFondo = value;
                grdBase.Background = value;
            }
        }

        public bool PuedeEliminarRenglon
        {
            get { return _puedeEliminarRenglon; }
            set { _puedeEliminarRenglon = value; }
        }

        public Border ObtenerBorderMensaje
        {
            get
            {
                return _bdrMensaje;
            }
        }

        public StackPanel RenglonEditor
        {
            get { return _editor; }
        }

        public string PropiedadFiltroReporte
        {
            get
            {
                return _propiedadFiltroReporte;
            }
            set
            {
                _propiedadFiltroReporte = value;
            }
        }

        [Browsable(false)]
        public int NumeroColumnasCombinar
        {
            get { return _numeroColumnasCombinar; }
            set { _numeroColumnasCombinar = value; }
        }

        [Browsable(false)]
        public bool CumpleCondicionCombinarCelda
        {
            get { return _cumpleCondicionCombinarCelda; }
            set { _cumpleCondicionCombinarCelda = value; }
        }

        public int IndiceRenglonInsertado
        {
            get { return _indiceRenglonInsertado; }
            set { _indiceRenglonInsertado = value; }
        }

        public bool EsRenglonInsertado
        {
            get { return _esRenglonInsertado; }
            set { _esRenglonInsertado = value; }
        }

        public int IndiceColumnaPrimerEditor
        {
            get { return _indiceColumnaPrimerEditor; }
            set { _indiceColumnaPrimerEditor = value; }
        }

        public bool ProponerUltimoRenglon
        {
            get { return _proponerUltimoRenglon; }
            set { _proponerUltimoRenglon = value; }
        }

        public int MaximoRenglones
        {
            get { return _maximoRenglones; }
            set { _maximoRenglones = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool GrabarConfiguracion
        {
            get { return _grabarConfiguracion; }
            set { _grabarConfiguracion = value; }
        }

        public bool AplicaNavegacionEnter
        {
            get { return _aplicaNavegacionEnter; }
            set { _aplicaNavegacionEnter = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool Habilitar
        {
            get { return _habilitar; }
            // Besides storing the flag, the setter passes it to HabilitarControl; every mouse and
            // key handler below except right-click checks this flag first.
            set
            {
                _habilitar = value;
                HabilitarControl(value);
            }
        }

        /// <summary>
        /// Looked up again on every read through AdministradorPersistencia; nothing is cached.
        /// </summary>
        public Page Principal
        {
            get
            {
                return (Page)AdministradorPersistencia.ObtenerPaginaPrincipal(this);
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public string TextoAyuda
        {
            get { return _textoAyuda; }
            set { _textoAyuda = value; }
        }

        public bool EsEdicion
        {
            get { return _esEdicion; }
            set { _esEdicion = value; }
        }

        private bool _esPrimerControl = false;
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsPrimerControl
        {
            get { return _esPrimerControl; }
            set { _esPrimerControl = value; }
        }

        private bool _esUltimoControl = false;
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsUltimoControl
        {
            get { return _esUltimoControl; }
            set { _esUltimoControl = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool OcultarEncabezados
        {
            get { return _ocultarEncabezados; }
            set { _ocultarEncabezados = value; }
        }

        /// <summary>
        /// Builds a new vertical brush on each read: StartPoint (0,1) is the bottom and offset 0
        /// sits there, so #EBF0F4 is at the bottom and #D1DBE7 at the top. bdr_EncabezadoMouseEnter
        /// swaps these two colours for hover, and MouseLeave restores this brush.
        /// </summary>
        private Brush ColorEncabezado
        {
            get
            {
                GradientStop degradado1 = new GradientStop();
                GradientStop degradado2 = new GradientStop();
                LinearGradientBrush degradado = new LinearGradientBrush();
                degradado1.Color = Tools.ObtenerColorPorHexa("#D1DBE7");
                degradado1.Offset = 1.0;
                degradado2.Color = Tools.ObtenerColorPorHexa("#EBF0F4");
                degradado2.Offset = 0.0;
                degradado.StartPoint = new Point(0, 1);
                degradado.EndPoint = new Point(0, 0);
                degradado.GradientStops = new GradientStopCollection();
                degradado.GradientStops.Add(degradado1);
                degradado.GradientStops.Add(degradado2);
                return degradado;
            }
        }

        public UIElement ControlSiguiente
        {
            get { return _controlSiguiente; }
            set { _controlSiguiente = value; }
        }

        public UIElement ControlAnterior
        {
            get { return _controlAnterior; }
            set { _controlAnterior = value; }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool ManejaContextMenu
        {
            get { return _manejaContextMenu; }
            set { _manejaContextMenu = value; }
        }

        /// <summary>
        /// Obtiene o establece el tipo de dato que se desea capturar(cuando se le da en modo edicion)
        /// </summary>
        [Browsable(false)]
        public Type TipoEntidadCaptura
        {
            get { return _tipoEntidadCaptura; }
            set { _tipoEntidadCaptura = value; }
        }

        /// <summary>
        /// Obtiene o establece el tipo de dato que se desea capturar(cuando es un grid)
        /// </summary>
        [Browsable(false)]
        public Type TipoEntidadCapturaLista
        {
            get { return _tipoEntidadCapturaLista; }
            set { _tipoEntidadCapturaLista = value; }
        }

        [Browsable(false)]
        public PaginaBase Paginabase
        {
            get
            {
                return (PaginaBase)AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), this, "");
            }
        }
        #endregion

        #region Propiedades Adicionadas
        [Browsable(false)]
        public bool CancelarEdicion
        {
            get { return _cancelarEdicion; }
            set { _cancelarEdicion = value; }
        }
        [Browsable(false)]
        public Object ItemSeleccionado
        {
            get
            {
                // The row number is 1-based, so the item comes from position IndiceSeleccionado -
                // 1 of the source, enumerated into a new list on each check.
                if (IndiceSeleccionado>=0)
                {
                    // A number past the end returns null instead of throwing: with 5 items, row 6
                    // gives 5 > 4 and returns null, while row 3 gives 2 > 4, which is false, so
                    // item 2 is returned.
                    if (IndiceSeleccionado - 1 > FuenteDatos.Cast<Object>().ToList().Count-1)
                    {
                        return null;
                    }
                    return FuenteDatos.Cast<Object>().ToList()[IndiceSeleccionado-1];
                }
                else
                {
                    return null;
                }
            }
            set 
            {
                // Writes back only when a row is selected (number above 0) and the source is an
                // IList; in any other case the assigned value is dropped without error.
                IList lista = FuenteDatos as IList;
                if (IndiceSeleccionado > 0 && lista != null)
                {
                    lista[IndiceSeleccionado-1] = value;
                }
                
            }
        }
        [Browsable(false)]
        public int IndiceSeleccionado
        {
            get { return _indiceSeleccionado; }
            set
            {
                _indiceSeleccionado = value;
            }
        }
        /// <summary>
        /// Permite capturar datos a traves de un Ecogrid
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsEditor
        {
            get { return _esEditor; }
            set { _esEditor = value; }
        }

        /// <summary>
        /// Propiedad que permite establecer el alineado que tendra el encabezado de todas las columnas
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public TextAlignment AlineadoEncabezado
        {
            get { return _alineadoEncabezado; }
            set { _alineadoEncabezado = value; }
        }

        /// <summary>
        /// Obtiene o establece un valor que indica el alto de los encabezados de columna
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public double AltoEncabezado
        {
            get { return _altoEncabezado; }
            set { _altoEncabezado = value; }
        }

        private ListaColumnaGrid _columnas;
        /// <summary>
        /// Obtiene o establece la clase ListaColumnaGrid de las columnas que tendra el Ecogrid
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public ListaColumnaGrid Columnas
        {
            get { return _columnas; }
            set { _columnas = value; }
        }
        private IEnumerable _fuenteDatosOrdenado;
        [Browsable(false)]
        public IEnumerable FuenteDatosOrdenado
        {
            get { return _fuenteDatosOrdenado; }
            set { _fuenteDatosOrdenado = value; }
        }

        [Browsable(false)]
        public IEnumerable FuenteDatos
        {
            // Backed by the dependency property _fuenteDatos; a value that arrives through data
            // binding is stored by SetValue directly and does not run the setter logic below.
            get { return (IEnumerable)GetValue(_fuenteDatos); }
            set
            {
                SetValue(_fuenteDatos, value);
                // Clearing the flag here means the Loaded handler will not build the grid again
                // once a source has been assigned.
                if (_cargar)
                {
                    _cargar = false;
                }
                // Any previous selection is dropped before the rows are rebuilt, so
                // ItemSeleccionado returns null until a row is chosen again.
                IndiceSeleccionado = -1;
                // The grid is rebuilt on every assignment, and the automatic capture row follows
                // AgregaRenglonAutomatico, unlike the first build from Loaded, which always passes
                // true.
                IniciarGrid(AgregaRenglonAutomatico);
            }
        }

        private static void FuenteDatos_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        private bool _agregaRenglonAutomatico = true;
        /// <summary>
        /// Obtiene o establece un valor que determina si le ecogrid agregara un renglon automatico para capturar informacion
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool AgregaRenglonAutomatico
        {
            get { return _agregaRenglonAutomatico; }
            set { _agregaRenglonAutomatico = value; }
        }

        /// <summary>
        /// Obtiene el primer color que tendran los renglones del ecogrid
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public Color Color1
        {
            // Used for odd row numbers by row_MouseLeave, so those rows show the grid background
            // through.
            get { return Colors.Transparent; }
        }
        /// <summary>
        /// Obtiene el segundo color que tendran los renglones del ecogrid
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public Color Color2
        {
            // Used for even row numbers, giving alternating row shading; for example, row 4 gets
            // this colour and row 3 stays transparent.
            get { return Tools.ObtenerColorPorHexa("#F8FBFD"); }
        }

        #endregion

        #region Eventos Adicionados
        public event EventHandler ElementoSeleccionado;
        #endregion

        #region Inicio de metodos
        public ctrlGrid()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ctrlGrid_Loaded);
            // ColorFondo still holds its white default here, so the grid starts with a white
            // background.
            grdBase.Background = ColorFondo;
            // LostFocus is a routed event, so it also reaches here when a child element inside
            // grdBase loses focus, and each time the current row is deselected.
            grdBase.LostFocus += new RoutedEventHandler(grdBase_LostFocus);
            scroll.LayoutUpdated += new EventHandler(scroll_LayoutUpdated);
            // Hides the context menu when the control is unloaded, if one was created.
            this.Unloaded += (s, a) => {
                if (_menu != null)
                {
                    _menu.Mostrar(false);
                }
            };
        }

        private void cbo_ElementoSeleccionado(object sender, EventArgs e)
        {
            // Forwards the original sender and arguments unchanged to ElementoSeleccionado
            // subscribers.
            if (ElementoSeleccionado != null)
                ElementoSeleccionado(sender, e);
        }

        /// <summary>
        /// Evento que se ejecuta cuando se le suelta click izquierdo al separador de columna
        /// </summary>
        /// <param name="sender">Objeto que manda llamar el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void splitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The splitter that was released is passed on so the matching column width can be
            // recalculated.
            ActualizarAnchoColumnaSplitter(sender);
        }

        private void scroll_LayoutUpdated(object sender, EventArgs e)
        {

            // Skipped in the designer, where Application.Current.RootVisual reports design mode.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                // When the body is scrolled fully right it is pulled back 15 pixels, and in that
                // pass the header is not moved; for example, with ScrollableWidth 300 and offset
                // 300 the body goes to 285. Otherwise the header scroller is set to the body's
                // offset so the column titles stay aligned with the cells.
                if (scroll.HorizontalOffset == scroll.ScrollableWidth)
                {
                    scroll.ScrollToHorizontalOffset(scroll.ScrollableWidth - 15);
                }
                else
                {
                    scrollEncabezado.ScrollToHorizontalOffset(scroll.HorizontalOffset);
                }
            }
        }

        private void imagenOrden_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void imagenOrden_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Evento que se ejecuta cuando el puntero del mouse sale de los encabezados de columna
        /// </summary>
        /// <param name="sender">Objeto que manda llamar el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void bdr_EncabezadoMouseLeave(object sender, MouseEventArgs e)
        {
            if (Habilitar)
            {
                // The header number is the second underscore-separated part of the sender's Name;
                // for example, a name "tb_2" gives 2, which is used to find "bdr_encabezado_2".
                int i = int.Parse(Tools.ObtenerValorPropiedad("Name", sender, false).ToString().Split('_')[1]);
                Border bdr = (Border)grdBase.FindName(string.Format("bdr_encabezado_{0}", i));
                if (bdr != null)
                {
                    // Restores the normal header gradient, built fresh by ColorEncabezado.
                    bdr.Background = ColorEncabezado;
                }
            }
        }

        private void bdr_EncabezadoMouseEnter(object sender, MouseEventArgs e)
        {
            if (Habilitar)
            {
                // Same name parsing as MouseLeave, so both handlers act on the same header border.
                int i = int.Parse(Tools.ObtenerValorPropiedad("Name", sender, false).ToString().Split('_')[1]);
                Border bdr = (Border)grdBase.FindName(string.Format("bdr_encabezado_{0}", i));
                if (bdr != null)
                {
                    // Hover brush: the same two colours as ColorEncabezado at swapped offsets, so
                    // the header appears to invert while the pointer is over it.
                    GradientStop degradado1 = new GradientStop();
                    GradientStop degradado2 = new GradientStop();
                    LinearGradientBrush degradado = new LinearGradientBrush();
                    degradado1.Color = Tools.ObtenerColorPorHexa("#EBF0F4");
                    degradado1.Offset = 1.0;
                    degradado2.Color = Tools.ObtenerColorPorHexa("#D1DBE7");
                    degradado2.Offset = 0.0;
                    degradado.StartPoint = new Point(0, 1);
                    degradado.EndPoint = new Point(0, 0);
                    degradado.GradientStops = new GradientStopCollection();
                    degradado.GradientStops.Add(degradado1);
                    degradado.GradientStops.Add(degradado2);
                    bdr.Background = degradado;
                }
            }
        }

        void grdBase_LostFocus(object sender, RoutedEventArgs e)
        {
            // Passes the current 1-based row number, which may be -1 when nothing is selected.
            DeSeleccionarRenglon(IndiceSeleccionado);
        }

        /// <summary>
        /// Evento que se ejecuta cuando se le suelta la tecla presionada
        /// </summary>
        /// <param name="e">llave de la tecla que fue presionada</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Consumes the one-shot suppression flag and skips every navigation step and the base
            // handler for this key.
            if (_noNavegarFoco)
            {
                _noNavegarFoco = false;
                return;
            }

            // While disabled, neither navigation nor base.OnKeyUp runs, so keys are not passed on
            // to the base control either.
            if (Habilitar)
            {
                //Validamos tecla de comandos
                if (!EsEdicion)
                {
                    // Navigation keys work only outside edit mode; any exception from selection,
                    // edit, delete or insert is caught below and shown as an alert.
                    try
                    {
                        // Home selects row 1 and End selects the row whose number equals
                        // ObtenerTotalRegistros(); both need a data source.
                        if (e.Key.Equals(Key.Home))
                        {
                            if (FuenteDatos != null)
                            {
                                e.Handled = true;
                                SeleccionarRenglon(1);
                            }
                        }
                        else if (e.Key.Equals(Key.End))
                        {
                            if (FuenteDatos != null)
                            {
                                e.Handled = true;
                                SeleccionarRenglon(ObtenerTotalRegistros());
                            }
                        }
                        if (FuenteDatos != null)
                        {
                            if (e.Key.Equals(Key.PageUp))
                            {
                                e.Handled = true;
                                // PageUp moves ten rows up but never below row 1; for example, row
                                // 14 goes to 4 and row 7 goes to 1. Nothing happens when the total
                                // is zero.
                                if (ObtenerTotalRegistros() > 0)
                                {
                                    if (IndiceSeleccionado > 10)
                                    {
                                        SeleccionarRenglon(IndiceSeleccionado - 10);
                                    }
                                    else
                                    {
                                        SeleccionarRenglon(1);
                                    }
                                }
                            }
                            else if (e.Key.Equals(Key.PageDown))
                            {
                                e.Handled = true;
                                // PageDown moves ten rows down, capped at the total; for example,
                                // with 25 records, row 12 goes to 22 and row 20 goes to 25,
                                // because 30 is not below 25.
                                if (IndiceSeleccionado + 10 < ObtenerTotalRegistros())
                                {
                                    SeleccionarRenglon(IndiceSeleccionado + 10);
                                }
                                else
                                {
                                    SeleccionarRenglon(ObtenerTotalRegistros());
                                }
                            }
                        }
                        // Up and Escape both select the previous row, and Down and Tab the next;
                        // these checks are separate from the Home/End/Page checks and adjust the
                        // current number by one without a bounds check here.
                        if (e.Key.Equals(Key.Up) || e.Key.Equals(Key.Escape))
                        {
                            e.Handled = true;
                            SeleccionarRenglon(IndiceSeleccionado - 1);
                        }
                        else if (e.Key.Equals(Key.Down) || e.Key.Equals(Key.Tab))
                        {
                            e.Handled = true;
                            SeleccionarRenglon(IndiceSeleccionado + 1);
                        }

                        // Enter opens editing on the currently selected row number.
                        if (e.Key.Equals(Key.Enter))
                        {
                            IniciarEdicion(IndiceSeleccionado);
                        }
                        if (e.Key.Equals(Key.Delete))
                        {
                            // In editor mode the row whose number equals the record total cannot
                            // be deleted with the Delete key; every other row, and all rows
                            // outside editor mode, are removed at zero-based position
                            // IndiceSeleccionado - 1.
                            if (EsEditor)
                            {
                                if (!IndiceSeleccionado.Equals(ObtenerTotalRegistros()))
                                {
                                    EliminarRenglon(IndiceSeleccionado - 1, true, true, true);
                                }
                            }
                            else
                            {
                                EliminarRenglon(IndiceSeleccionado - 1, true, true, true);
                            }
                        }
                        if (e.Key.Equals(Key.Insert))
                        {
                            // Insert only works in editor mode and inserts at the zero-based
                            // position of the selected row, with null as the third argument.
                            if (EsEditor)
                            {
                                InsertarRegistro(IndiceSeleccionado - 1, true, null);
                            }
                        }
                    }
                    catch
                    {
                        // Every failure in the key handling above ends here with a warning box
                        // offering only an accept button.
                        CajaAlerta.Mostrar("No se pudo seleccionar el registro.", enumTipoAlerta.warning,
                                    enumTipoSecuenciaBotones.Aceptar, null, "", "_Aceptar", "_Si", "_No", "_Cancelar", 270, null);
                    }
                }
                // Reached in edit mode as well, so the base control still sees every key while the
                // grid is enabled.
                base.OnKeyUp(e);
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Habilitar)
            {
                // GridKeydown is raised before base handling and only while enabled.
                // Subscribers receive the Key itself as the sender.
                if (_gridKeydown != null)
                {
                    _gridKeydown(e.Key, new EventArgs());
                }
                // Like OnKeyUp, the base handler is not called while the grid is disabled.
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Evento que se ejecuta cuando el control Ecogrid carga
        /// </summary>
        /// <param name="sender">Objeto que manda llamar el evento</param>
        /// <param name="e">Argumentos del evento</param>
        void ctrlGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds the grid on first load only if no FuenteDatos assignment has already done so,
            // and always with the automatic capture row.
            if (_cargar)
            {
                IniciarGrid(true);
                _cargar = false;
            }
        }

        #region Metodos Ordenamiento
        /// <summary>
        /// Evento que se ejecuta cuando se le suelta el click izquierdo a un encabezado de la tabla
        /// </summary>
        /// <param name="sender">Objeto que manda llamar el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void tbencabezado_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Habilitar)
            {
                // The clicked header element is passed on so the sort column can be worked out
                // from it.
                OrdenarPorColumna(sender);
            }
        }
        #endregion
        private void ctrlGrid_Hipervinculo_onClick(object sender, EventArgs e)
        {
            if (Habilitar)
            {
                // The link's index is taken from the Etiqueta name after '_' and passed as the
                // sender of HipervinculoColumnaClic.
                int i = int.Parse(((Etiqueta)sender).Name.Split('_')[1]);
                if (_hipervinculoColumnaClic != null)
                    _hipervinculoColumnaClic(i, new EventArgs());
            }
        }

        void tbCelda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Left-click selection is ignored while the grid is disabled.
            if (Habilitar)
                ClicRenglonGrid(sender, e);
        }

        private void tbCelda_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-click is not gated by Habilitar, so the right-click handling runs even when
            // the grid is disabled.
            ClicDerechoRenglonGrid(sender, e);
        }

        private void row_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Habilitar)
            {
                // The row number is parsed from the TextBlock name after its first underscore and
                // is compared with the 1-based selected row.
                int i = int.Parse(((TextBlock)sender).Name.Split('_')[1]);
                if (i != IndiceSeleccionado)
                {
                    // A row that is not selected goes back to its alternating colour: even numbers
                    // take Color2 and odd numbers take Color1. The selected row keeps its own
                    // background.
                    if (i % 2 == 0)
                    {
                        ((Border)grdBase.FindName(string.Format("renglon_{0}", i))).Background = new SolidColorBrush(Color2);
                    }
                    else
                    {
                        ((Border)grdBase.FindName(string.Format("renglon_{0}", i))).Background = new SolidColorBrush(Color1);
                    }
                }

                // MouseLeaveRow is raised for every row left, selected or not, with a null
                // sender.
                if (_mouseLeaveRow != null)
                {
                    _mouseLeaveRow(null, new EventArgs());
                }
            }
        }

        private void row_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Habilitar)
            {
                // The hover highlight and MouseOverRow apply only to rows other than the selected
                // one, so the selection colour is never overwritten by hovering.
                int i = int.Parse(((TextBlock)sender).Name.Split('_')[1]);
                if (i != IndiceSeleccionado)
                {
                    // Vertical gradient from bottom (#F8FDFF at offset 1 is at the top end) to
                    // top, built fresh for each hover.
                    GradientStop degradado1 = new GradientStop();
                    GradientStop degradado2 = new GradientStop();
                    LinearGradientBrush degradado = new LinearGradientBrush();
                    degradado1.Color = Tools.ObtenerColorPorHexa("#F8FDFF");
                    degradado1.Offset = 1.0;
                    degradado2.Color = Tools.ObtenerColorPorHexa("#D9E8FB");
                    degradado2.Offset = 0.0;
                    degradado.StartPoint = new Point(0, 1);
                    degradado.EndPoint = new Point(0, 0);
                    degradado.GradientStops = new GradientStopCollection();
                    degradado.GradientStops.Add(degradado1);
                    degradado.GradientStops.Add(degradado2);
                    ((Border)grdBase.FindName(string.Format("renglon_{0}", i))).Background = degradado;

                    if (_mouseOverRow != null)
                    {
                        // Only rows below the record count are reported to MouseOverRow, so the
                        // row whose number equals the count never raises it. Any error while
                        // reading the record is ignored, so hovering never interrupts the user.
                        if (i < ObtenerTotalRegistros())
                        {
                            try
                            {
                                // The 1-based row number is turned into a list position by
                                // subtracting one; the record is taken from ObtenerListaDatos, not
                                // FuenteDatos directly.
                                var registro = ((IList)ObtenerListaDatos())[ i - 1];
                                _mouseOverRow(registro, new EventArgs());
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region Metodos de Editores
        private void EditoresKeyDown(object sender, KeyEventArgs e)
        {
            // Starts from whichever element currently has keyboard focus, which may be an inner
            // part of an editor rather than the editor itself.
            UIElement objeto1 = (UIElement)FocusManager.GetFocusedElement();
            UIElement objeto2 = null;
            // Tries the editor types in a fixed order, CajaTexto, then ComboText, ctrlFecha and
            // CajaCheck, and keeps the first one ObtenerPadre finds; if none matches, null is
            // passed on to ObtenerNumeroColumna.
            objeto2 = (UIElement)AdministradorPersistencia.ObtenerPadre(typeof(CajaTexto), objeto1, "");
            if (objeto2 == null)
            {
                objeto2 = (UIElement)AdministradorPersistencia.ObtenerPadre(typeof(ComboText), objeto1, "");
            }
            if (objeto2 == null)
            {
                objeto2 = (UIElement)AdministradorPersistencia.ObtenerPadre(typeof(ctrlFecha), objeto1, "");
            }
            if (objeto2 == null)
            {
                objeto2 = (UIElement)AdministradorPersistencia.ObtenerPadre(typeof(CajaCheck), objeto1, "");
            }

            // Subscribers get the column number as the sender and the original key arguments, so
            // they can read the key or mark it handled.
            if (_editorKeyDown != null)
            {
                _editorKeyDown(ObtenerNumeroColumna(objeto2), e);
            }
        }

        #endregion
    }
}
