/*
 * Provides a text box paired with a popup list for picking one item from a list that is loaded by
 * entity name through AdministradorPersistencia.LlenarControlLista. Typing filters the popup by
 * the CampoMostrarLista property. Enter, Tab or Down commits a choice through VerificarBaja,
 * AplicarSeleccion and ItemSeleccionado, which write the CampoMostrarPropiedad value into the text
 * box, raise ElementoSeleccionado and move focus on. SelectedId is a dependency property bound
 * two-way to the data context's PropiedadMapeo, and its change callback writes the chosen Id back
 * into that entity by reflection. The _textChange flag keeps writes made from code from re-running
 * the TextChanged filtering. EsClave turns the control into a record-key field that looks up or
 * starts records, and EsDisponible loads and saves the label text through Ajax requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class ComboText : ControlBase
    {
        #region Variables

        /// <summary>
        /// Registered as "SelectedItem" with a plain new object() as default rather than null;
        /// ItemSeleccionado ignores values whose type is exactly object, so the default shows no
        /// text.
        /// </summary>
        public static readonly DependencyProperty _selectedItem =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ComboText),
                                      new PropertyMetadata(new object(), SelectedItem_PropertyChangedCallback));
        /// <summary>
        /// Zero means "nothing selected" throughout the control; changes run
        /// SelectedId_PropertyChangedCallback, which pushes the value into the bound entity.
        /// </summary>
        public static readonly DependencyProperty _selectedId =
            DependencyProperty.Register("SelectedId", typeof(int), typeof(ComboText),
                                      new PropertyMetadata(0, SelectedId_PropertyChangedCallback));
	    /// <summary>
	    /// Variable boleana a true si se cargo el control.
	    /// </summary>
	private bool _cargado;
        /// <summary>
        /// Variable booleana que indica si se ha seleccionado un elemento de la lista.
        /// </summary>
        private bool _seleccionado;
        /// <summary>
        /// Varaible de tipo Text_Insert, indica si el control de texto tiene habilitado el boton Insert del teclado.
        /// </summary>
	    private VelleLio.Silverlight.Controls.Servicios.Textbox_Insert _servicioInsert;

        /// <summary>
        /// With the popup open, the first End press selects the last list row and sets this flag; a
        /// second End press moves the caret to the end of the text and clears it.
        /// </summary>
        private bool _esTeclaFin;
        /// <summary>
        /// Same two-step toggle as _esTeclaFin for Home: the first press selects the first list
        /// row, the second puts the caret at the start of the text.
        /// </summary>
        private bool _esTeclaInicio;
        private bool _esRojo;
        /// <summary>
        /// Set on mouse down inside the list or popup so the text box LostFocus that the click
        /// causes does not hide the list or validate; StackPanel_MouseLeftButtonUp clears it after
        /// committing the row.
        /// </summary>
        private bool _mouseClickLista;
        /// <summary>
        /// ActualizarAltoLista skips the full-height MaxHeight reset on its first run and clears
        /// this afterwards.
        /// </summary>
        private bool _esPrimerFoco = true;
        /// <summary>
        /// Time of the last list selection change; lstItems_SelectionChanged uses it to raise
        /// CambioSelccion at most once per second.
        /// </summary>
        private DateTime? _ultimoCambioSeleccion = null;
        /// <summary>
        /// True while keys are being typed; filtradoTexto only opens the popup when it is set, and
        /// lost focus and AplicarSeleccion clear it.
        /// </summary>
        private bool _estaEscribiendo = false;
        #region Variable EditorDisponuible
        /// <summary>
        /// Evento que se dispara cuando el editor de disponibles pierde el foco.
        /// </summary>
        public event EventHandler EditorDisponibleLostFocus;
        #endregion Variable EditorDisponuible

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Field defaults are assigned directly, bypassing property setters, so for example the
        /// separator ":" is stored without rewriting the label text.
        /// </summary>
        public ComboText()
        {
            // Must run first: txtValor, lstItems, imgTrigger and the other named parts used below
            // are created by it.
            InitializeComponent();
            _longitud = 100;
            _modoEscritura = false;
            _widthLista = 100;
            _separador = ":";
            _incluyeBaja = false;
            _filtroHQL = "";
            _numeroDigitoClave = 0;
            _esHipervinculo = false;
            _seleccionado = false;
            _campoMostrarLista = "EtiquetaCombo";
            _autoCargar = true;
            _campoMostrarPropiedad = "Clave";
            this.IsTabStop = true;
            this.lstItems.IsTabStop = false;
            _desplegarLista = true;
            _AutoGrabarDisponible = true;
            _tipoDato = enumTipoDato.Alfanumerico;
            _toUpper = false;
            _mensajeFoco = "";
            this.txtValor.KeyUp += new KeyEventHandler(txtValor_KeyUp);
            // KeyDown logic hangs off the text control's own ctrlTexto_OnKeydown event rather than
            // the standard KeyDown.
            this.txtValor.ctrlTexto_OnKeydown += new KeyEventHandler(txtValor_KeyDown);
            this.txtValor.TextChanged += new TextChangedEventHandler(txtValor_TextChanged);
            this.txtValor.GotFocus += new RoutedEventHandler(txtValor_GotFocus);
            this.txtValor.LostFocus += new RoutedEventHandler(txtValor_LostFocus);
            this.txtValor.SizeChanged += new SizeChangedEventHandler(txtValor_SizeChanged);
            this.lstItems.SelectionChanged += new SelectionChangedEventHandler(lstItems_SelectionChanged);
            // Marks right-button presses on the list as handled so they do not bubble to
            // containers.
            this.lstItems.MouseRightButtonDown += (s, a) => { a.Handled = true; };
            this.imgTrigger.MouseLeftButtonUp += new MouseButtonEventHandler(imgTrigger_MouseLeftButtonUp);
            // Left-button down on the trigger is marked handled so it does not bubble; the
            // open/close toggle itself runs on button up.
            this.imgTrigger.MouseLeftButtonDown += (s, a) => { a.Handled = true; };
            this.txtEditorDisponible.LostFocus += new RoutedEventHandler(txtEditorDisponible_LostFocus);
            this.txtEditorDisponible.KeyUp += new KeyEventHandler(txtEditorDisponible_KeyUp);
            this.txtEditorDisponible.ControlAnterior = this.txtValor;
            this.Loaded += new RoutedEventHandler(ComboText_Loaded);
            // Has to come after InitializeComponent because it wraps the already-created txtValor.
            _servicioInsert = new VelleLio.Silverlight.Controls.Servicios.Textbox_Insert(this.txtValor);
        }

        public void ComboText_Loaded(object sender, RoutedEventArgs e)
        {
            Funcion_Loaded();
        }

        /// <summary>
        /// Public so a host can force initialization. It runs its body once: outside the designer
        /// it loads the list when AutoCargar is set, finds the ancestor Grid named
        /// "LayoutRoot_Fuente" whose DataContext is the edited entity, and requests the Disponible
        /// label. _cargado is set even in design mode.
        /// </summary>
        public void Funcion_Loaded()
        {
            if (!_cargado)
            {
                if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    if (_autoCargar)
                    {
                        // Passes no callback or busy indicator and uses PropiedadesExtras as the
                        // extra query argument.
                        Recargar(_filtroHQL, null, null, PropiedadesExtras);
                    }
                    // Stores the Grid itself, not its DataContext; later code reads the entity
                    // through reflection on its "DataContext" property.
                    LayoutRootDataContext = (Grid)AdministradorPersistencia.ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");
                    ObtenerEtiquetaDisponible();
                }
            }
            _cargado = true;
        }

        #endregion Constructor

        #region Propiedades

        #region Propiedades Contenedor

        /// <summary>
        /// Number of the block.
        /// </summary>
        private int _numeroNivel;
        /// <summary>
        /// Int value that indicates the nivel of block.
        /// </summary>
        public int NumeroNivel
        {
            get { return _numeroNivel; }
            set { _numeroNivel = value; }
        }
        #endregion Propiedades Contenedor

        #region Propiedades VELLELIO

        private bool _navegaAutomatico = true;
        /// <summary>
        /// When true, Recargar auto-selects the only item of a required list once it has loaded and
        /// the text box has focus.
        /// </summary>
        public bool NavegaAutomatico
        {
            get { return _navegaAutomatico; }
            set { _navegaAutomatico = value; }
        }

        private bool _ocultarTrigger = false;
        /// <summary>
        /// Hiding collapses grid columns 4 to 7 (trigger image and right-hand label) to zero;
        /// showing restores fixed widths of 17, 5, 70 and 5, which overwrites any earlier
        /// WidthEtiquetaDerecha. The text box margin leaves 16 pixels for the trigger only when it
        /// is shown.
        /// </summary>
        public bool OcultarTrigger
        {
            get { return _ocultarTrigger; }
            set
            {
                _ocultarTrigger = value;
                this.LayoutRoot.ColumnDefinitions[4].Width = _ocultarTrigger ? new GridLength(0) : new GridLength(17);
                this.LayoutRoot.ColumnDefinitions[5].Width = _ocultarTrigger ? new GridLength(0) : new GridLength(5);
                this.LayoutRoot.ColumnDefinitions[6].Width = _ocultarTrigger ? new GridLength(0) : new GridLength(70);
                this.LayoutRoot.ColumnDefinitions[7].Width = _ocultarTrigger ? new GridLength(0) : new GridLength(5);
                if (_ocultarTrigger)
                {
                    this.txtValor.BorderThickness = new Thickness(0, 1, 0, 1);
                    this.txtValor.Margin = new Thickness(0);
                }
                else
                {
                    this.txtValor.BorderThickness = new Thickness(1, 1, 0, 1);
                    this.txtValor.Margin = new Thickness(0, 0, 16, 0);
                }
                // Forces the grid to remeasure at once so the new column widths apply before the
                // next layout pass.
                this.LayoutRoot.UpdateLayout();
            }
        }

        private bool _buscarEntidadFoco = true;
        /// <summary>
        /// ValidarClaveCapturada only looks up or creates records while this is true; when false it
        /// skips one validation and sets it back to true. OnGotFocus clears it when the save prompt
        /// is cancelled.
        /// </summary>
        public bool BuscarEntidadFoco
        {
            get { return _buscarEntidadFoco; }
            set { _buscarEntidadFoco = value; }
        }

        private bool _lanzarCallBack = true;
        [Browsable(false)]
        public bool LanzarCallBack
        {
            get { return _lanzarCallBack; }
            set { _lanzarCallBack = value; }
        }

        private string _propiedadesExtras = "0";
        /// <summary>
        /// Passed as the "extra" argument of the automatic Recargar on load; defaults to "0".
        /// </summary>
        public string PropiedadesExtras
        {
            get { return _propiedadesExtras; }
            set { _propiedadesExtras = value; }
        }

        private bool _autoCargar;
        [Category("Propiedades VELLELIO")]
        public bool AutoCargar
        {
            get { return _autoCargar; }
            set { _autoCargar = value; }
        }

        [Browsable(false)]
        [Category("Propiedades VELLELIO")]
        private Page Page
        {
            get
            {
                object padre = AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), this);
                if (padre != null)
                {
                    PaginaBase p = (PaginaBase)padre;
                    Page Pagina = (Page)p.contenido.Children[0];
                    return Pagina;
                }
                else
                    return null;
            }
        }
        [Category("Propiedades VELLELIO")]
        private AdministradorPersistencia PManager
        {
            get
            {
                if (Page != null)
                {
                    List<AdministradorPersistencia> listAdmin = new List<AdministradorPersistencia>();
                    listAdmin = Tools.ObtenerHijos((DependencyObject)this.Page.Content).OfType<AdministradorPersistencia>().Cast<AdministradorPersistencia>().ToList<AdministradorPersistencia>();

                    AdministradorPersistencia personaControl = listAdmin.FirstOrDefault();

                    return personaControl;
                }
                else if (PopupBase != null )
                {
                    List<Object> controles = Servicios.Navegacion.BuscarHijos(this.PopupBase.Content, new List<Object>());
                    AdministradorPersistencia permanager = null;
                    foreach (Object control in controles)
                    {
                        // Exact type comparison, so a subclass of AdministradorPersistencia is not
                        // found in the popup branch, whereas OfType in the page branch would
                        // accept one.
                        if (control.GetType().Equals(typeof(AdministradorPersistencia)))
                        {
                            permanager = (AdministradorPersistencia)control;
                            break;
                        }
                    }
                    return permanager;

                }
                return null;
            }
        }

        private RequestManager _requestManager;

        [Browsable(false)]
        [Category("Propiedades VELLELIO")]
        public RequestManager RequestManager
        {
            get { return _requestManager; }
            set { _requestManager = value; }
        }

        private string _campoMostrarLista;
        [Category("Propiedades VELLELIO")]
        public string CampoMostrarLista
        {
            get { return _campoMostrarLista; }
            set { _campoMostrarLista = value; }
        }

        private bool _esHipervinculo;
        [Category("Propiedades VELLELIO")]
        public bool EsHipervinculo
        {
            get { return this.txtEtiqueta.EsHipervinculo; }
            set { this.txtEtiqueta.EsHipervinculo = value; }
        }

        private string _etiquetaDerechaPropiedad;
        [Category("Propiedades VELLELIO")]
        public string EtiquetaDerechaPropiedad
        {
            get { return _etiquetaDerechaPropiedad; }
            set { _etiquetaDerechaPropiedad = value; }
        }

        private string _campoMostrarPropiedad;
        [Category("Propiedades VELLELIO")]
        public string CampoMostrarPropiedad
        {
            get { return _campoMostrarPropiedad; }
            set { _campoMostrarPropiedad = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string Etiqueta
        {
            get
            {
                string etiqueta = this.txtEtiqueta.Text;
                // Skipped for an empty separator because String.Replace throws ArgumentException
                // when the text to replace is empty.
                if (_separador != "")
                {
                    etiqueta = etiqueta.Replace(_separador, "");
                }
                return etiqueta;
            }
            set { this.txtEtiqueta.Text = value + _separador; }
        }

        [Category("Propiedades VELLELIO")]
        public double WidthEtiqueta
        {
            get
            {
                double value = LayoutRoot.ColumnDefinitions[1].Width.Value;
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                return value;
            }
            set
            {
                this.LayoutRoot.ColumnDefinitions[1].Width = new GridLength(value);
            }
        }

        [Category("Propiedades VELLELIO")]
        public double HeightEtiqueta
        {
            get
            {
                double value = this.txtEtiqueta.Height;
                if (double.IsNaN(value))
                {
                    value = 0;
                }
                return value;
            }
            set
            {
                this.txtEtiqueta.Height = value;
            }
        }

        private string _separador;
        [Category("Propiedades VELLELIO")]
        public string Separador
        {
            get { return _separador; }
            set
            {
                string etiqueta = this.txtEtiqueta.Text;
                if (_separador != "")
                {
                    etiqueta = etiqueta.Replace(_separador, "");
                }
                _separador = value;
                this.Etiqueta = etiqueta;
            }
        }

        [Category("Propiedades VELLELIO")]
        public string EtiquetaDerecha
        {
            get { return this.txtEtiquetaDerecha.Text; }
            set { this.txtEtiquetaDerecha.Text = value; }
        }

        [Category("Propiedades VELLELIO")]
        public double WidthEtiquetaDerecha
        {
            get { return this.LayoutRoot.ColumnDefinitions[6].Width.Value; }
            set
            {
                this.LayoutRoot.ColumnDefinitions[6].Width = new GridLength(value);
            }
        }

        private int _longitud;
        [Category("Propiedades VELLELIO")]
        public int Longitud
        {
            get { return _longitud; }
            set { _longitud = value; }
        }

        private string _filtradoLista;
        public string FiltradoLista
        {
            get { return _filtradoLista; }
            set { _filtradoLista = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string Text
        {
            get { return this.txtValor.Text; }
            set { _textChange = false; this.txtValor.Text = value; }
        }

        [Browsable(false)]
        [Category("Propiedades VELLELIO")]
        private IEnumerable _itemsSource;
        /// <summary>
        /// Setting a source also pushes it into the list, re-creates the SelectedId binding and
        /// raises DespuesDeRecargar. Setting null additionally empties the text and right-hand
        /// label without triggering filtering.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return this._itemsSource; }
            set
            {
                this._itemsSource = value;
                this.lstItems.ItemsSource = _itemsSource;
                if (value == null)
                {
                    _textChange = false;
                    txtValor.Text = "";
                    this.txtEtiquetaDerecha.Text = "";
                }
                // Re-created after the list changes so the bound SelectedId value is read again
                // with the new items in place.
                ComboTextBinding();
                if (DespuesDeRecargar != null)
                {
                    DespuesDeRecargar(this, new System.EventArgs());
                }
            }
        }

        private bool _modoEscritura;
        [Category("Propiedades VELLELIO")]
        public bool ModoEscritura
        {
            get { return this._modoEscritura; }
            set { _modoEscritura = value; }
        }

        [Category("Propiedades VELLELIO")]
        [Browsable(false)]
        public object SelectedItem
        {
            get { return GetValue(_selectedItem); }
            set { SetValue(_selectedItem, value); }
        }

        private static void SelectedItem_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        [Category("Propiedades VELLELIO")]
        [Browsable(false)]
        public int SelectedId
        {
            get
            {
                int val = 0;
                object item = this.SelectedItem;
                if (item != null)
                {
                    if (item.GetType().GetProperty("Id") != null)
                    {
                        // The unboxing cast requires the Id property to be an int.
                        val = (int)item.GetType().GetProperty("Id").GetValue(item, null);
                    }
                    else
                    {
                        val = 0;
                    }
                }
                else
                {
                    val = 0;
                }
                this.SetValue(_selectedId, val);
                return (int)this.GetValue(_selectedId);
            }
            // Any value other than "0 in a key field" selects the item with that Id, restores the
            // full list after 200 ms and rewrites the text through ItemSeleccionado. Zero in a key
            // field clears the list selection and, outside write mode, shows the current entity's
            // Clave instead.
            set
            {
                _textChange = false;
                this.SetValue(_selectedId, value);
                if (value == 0 && EsClave)
                {
                    this.lstItems.SelectedItem = null;
                    // Reads the edited entity through the stored context element, so
                    // LayoutRootDataContext has to be set before a key field receives 0.
                    object clase = LayoutRootDataContext.GetType().GetProperty("DataContext").GetValue(LayoutRootDataContext, null);
                    if (EsClave)
                    {
                        if (!ModoEscritura)
                        {
                            try
                            {
                                // The entity's Clave has to be an int here; any failure is
                                // swallowed and the text stays as it was.
                                txtValor.Text = ((int)clase.GetType().GetProperty("Clave").GetValue(clase, null)).ToString();
                            }
                            catch
                            { }
                        }
                    }
                    else
                    {
                        txtValor.Text = "";
                    }
                    this.txtEtiquetaDerecha.Text = "";
                }
                else
                {
                    // For 0 on a non-key field the lookup normally finds nothing, SelectedItem
                    // becomes null and ItemSeleccionado empties the text or marks a required field
                    // red.
                    BuscarXId(value);
                    restablecerLista();
                    ItemSeleccionado();
                }
            }
        }

        public int NumeroRegistros
        {
            get {
                // Casts the source to ListaConsultaGenerica, so it requires that list type; Count
                // below accepts other sources.
                if (this.ItemsSource != null)
                {
                    return ((ListaConsultaGenerica)this.ItemsSource).Count;
                }
                else
                    return 0;
            }
        }

        bool aplicarPermisos = true;
        public bool AplicarPermisos
        {
            get { return aplicarPermisos; }
            set { aplicarPermisos = value; }
        }

        /// <summary>
        /// Runs only while LanzarCallBack is true and PropiedadMapeo is set. On a normal form it
        /// writes the Id into the entity when the context's DataContext type equals
        /// PManager.TipoEntidad, for non-key, non-write fields; inside a DataGridCell it uses the
        /// cell as the context. It then re-enters the SelectedId setter with LanzarCallBack off so
        /// the text and selection follow without a second write-back.
        /// </summary>
        private static void SelectedId_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboText combo = (ComboText)d;
            if (combo.LanzarCallBack)
            {
                if (e.NewValue != e.OldValue && e.NewValue != null && combo.PropiedadMapeo != "")
                {
                    if (combo.LayoutRootDataContext != null && combo.PManager != null && !combo.EsClave && !combo.ModoEscritura)
                    {
                        if (combo.LayoutRootDataContext.GetType().GetProperty("DataContext").GetValue(combo.LayoutRootDataContext, null).GetType().Equals(combo.PManager.TipoEntidad))
                        {
                            e = combo.AsignarSelectedId(e, combo);
                        }
                    }
                    else if (combo.Parent != null )
                    {
                        if (combo.Parent.GetType() == typeof(DataGridCell))
                        {
                            // A grid cell has no "LayoutRoot_Fuente" ancestor, so the cell itself
                            // becomes the context whose DataContext is read by reflection.
                            combo.LayoutRootDataContext = combo.Parent;
                            e = combo.AsignarSelectedId(e, combo);
                        }
                    }

                    if (e.NewValue != null)
                    {
                        // Trace: the binding pushes 5, the entity receives 5, the flag turns off,
                        // SelectedId = 5 selects the item with Id 5 and writes its text, and the
                        // final line turns the flag back on.
                        combo.LanzarCallBack = false;
                        combo.SelectedId = Convert.ToInt32(e.NewValue);
                    }
                    else
                    {
                        combo.SelectedId = 0;
                    }
                }
            }
            // Reset after every pass, whether or not it ran, so the suppression lasts exactly one
            // callback.
            combo.LanzarCallBack = true;            
        }

        /// <summary>
        /// Asigna el identificador seleccionado a la propiedad mapeada de la entidad del contexto.
        /// </summary>
        private DependencyPropertyChangedEventArgs AsignarSelectedId(DependencyPropertyChangedEventArgs e, ComboText cbo)
        {
            object clase = Tools.Clonar<object>(cbo.LayoutRootDataContext.GetType().GetProperty("DataContext").GetValue(cbo.LayoutRootDataContext, null));
            object fuente = clase;
            string[] propiedades = cbo.PropiedadMapeo.Split('.');
            if (Convert.ToInt32(e.NewValue) == 0)
            {
                if (!cbo.EsObligatorio)
                {
                    fuente.GetType().GetProperty(propiedades[0]).SetValue(fuente, null, null);
                }
                else
                {
                    cbo.SeleccionarPrimerItem();
                }
            }
            else
            {
                // Trace for "Cliente.Id" with 12: i = 0 moves fuente to Cliente (created when
                // null); i = 1 sets Cliente.Id to 12, then obtenerPropiedad just reads the now
                // non-null value.
                for (int i = 0; i < propiedades.Length; i++)
                {
                    if (i == propiedades.Length - 1)
                    {
                        fuente.GetType().GetProperty(propiedades[i]).SetValue(fuente, e.NewValue, null);
                    }
                    fuente = cbo.obtenerPropiedad(propiedades[i], fuente);
                }
            }
            object contexto = cbo.LayoutRootDataContext.GetType().GetProperty("DataContext").GetValue(cbo.LayoutRootDataContext, null);
            // An entity that offers a public SetearLista method receives the current item list
            // before the property is assigned.
            if (contexto.GetType().GetMethod("SetearLista") != null)
            {
                contexto.GetType().GetMethod("SetearLista").Invoke(contexto, new object[] { cbo.ItemsSource });
            }
            // The live entity gets its top-level property through its own setter, e.g. the whole
            // Cliente object rather than only Cliente.Id.
            contexto.GetType().GetProperty(propiedades[0]).SetValue(contexto, clase.GetType().GetProperty(propiedades[0]).GetValue(clase, null), null);
            return e;
        }

        [Browsable(false)]
        [Category("Propiedades VELLELIO")]
        public int SelectedIndex
        {
            get
            {
                int _selectedIndex = 0;
                return _selectedIndex;
            }
            set
            { 
            }
        }

        private double _widthLista;
        [Category("Propiedades VELLELIO")]
        public double WidthLista
        {
            get { return this._widthLista; }
            set { _widthLista = value; }
        }

        private int _numeroDigitoClave;
        [Category("Propiedades VELLELIO")]
        public int NumeroDigitoClave
        {
            get { return _numeroDigitoClave; }
            set { _numeroDigitoClave = value; }
        }

        private string _filtroHQL;
        [Category("Propiedades VELLELIO")]
        public string FiltroHQL
        {
            get { return _filtroHQL; }
            set { _filtroHQL = value; }
        }

        private bool _incluyeBaja;
        [Category("Propiedades VELLELIO")]
        public bool IncluyeBaja
        {
            get { return this._incluyeBaja; }
            set { _incluyeBaja = value; }
        }

        private bool _esObligatorio;
        [Category("Propiedades VELLELIO")]
        public bool EsObligatorio
        {
            get { return this._esObligatorio; }
            set { _esObligatorio = value; }
        }

        private bool _esSubClave;
        [Category("Propiedades VELLELIO")]
        public bool EsSubClave
        {
            get { return _esSubClave; }
            set
            {
                _esSubClave = value;
                if (_esSubClave)
                {
                    ModificaRegistro = false;
                }
            }
        }

        private bool _esClave;
        [Category("Propiedades VELLELIO")]
        public bool EsClave
        {
            get { return this._esClave; }
            set
            {
                _esClave = value;
                if (_esClave)
                {
                    ModificaRegistro = false;
                }
            }
        }

        /// <summary>
        /// Enables or disables only the text box and keeps the label enabled; MostrarLista and the
        /// trigger require both this and IsEnabled to be true.
        /// </summary>
        public bool Habilitar
        { 
            get { return this.txtValor.IsEnabled; }
            set { 
                this.txtValor.IsEnabled = value;
                if (this.txtValor.IsEnabled)
                {
                    this.txtValor.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    // Greys the text box by building the background from a hex colour string
                    // through Tools.ObtenerColorPorHexa.
                    Color color = Tools.ObtenerColorPorHexa("#D4CFCF");
                    this.txtValor.Background = new SolidColorBrush(color);
                    this.txtEtiqueta.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Hides the base property with new, so code that sets IsEnabled through a base-class
        /// reference skips the text box and colour updates below.
        /// </summary>
        public new bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            set
            {
                base.IsEnabled = value;
                this.txtValor.IsEnabled = value;
                if (value)
                {
                    this.txtValor.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    Color color = Tools.ObtenerColorPorHexa("#D4CFCF");
                    this.txtValor.Background = new SolidColorBrush(color);
                }
            }
        }

        private string _nombreEntidad;
        [Category("Propiedades VELLELIO")]
        public string NombreEntidad
        {
            get { return _nombreEntidad; }
            set { _nombreEntidad = value; }
        }

        /// <summary>
        /// Casts every item to ConsultaGenerica and selects the first whose Id matches, or null
        /// when none does. A null ItemsSource leaves SelectedItem unchanged, unlike BuscarXClave.
        /// </summary>
        public void BuscarXId(int id)
        {
            if (ItemsSource != null)
            {
                IEnumerable<ConsultaGenerica> ListaCData = ItemsSource.Cast<ConsultaGenerica>();
                if (ListaCData.Where((ConsultaGenerica cg) => cg.Id == id).ToList().Count > 0)
                {
                    SelectedItem = ListaCData.Where((ConsultaGenerica cg) => cg.Id == id).ToList()[0] as ConsultaGenerica;
                }
                else
                {
                    SelectedItem = null;
                }
            }
        }

        private object _layoutRootDataContext;
        /// <summary>
        /// Element whose "DataContext" holds the edited entity: the "LayoutRoot_Fuente" grid found
        /// on load, or the DataGridCell parent set by the SelectedId callback.
        /// </summary>
        public object LayoutRootDataContext
        {
            get { return _layoutRootDataContext; }
            set { _layoutRootDataContext = value; }
        }

        #endregion Propiedades VELLELIO

        #region Propiedades nuevas

        #region Editor de Disponibles
        private bool _desplegarLista;
        /// <summary>
        /// When true, OnGotFocus opens the list every time the control gets focus outside the
        /// key-save prompt.
        /// </summary>
        public bool DesplegarLista
        {
            get { return _desplegarLista; }
            set { _desplegarLista = value; }
        }

        private bool _AutoGrabarDisponible;
        [Category("Propiedades VELLELIO")]
        public bool AutoGrabarDisponible
        {
            get { return _AutoGrabarDisponible; }
            set { _AutoGrabarDisponible = value; }
        }

        private bool _esDisponible;
        [Category("Propiedades VELLELIO")]
        public bool EsDisponible
        {
            get { return this._esDisponible; }
            set {
                this._esDisponible = value;
                ActivarModoDisponible();
            }
        }

        private enumTipoDato _tipoDato;

        [Category("Propiedades VELLELIO")]
        public enumTipoDato TipoDato
        {
            get { return this._tipoDato; }
            set
            {
                _tipoDato = value;
                if (_tipoDato == enumTipoDato.AlfanumericoRFC)
                {
                    _longitud = 14;
                }
            }
        }

        private bool _toUpper;
        public bool ToUpper
        {
            get { return _toUpper; }
            set { _toUpper = value; }
        }

        bool _filtrar = true;
        /// <summary>
        /// One-shot switch: when false, the next text change filters by a single space, opens the
        /// list and sets this back to true.
        /// </summary>
        public bool Filtrar
        {
            get { return _filtrar; }
            set { _filtrar = value; }
        }

        private string _mensajeFoco;
        [Category("Propiedades VELLELIO")]
        public string MensajeFoco
        {
            get { return this._mensajeFoco; }
            set { _mensajeFoco = value; }
        }

        ctrlMensajeFoco _controlMensajeFoco;
        /// <summary>
        /// Last message popup shown, either the focus message or a hover message about a retired
        /// item; closed on lost focus and when hovering another row.
        /// </summary>
        public ctrlMensajeFoco ControlMensajeFoco
        {
            get { return this._controlMensajeFoco; }
            set { _controlMensajeFoco = value; }
        }

        public int Count
        {
            // Any failure, including a null source or one that cannot be viewed as
            // IEnumerable<object>, is swallowed and reported as 0.
            get {
                int nume = 0;
                try
                {
                    IEnumerable<object> origenDatos = (IEnumerable<object>)ItemsSource;
                    nume = origenDatos.Count();
                }
                catch { }
                return nume; 
            }
        }
        #endregion Editor de Disponibles
        #endregion Propiedades nuevas

        #endregion Propiedades

        #region Eventos

        #region Eventos Hipervinculo
        /// <summary>
        /// Raised by the label click only while EsHipervinculo is true; Disponible mode attaches
        /// the catalogue opener to it.
        /// </summary>
        public event EventHandler Hipervinculo_onClick;

        /// <summary>
        /// Opens a generic catalogue for maintaining Disponible entries under the same filter. The
        /// tipo comes from the first condition of FiltroHQL, and only tipo 1 gets a report title.
        /// Titles are built from the label text without colons, and the single editable column
        /// "Nombre" is unique, required and limited to 30 characters.
        /// </summary>
        private void ComboText_Disponible_Hipervinculo_onClick(object sender, EventArgs e)
        {
            string filtro = FiltroHQL.Replace(" and ", ",");
            string tituloReporte = string.Empty;
            // Trace: "Tipo=1 and Orden=4" becomes "Tipo=1,Orden=4", then "Tipo=1", then "1", so
            // tipoDisponible is 1; a filter without "=" in its first condition makes this line
            // throw.
            int tipoDisponible = int.Parse(filtro.Split(',')[0].Split('=')[1]);

            switch (tipoDisponible)
            {
                case 1:
                    tituloReporte = "Menú Configuración - Usuarios";
                    break;
            }

            ctrlCatalogoGenerico catalogo = new ctrlCatalogoGenerico(this)
            {
                Icono = new Image() { Source = new BitmapImage(new Uri(@"../Content/imagenes/totales_reportes.png", UriKind.RelativeOrAbsolute)) },
                Titulo = string.Format("{0} (Altas, Bajas, Cambios, Consulta y/o Impresión)", this.txtEtiqueta.Text).Replace(":", ""),
                CampoOrdenar = "Nombre",
                OrdenarPorClave = false,
                EtiquetaClave = string.Format("Lista del dato: {0}", this.txtEtiqueta.Text.Replace(":", "")),
                EtiquetaTotales = string.Format("Lista del dato: {0}", this.txtEtiqueta.Text.Replace(":", "")),
                Filtro = FiltroHQL,
                Width = 574,
                ColocarOrdenadoNumerico = false,
                TituloReporte = tituloReporte,
                TipoEntidad = typeof(VelleLio.Silverlight.Controls.Core.Disponible),
                TipoEntidadLista = typeof(VelleLio.Silverlight.Controls.Core.ListaDisponible),
            };
            VelleLio.Silverlight.Controls.Core.ListaColumnaGrid listaColumna = new VelleLio.Silverlight.Controls.Core.ListaColumnaGrid();

            listaColumna.Add(new VelleLio.Silverlight.Controls.Core.ColumnaGrid
            {
                Unico = true,
                TextoAyuda = " Descripción del renglón (30 caracteres)",
                Encabezado = "Nombre",
                Width = 520,
                TipoEditor = VelleLio.Silverlight.Controls.Core.enumTipoEditor.Texto,
                EsObligatorio = true,
                Longitud = 30,
                TipoDato = VelleLio.Silverlight.Controls.enumTipoDato.Caracteres,
                PropiedadMapeo = "Nombre"
            });
            catalogo.Columnas = listaColumna;

            catalogo.Show();
        }

        /// <summary>
        /// A double click on the label opens the inline label editor, which only appears in
        /// Disponible mode.
        /// </summary>
        private void txtEtiqueta_Hipervinculo_onDblClick(object sender, EventArgs e)
        {
            MostrarEditorDisponible();
        }
        #endregion Eventos Hipervinculo

        #region Evento ComboText

        /// <summary>
        /// Raised by AplicarSeleccion after the text is updated, unless the item is retired on a
        /// non-key field.
        /// </summary>
        public event EventHandler ElementoSeleccionado;

        /// <summary>
        /// Raised from the list's SelectionChanged, throttled to once per second.
        /// </summary>
        public event SelectionChangedEventHandler CambioSelccion;

        public event EventHandler<KeyEventArgs> ComboText_KeyUp;

        public event EventHandler<KeyEventArgs> ComboText_KeyDown;

        /// <summary>
        /// Raised with txtValor, not the control, as sender.
        /// </summary>
        public event EventHandler ComboText_TextChanged;

        /// <summary>
        /// Raised every time ItemsSource is assigned, including null.
        /// </summary>
        public event EventHandler DespuesDeRecargar;
        #endregion Evento ComboText
        #endregion Eventos

        #region Métodos
        #region Selección de Texto
        /// <summary>
        /// Metodo para seleccionar el texto del campo de texto.
        /// </summary>
        public void SeleccionarTexto()
        {
            this.txtValor.SelectionStart = 0;
            this.txtValor.SelectionLength = this.txtValor.Text.Length;
        }

        public void SeleccionarTexto(int inicio, int numeroCaracteres)
        {
            // Values go straight to the TextBox selection with no range check.
            this.txtValor.SelectionStart = inicio;
            this.txtValor.SelectionLength = numeroCaracteres;
        }

        /// <summary>
        /// Focus is deferred through a one-shot timer, with 0 meaning a 100 ms delay. OnGotFocus
        /// calls a public method named "Foco" with one int by reflection on other controls, so the
        /// name and signature matter.
        /// </summary>
        public void Foco(int milisegundos = 0)
        {
            Tools.TimerUnaSolaVez(milisegundos.Equals(0) ? 100 : milisegundos, (s, a) =>
            {
                this.txtValor.Focus();
            });
        }
        #endregion Selección de Texto
        #region Clave
        /// <summary>
        /// Runs only when the text differs from ValorAnterior. An exact Clave match in the list
        /// (null keys count as "") loads that record by Id and clears the modified state of the
        /// toolbar; no match starts a new record with the typed key. While BuscarEntidadFoco is
        /// false it only skips once and resets the flag.
        /// </summary>
        private void ValidarClaveCapturada()
        {
            if (!ValorAnterior.Equals(Text))
            {
                if (BuscarEntidadFoco)
                {
                    ConsultaGenerica persona = new ConsultaGenerica();
                    string clave = this.Text;
                    bool existe = false;
                        // Requires the source to be a ListaConsultaGenerica.
                        ListaConsultaGenerica listaOrientador = (ListaConsultaGenerica)ItemsSource;
                        foreach (ConsultaGenerica personaData in listaOrientador)
                        {
                            string claveAux = string.IsNullOrEmpty(personaData.Clave) ? "" : personaData.Clave;
                            if (claveAux == clave)
                            {
                                persona = personaData;
                                existe = true;
                                break;
                            }
                        }
                    if (!existe)
                    {
                        {
                            LanzarNuevoRegistro(false, clave);                        
                        }
                    }
                    else
                    {
                        if (PManager != null && SelectedItem != null)
                        {
                            if (persona.Id > 0)
                            {
                                PManager.BuscarEntidadPorId(persona.Id, true,
                                    (ss, aa) =>
                                    {
                                        if (PaginaBase != null)
                                        {
                                            BarraBotones barra = PaginaBase.ObtenerBarraBotones();
                                            if (barra != null)
                                            {
                                                barra.ModificarBarra(false);
                                            }
                                        }
                                    }
                                );
                            }
                        }
                    }
                }
                else
                {
                    BuscarEntidadFoco = true;
                }
            }
        }

        /// <summary>
        /// Starts a new record through PManager, passing whether the page or popup is not already
        /// in new-record mode. The two serie-folio entities ask for the next key, and others map
        /// the typed key into the entity and show it again. It always returns false, so callers
        /// that assign the result stop forward navigation.
        /// </summary>
        private bool LanzarNuevoRegistro(bool AplicaNavegacion, string clave = "")
        {
            bool esNuevoRegistro = false;
            if (this.PaginaBase != null)
            {
                esNuevoRegistro = this.PaginaBase.EsNuevoRegistro;
            }
            else if (PopupBase != null)
            {
                esNuevoRegistro = PopupBase.EsNuevoRegistro;
            }
            AplicaNavegacion = false;
            PManager.NuevoRegistro(!esNuevoRegistro, (s, a) =>
            {
                if (NombreEntidad == "SerieFolioDocumento" || NombreEntidad == "SerieFolioDocumentoCompra")
                {
                    PManager.BuscarSiguienteClave(true, true, null);
                }
                else
                {
                    PManager.MapearEntidad(clave);
                    if (!string.IsNullOrEmpty(clave))
                    {
                        this.Text = clave;
                    }
                }
                LanzarOnControlAdelante();
            });
            return AplicaNavegacion;
        }

        /// <summary>
        /// Shows a warning; on accept it restores ValorAnterior or empties the text, then refocuses
        /// after 100 ms.
        /// </summary>
        private void EnviarMensajeClaveInvalida()
        {
            CajaAlerta.Mostrar("Debe indicar una clave valida.", enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) =>
            {
                if (ValorAnterior != null)
                {
                    txtValor.Text = ValorAnterior.ToString();
                }
                else
                {
                    txtValor.Text = "";
                }
                Foco();
            });
        }

        /// <summary>
        /// Write mode accepts anything. Otherwise the text must parse as an int above 0: "15" and
        /// "007" pass, while "", "0", "-3", "abc" and values beyond the int range fail.
        /// </summary>
        private bool EsClaveValida()
        {
            if (ModoEscritura)
            {
                return true;
            }
            else if (txtValor.Text == "")
            {
                return false;
            }
            else
            {
                int clave = 0;
                int.TryParse(txtValor.Text, out clave);
                if (!(clave > 0))
                {
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Compares the ToString of each item's CampoMostrarPropiedad with the key's ToString. Text
        /// "007" parses to 7 and matches an item whose key is "7", not "007"; a null ItemsSource
        /// clears the selection.
        /// </summary>
        public void BuscarXClave(int clave)
        {
            if (ItemsSource != null)
            {
                IEnumerable<object> ListaCData = ItemsSource.Cast<object>().Where((cg) => cg.GetType().GetProperty(CampoMostrarPropiedad).GetValue(cg, null).ToString() == clave.ToString());
                if (ListaCData.Cast<object>().Count() > 0)
                {
                    SelectedItem = ListaCData.ToList()[0];
                }
                else
                {
                    SelectedItem = null;
                }
            }
            else
            {
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Loads the full record for the selected item's "Id" through PManager; nothing happens
        /// without a manager or a selection.
        /// </summary>
        private void BuscarEntidad()
        {
            if (PManager != null && SelectedItem != null)
            {
                PManager.BuscarEntidadPorId(SelectedItem.GetType().GetProperty("Id").GetValue(SelectedItem, null), true, null);
            }
        }
        #endregion Clave
        #region Mostrar Lista

        /// <summary>
        /// Opens the popup only when there are items and both IsEnabled and Habilitar hold; an
        /// empty source hides it instead. The scroll to the current item waits 500 ms so the list
        /// has created its rows.
        /// </summary>
        public void MostrarLista()
        {
            if (ItemsSource != null && IsEnabled && Habilitar)                
            {
                if (ItemsSource.Cast<object>().Count() > 0)
                {
                    PopupLista.IsOpen = true;
                    ActualizarAltoLista();                    

                    if (SelectedItem != null)
                    {
                        Tools.TimerUnaSolaVez(500, (ss, aa) => { 
                            lstItems.ScrollIntoView(SelectedItem);
                            lstItems.UpdateLayout();
                        });
                    }
                }
                else
                {
                    OcultarLista();
                }
            }
        }

        /// <summary>
        /// Captures the popup position first, then measures the list after a dispatcher pass plus
        /// 100 ms. When the list bottom would come within 45 pixels of the browser height,
        /// MaxHeight is limited to the room left. Example: Y 600, height 300, screen 800 gives 900
        /// ≥ 755, so MaxHeight becomes 155. At Y ≥ 755 the room is not positive and MaxHeight is
        /// left alone.
        /// </summary>
        private void ActualizarAltoLista()
        {
            Point posXY = Tools.ObtenerPosicionControl(this.PopupLista);
            this.lstItems.UpdateLayout();
            this.PopupLista.Dispatcher.BeginInvoke(new Action(() =>
            {
                Tools.TimerUnaSolaVez(100, (s, a) =>
                {
                    double actualHeigth = this.lstItems.ActualHeight;
                    double altoPantalla = Tools.ObtenerAltoExplorador();

                    // Si no tiene valor ponle el valor
                    if (_altoInicial.Equals(-1))
                    {
                        _altoInicial = actualHeigth;
                    }

                    if ((posXY.Y + actualHeigth) >= (altoPantalla - 45))
                    {
                        double altoDesfase = (altoPantalla - posXY.Y - 45);
                        if (altoDesfase > 0)
                        {
                            this.lstItems.MaxHeight = altoDesfase;
                        }                            
                    }
                    else
                    {
                        if (!_esPrimerFoco)
                        {
                            this.lstItems.MaxHeight = altoPantalla - 45;
                        }
                    }
                    lstItems.UpdateLayout();
                    _esPrimerFoco = false;
                });
            }
                                ));
        }

        /// <summary>
        /// Closes the popup and any focus message, then restores the unfiltered list 200 ms later.
        /// </summary>
        public void OcultarLista()
        {
            this.PopupLista.IsOpen = false;
            if (ControlMensajeFoco != null)
            {
                ControlMensajeFoco.Visibility = Visibility.Collapsed;
            }
            restablecerLista();
        }

        /// <summary>
        /// filtradoTexto replaces the list's source with a filtered one; this puts the full source
        /// and the current SelectedItem back after 200 ms, after any pending selection work.
        /// </summary>
        public void restablecerLista()
        {
            Tools.TimerUnaSolaVez(200, (s, a) =>
            {
                this.lstItems.ItemsSource = ItemsSource;
                this.lstItems.SelectedItem = SelectedItem;
            });
        }

        /// <summary>
        /// Linear search using Equals on the property value, so types must match: the string "5"
        /// does not match an int 5. Items without the property are skipped, and a null property
        /// value matches only a null Value. The first match is selected and its text written when
        /// seleccionar is true; the match or null is returned.
        /// </summary>
        public object SelectByProperty(string PropertyName, object Value, bool seleccionar = true)
        {
            object itemProp = null;
            {
                if (ItemsSource != null)
                {
                    List<object> items = ItemsSource.Cast<object>().ToList<object>();
                    foreach (object element in ItemsSource.Cast<object>().ToList<object>())
                    {
                        if (element.GetType().GetProperty(PropertyName) != null)
                        {
                            if (element.GetType().GetProperty(PropertyName).GetValue(element, null) != null)
                            {
                                if (element.GetType().GetProperty(PropertyName).GetValue(element, null).Equals(Value))
                                {
                                    itemProp = element;
                                    break;
                                }
                            }
                            else
                            {
                                if (Value == null)
                                {
                                    itemProp = element;
                                    break;
                                }
                            }
                        }
                    }

                    if (itemProp != null)
                    {
                        if (seleccionar)
                        {
                            this.SelectedItem = itemProp;
                            ItemSeleccionado();
                        }
                    }
                }
            }
            return itemProp;
        }

        /// <summary>
        /// Hides the label editor and copies its text into the label with a literal ":" appended,
        /// whatever Separador is; empty editor text leaves the label unchanged.
        /// </summary>
        private void AsignarValorEditor()
        {
            this.txtEditorDisponible.Visibility = Visibility.Collapsed;
            if (!String.IsNullOrEmpty(this.txtEditorDisponible.Text))
            {
                this.txtEtiqueta.Text = string.Format("{0}:", this.txtEditorDisponible.Text);
            }
        }

        /// <summary>
        /// When false, the next TextChanged run skips all work; the handler always sets it back to
        /// true at the end.
        /// </summary>
        private bool _textChange = true;

        /// <summary>
        /// The list is never narrower than WidthLista; a wider text box makes it the text width
        /// plus 17 (the trigger column), and the popup is 5 pixels wider than the list.
        /// </summary>
        private void txtValor_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Si el ancho del campo de texto es mayor a la lista, se pondrá el ancho de la lista al campo de texto.
            if (this.txtValor.RenderSize.Width > this.WidthLista)
            {
                this.lstItems.Width = this.txtValor.RenderSize.Width + 17;
                this.PopupLista.Width = this.lstItems.Width + 5;
            }
            else
            {
                this.lstItems.Width = this.WidthLista;
                this.PopupLista.Width = this.WidthLista + 5;

            }

        }

        /// <summary>
        /// Creates a missing intermediate object with the property type's parameterless constructor
        /// before returning it, so every intermediate type along a PropiedadMapeo path needs one.
        /// </summary>
        private object obtenerPropiedad(string nombrePropiedad, object fuente)
        {
            if (fuente.GetType().GetProperty(nombrePropiedad).GetValue(fuente, null) == null)
            {
                fuente.GetType().GetProperty(nombrePropiedad).SetValue(fuente, Activator.CreateInstance(fuente.GetType().GetProperty(nombrePropiedad).PropertyType, null), null);
            }
            return fuente.GetType().GetProperty(nombrePropiedad).GetValue(fuente, null);

        }

        /// <summary>
        /// Accepts the letters A to Z, Delete, Enter, Back, the four arrows, and the key whose
        /// platform code is 192; anything else counts as not a letter for Alfabetico fields.
        /// </summary>
        private bool esLetra(KeyEventArgs e)
        {
            bool enviar = false;
            //Validamos las letras del alfabeto y las teclas de edición y movimiento
            IEnumerable<Key> teclasValidas = new List<Key>() { Key.A, Key.B, Key.C, Key.D, Key.E, Key.F, Key.G, Key.H, Key.I, Key.J, Key.K, Key.L, Key.M, Key.N, Key.O, Key.P, Key.Q, Key.R, Key.S, Key.T,
                                                                    Key.U, Key.V, Key.W, Key.X, Key.Y, Key.Z, Key.Delete, Key.Enter, Key.Back, Key.Up, Key.Down, Key.Left, Key.Right
                                                        };
            if (teclasValidas.Where((l) => l == e.Key).ToList().Count == 1)
            {
                enviar = true;
            }

            if (e.PlatformKeyCode == 192)
            {
                enviar = true;
            }

            return enviar;
        }

        double _altoInicial = -1;
        /// <summary>
        /// Offsets the message by the summed widths of columns 0 to 2 so it lines up over the text
        /// column, 20 pixels above it.
        /// </summary>
        private void MostrarMensajeFoco()
        {
            double sumaAnchoColumnas = this.LayoutRoot.ColumnDefinitions[0].Width.Value + this.LayoutRoot.ColumnDefinitions[1].Width.Value + this.LayoutRoot.ColumnDefinitions[2].Width.Value;
            ControlMensajeFoco = ctrlMensajeFoco.Mostrar(MensajeFoco, this.LayoutRoot, new Thickness(sumaAnchoColumnas, -20, 0, 0), enumColorMensajeFoco.Amarillo);
        }

        private void OcultarMensajeFoco()
        {
            if (ControlMensajeFoco != null)
            {
                ControlMensajeFoco.Cerrar();
            }
        }

        /// <summary>
        /// Accepts the ten top-row digits and the ten keypad digits only.
        /// </summary>
        private bool esNumero(KeyEventArgs e)
        {
            bool enviar = false;
            //Validamos numero y en caso del Teclado Numérico
            IEnumerable<Key> teclasValidas = new List<Key>() { Key.D1, Key.D2, Key.D3, Key.D4, Key.D5, Key.D6, Key.D7, Key.D8, Key.D9, Key.D0, Key.NumPad1, Key.NumPad2, Key.NumPad3, 
                                                                    Key.NumPad4, Key.NumPad5, Key.NumPad6, Key.NumPad7, Key.NumPad8, Key.NumPad9, Key.NumPad0
                                                        };
            if (teclasValidas.Where((l) => l == e.Key).ToList().Count == 1)
            {
                enviar = true;
            }
            return enviar;
        }

        /// <summary>
        /// Removes every character that matches the pattern. If anything was removed it flashes red
        /// for 100 ms, writes the cleaned text without re-filtering and moves the caret back by the
        /// number removed. Example: "12a3", caret 3, pattern [^\d] gives "123" with caret 2.
        /// </summary>
        private void ValidarExpresion(string Expresion)
        {
            string val = Regex.Replace(this.txtValor.Text, Expresion, "");
            if (val.Length != this.txtValor.Text.Length)
            {
                PonerFondoRojo();
                Tools.TimerUnaSolaVez(100, (s, a) =>
                {
                    AplicarColorFondo(true);
                });
                _textChange = false;
                int posicion = this.txtValor.SelectionStart - (this.txtValor.Text.Length - val.Length);
                this.txtValor.Text = val;
                this.txtValor.SelectionStart = posicion < 0 ? 0 : posicion; 
            }
        }
        #endregion Mostrar Lista

        #region Consulta

        /// <summary>
        /// With PropiedadMapeo "Cliente.Id", a normal form binds to "DataContext.Cliente.Id" on the
        /// element named LayoutRoot_Fuente, while a grid cell binds to
        /// "Parent.DataContext.Cliente.Id". No binding is made when PropiedadMapeo is empty.
        /// </summary>
        private void ComboTextBinding()
        {
            if (PropiedadMapeo != "")
            {
                if (this.Parent.GetType() == typeof(DataGridCell))
                {
                    this.SetBinding(_selectedId, new Binding("Parent.DataContext." + this.PropiedadMapeo) { Mode = BindingMode.TwoWay });
                }
                else
                {
                    this.SetBinding(_selectedId, new Binding("DataContext." + this.PropiedadMapeo) { ElementName = "LayoutRoot_Fuente", Mode = BindingMode.TwoWay });
                }
            }
        }

        /// <summary>
        /// Stores the filter and creates a new AdministradorPersistencia per call, subscribing to
        /// ResultadoLista before issuing the request. The request manager comes from PaginaBase or
        /// PopupBase and may be null. Without NombreEntidad only the callback runs and the busy
        /// indicator is not touched.
        /// </summary>
        public void Recargar(string filtro, EventHandler callBack = null, BusyIndicator busy = null, string extra = "0")
        {
            _filtroHQL = filtro;
            AdministradorPersistencia administrador = new AdministradorPersistencia();
            if (!string.IsNullOrEmpty(NombreEntidad))
            {
                administrador.ResultadoLista += (s, a) =>
                {
                    ComboTextBinding();
                    if (s != null)
                    {
                        // Assigning through ItemsSource also fills the list and raises
                        // DespuesDeRecargar.
                        ItemsSource = (ListaConsultaGenerica)s;
                        Tools.TimerUnaSolaVez(200, (ss, aa) =>
                        {
                            // After 200 ms, a required list with a single item is selected
                            // automatically, but only while the text box is focused and
                            // NavegaAutomatico is on.
                            if (Count == 1 && EsObligatorio && FocusManager.GetFocusedElement() == this.txtValor)
                            {
                                if (NavegaAutomatico)
                                {
                                    SeleccionarPrimerItem();
                                }
                            }
                        });
                    }
                    if (busy != null)
                    {
                        busy.IsBusy = false;
                    }
                    if (callBack != null)
                    {
                        callBack(this, new EventArgs());
                    }
                };
                if (busy != null)
                {
                    busy.IsBusy = true;
                }
                RequestManager requestManager = null;
                if (this.PaginaBase != null)
                {
                    requestManager = this.PaginaBase.RequestManager;
                }
                else if (PopupBase != null)
                {
                    requestManager = PopupBase.RequestManager;
                }
                administrador.LlenarControlLista(NombreEntidad, _numeroDigitoClave.ToString(), _filtroHQL, _incluyeBaja, requestManager, extra, AplicarPermisos);
            }
            else
            {
                if (callBack != null)
                {
                    callBack(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// An empty filter defaults to the upper-cased text; matching is a case-insensitive
        /// "contains" on CampoMostrarLista, so "ju" matches "AZUL JUNCO". Matches replace the list
        /// source and select the first row. No matches hide the list and, in write mode, reset
        /// SelectedId to 0.
        /// </summary>
        private void filtradoTexto(string filtro = "")
        {
            if (string.IsNullOrEmpty(filtro))
            { filtro = txtValor.Text.ToUpper(); }

            if (ItemsSource != null)
            {
                if (!string.IsNullOrEmpty(filtro) && ItemsSource.Cast<object>().Count() > 0)
                {
                    IEnumerable<object> logs = ItemsSource.Cast<object>().Where(l => l.GetType().GetProperty(CampoMostrarLista).GetValue(l, null).ToString().ToUpper().Contains(filtro));
                    lstItems.ItemsSource = logs.Cast<object>();
                    if (logs.Cast<object>().Count() > 0)
                    {
                        lstItems.SelectedIndex = 0;

                        if (_estaEscribiendo)
                        {
                            if (!PopupLista.IsOpen)
                            {
                                // While typing, a closed popup opens on matches, except for
                                // alphabetic key fields, which keep it closed.
                                if (EsClave && TipoDato.Equals(VelleLio.Silverlight.Controls.enumTipoDato.Alfabetico))
                                {
                                    PopupLista.IsOpen = false;
                                }
                                else
                                {
                                    PopupLista.IsOpen = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.OcultarLista();
                        if (ModoEscritura)
                        {
                            SelectedId = 0;
                            this.lstItems.SelectedItem = null;
                        }
                    }
                }
            }
        }

        #endregion Consulta

        #region Editor de Disponibles

        /// <summary>
        /// Only in Disponible mode: raises the editor above the other parts, shows it, focuses it
        /// after 250 ms and fills it with the label minus its last character (the separator).
        /// </summary>
        private void MostrarEditorDisponible()
        {
            if (EsDisponible)
            {
                //Ponemos que el componente de Texto del control de Disponibles este seleccionado.
                Canvas.SetZIndex((UIElement)this.txtEditorDisponible, 999999);
                this.txtEditorDisponible.Visibility = Visibility.Visible;
                this.txtEditorDisponible.Foco(250);
                txtEditorDisponible.Text = this.txtEtiqueta.Text.Substring(0, this.txtEtiqueta.Text.Length - 1);
            }
        }

        /// <summary>
        /// Sends tipo and orden parsed from FiltroHQL plus the new label to
        /// "Configuracion/GuardarEtiquetaDisponible". The response clears CancelarNavegacion, which
        /// the editor's key handler sets, and then runs the optional callback.
        /// </summary>
        private void GuardarEtiquetaDisponible(string valor, EventHandler callback = null)
        {            
            if (EsDisponible)
            {
                string filtro = FiltroHQL.Replace(" and ", ",");
                int tipoDisponible = int.Parse(filtro.Split(',')[0].Split('=')[1]);
                // Trace: "Tipo=3 and Orden=2" becomes "Tipo=3,Orden=2", giving tipo 3 and orden 2;
                // the joiner must be exactly " and " in lower case and there must be at least two
                // conditions.
                int ordenDisponible = int.Parse(filtro.Split(',')[1].Split('=')[1]);

                VelleLio.Silverlight.Base.AjaxRequest peticion = new Base.AjaxRequest();
                peticion.Uri = "Configuracion/GuardarEtiquetaDisponible";
                peticion.Params = new Dictionary<string, Object>()
                  {   {"tipo", tipoDisponible}
                  	 ,{"orden", ordenDisponible}
                     ,{"valor", valor}  
                  };
                peticion.AjaxResponse = (s, a) =>
                {
                    this.CancelarNavegacion = false;
                    if (callback != null)
                    {
                        callback(this, new EventArgs());
                    }                    
                };
                peticion.Request();
            }
        }

        /// <summary>
        /// Skipped whenever anything subscribes to EditorDisponibleLostFocus. The JSON reply
        /// becomes a ListaEtiqueta, and each non-empty name overwrites the label, so the last
        /// non-empty one wins.
        /// </summary>
        private void ObtenerEtiquetaDisponible()
        {
            if (EsDisponible && EditorDisponibleLostFocus == null)
            {
                string filtro = FiltroHQL.Replace(" and ", ",");
                int tipoDisponible = int.Parse(filtro.Split(',')[0].Split('=')[1]);
                int ordenDisponible = int.Parse(filtro.Split(',')[1].Split('=')[1]);

                #region Obtener Etiqueta del disponible

                VelleLio.Silverlight.Base.AjaxRequest peticion = new Base.AjaxRequest();
                peticion.Uri = "Configuracion/ObtenerEtiquetasDisponiblesPorOrdenSL";
                peticion.Params = new Dictionary<string, Object>()
                  {   {"tipo", tipoDisponible}
                  	 ,{"orden", ordenDisponible}  
                  };
                peticion.AjaxResponse = (s, a) =>
                {
                    VelleLio.Silverlight.Controls.Core.ListaEtiqueta disponibles = (VelleLio.Silverlight.Controls.Core.ListaEtiqueta)Base.JsonManager.ConvertJsonToObject(typeof(VelleLio.Silverlight.Controls.Core.ListaEtiqueta), a.Result);
                    foreach (VelleLio.Silverlight.Controls.Core.Etiqueta etiqueta in disponibles)
                    {
                        if (!string.IsNullOrEmpty(etiqueta.Nombre))
                        {
                            this.txtEtiqueta.Text = string.Format("{0}:", etiqueta.Nombre);
                        }
                    }
                };
                peticion.Request();
                #endregion Obtener Etiqueta del disponible
            }
        }

        /// <summary>
        /// Turning the mode on makes the label a hyperlink, attaches the catalogue opener and sets
        /// NombreEntidad "Disponible"; turning it off reverses all three and empties NombreEntidad.
        /// </summary>
        private void ActivarModoDisponible()
        {
            this.EsHipervinculo = this.EsDisponible;

            if (this._esDisponible)
            {
                this.Hipervinculo_onClick += new EventHandler(ComboText_Disponible_Hipervinculo_onClick);
                this.NombreEntidad = "Disponible";
            }
            else
            {
                // Removal works with a freshly created delegate because delegate equality compares
                // target and method.
                this.Hipervinculo_onClick -= new EventHandler(ComboText_Disponible_Hipervinculo_onClick);
                this.NombreEntidad = "";
            }
        }
        #endregion Editor de Disponibles
        #endregion

        #region Eventos y datos de usuario

        #region Foco

        /// <summary>
        /// Forwards focus to the text box unless the label editor is showing. A key or sub-key
        /// field entered while an existing record is in save mode asks whether to save. Yes saves,
        /// No undoes and refocuses the key control, and any other answer focuses ControlFoco.
        /// Cancelling clears BuscarEntidadFoco so the next lost-focus validation is skipped.
        /// Otherwise the list opens when DesplegarLista is on.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (this.txtEditorDisponible.Visibility == Visibility.Collapsed)
            {
                this.txtValor.Focus();
                bool esModoGuardar = false;
                bool esNuevoRegistro = false;
                if (this.PaginaBase != null)
                {
                    // On a page the toolbar is used without a null check; the popup branch checks
                    // for it.
                    esModoGuardar = this.PaginaBase.ObtenerBarraBotones().EsModoGuardar();
                }
                else if (PopupBase != null)
                {
                    if (PopupBase.ObtenerBarraBotones() != null)
                    {
                        esModoGuardar = PopupBase.ObtenerBarraBotones().EsModoGuardar();
                    }
                }
                if (this.PaginaBase != null)
                {
                    esNuevoRegistro = this.PaginaBase.EsNuevoRegistro;
                }
                else if (PopupBase != null)
                {
                    esNuevoRegistro = PopupBase.EsNuevoRegistro;
                }

                if ((EsClave || EsSubClave) && esModoGuardar && !esNuevoRegistro)
                {
                    BarraBotones barra = null;
                    AdministradorPersistencia pm = PManager;
                    if (pm == null)
                    {
                        pm = PopupBase.PManager;
                    }
                    if (this.PaginaBase != null)
                    {
                        barra = this.PaginaBase.ObtenerBarraBotones();
                    }
                    else if (PopupBase != null)
                    {
                        barra = PopupBase.ObtenerBarraBotones();
                    }
                    barra.ValidarBotonGrabarActivo((s, a) =>
                    {
                        BuscarEntidadFoco = true;
                        if (((enumTipoBotonAlerta)s).Equals(enumTipoBotonAlerta.Si))
                        {
                            barra.ClickGrabar();
                        }
                        else if (((enumTipoBotonAlerta)s).Equals(enumTipoBotonAlerta.No))
                        {
                            barra.Deshacer(false, (ss, aa) =>
                            {
                                if (pm.ControlClave != null)
                                {
                                    object controlClave = null;
                                    if (this.PaginaBase != null)
                                    {
                                        // The target is found by name in the page content or popup
                                        // DockPanel, then its public "Foco" method is invoked with
                                        // 100.
                                        controlClave = ((PaginaBase)this.PaginaBase.contenido.Children[0]).FindName(pm.ControlClave);
                                    }
                                    else if (this.PopupBase != null)
                                    {
                                        controlClave = ((DockPanel)this.PopupBase.Content).FindName(pm.ControlClave);
                                    }
                                    if (controlClave != null)
                                    {
                                        controlClave.GetType().GetMethod("Foco").Invoke(controlClave, new object[] { 100 });
                                    }
                                }
                            });
                        }
                        else
                        {
                            if (pm.ControlFoco != null)
                            {
                                object controlFoco = null;
                                if (this.PaginaBase != null)
                                {
                                    controlFoco = ((PaginaBase)this.PaginaBase.contenido.Children[0]).FindName(pm.ControlFoco);
                                }
                                else if (this.PopupBase != null)
                                {
                                    controlFoco = ((DockPanel)this.PopupBase.Content).FindName(pm.ControlFoco);
                                }
                                if (controlFoco != null)
                                {
                                    controlFoco.GetType().GetMethod("Foco").Invoke(controlFoco, new object[] { 100 });
                                }
                            }
                        }
                    },
                    (s, a) =>
                    {
                        BuscarEntidadFoco = false;
                    });
                }
                else
                {
                    if (DesplegarLista)
                    {
                        MostrarLista();
                    }
                }
            }
        }

        /// <summary>
        /// Records ValorAnterior as the baseline that LostFocus, ValidarClaveCapturada and
        /// AplicarSeleccion compare against. It also writes TextoAyuda into the page's help block
        /// or the popup's "txtAyudaPopup", selects all text and shows MensajeFoco.
        /// </summary>
        private void txtValor_GotFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(true);
            _textChange = true;
            ValorAnterior = this.txtValor.Text;
            if (this.Principal != null)
            {
                ((ctrlBloqueTexto)this.Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = TextoAyuda;
            }
            else
            {
                DockPanel dpPopup = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                if (dpPopup != null)
                {
                    if (dpPopup.FindName("txtAyudaPopup") != null)
                    {
                        ((ctrlBloqueTexto)dpPopup.FindName("txtAyudaPopup")).Text = TextoAyuda;
                    }
                }
            }
            this.txtValor.SelectionStart = 0;
            this.txtValor.SelectionLength = this.txtValor.Text.Length;
            if (MensajeFoco != "")
            {
                MostrarMensajeFoco();
            }
        }

        /// <summary>
        /// When focus left because of a click in the list, everything after the length trim is
        /// skipped and the mouse-up handler commits instead. Otherwise it hides the list and
        /// selects the item whose CampoMostrarPropiedad equals the text. On a non-key field with no
        /// match it reselects the previous value: typing "99" over "3" with no "99" item brings "3"
        /// back.
        /// </summary>
        private void txtValor_LostFocus(object sender, RoutedEventArgs e)
        {
            _estaEscribiendo = false;
            AplicarColorFondo(false);
            LongitudPermitida();
            if (!_mouseClickLista)
            {
                OcultarLista();
                if (SelectByProperty(CampoMostrarPropiedad, this.txtValor.Text) == null && this.txtValor.Text != "" && !EsClave && !ModoEscritura)
                {
                    SelectByProperty(CampoMostrarPropiedad, ValorAnterior.ToString());
                }
                // Only a page toolbar is marked modified here; AplicarSeleccion also handles
                // popups.
                if (ValorAnterior.ToString() != this.txtValor.Text && ModificaRegistro)
                {
                    if (this.PaginaBase != null)
                    {
                        this.PaginaBase.barraBotones1.ModificarBarra(true);
                    }
                }
                // An invalid key is replaced by ValorAnterior, or emptied, before
                // ValidarClaveCapturada runs.
                if (EsClave && !EsClaveValida())
                {
                    if (ValorAnterior != null)
                    {
                        Text = ValorAnterior.ToString();
                    }
                    else
                    {
                        Text = string.Empty;
                    }
                }
                OcultarMensajeFoco();
                if (EsClave)
                {
                    ValidarClaveCapturada();
                }
            }
        }

        /// <summary>
        /// Copies the editor text into the label, saves the label minus its trailing ":" when
        /// AutoGrabarDisponible is on, and raises EditorDisponibleLostFocus with the editor's text
        /// as sender.
        /// </summary>
        private void txtEditorDisponible_LostFocus(object sender, RoutedEventArgs e)
        {
            AsignarValorEditor();
            if (AutoGrabarDisponible)
            {
                GuardarEtiquetaDisponible(this.txtEtiqueta.Text.Substring(0, this.txtEtiqueta.Text.Length - 1));
            }
            if (EditorDisponibleLostFocus != null)
            {
                EditorDisponibleLostFocus(this.txtEditorDisponible.Text, new EventArgs());
            }
        }

        #endregion Foco

        #region Teclado

        private void txtValor_KeyUp(object sender, KeyEventArgs e)
        {
            // Restores the focus colour, which also ends any red flash started during KeyDown.
            AplicarColorFondo(true);
            if (ComboText_KeyUp != null)
            {
                ComboText_KeyUp(this, e);
            }
        }

        /// <summary>
        /// Processing order: close the popup for forward keys, handle " "/"0" shortcuts, page the
        /// open list, filter keys by TipoDato, check the key, look up or create records, enforce
        /// length, navigate, move the list selection, then raise ComboText_KeyDown. The early
        /// returns skip that final event.
        /// </summary>
        private void txtValor_KeyDown(object sender, KeyEventArgs e)
        {
            bool aplicaNavegacion = true;
            if (teclaNavegacionSiguiente(e))
            {
                // The close is delayed by a timer so the checks below still see the popup as it
                // was when the key was pressed.
                Tools.TimerUnaSolaVez(1, (s, a) =>
                {
                    PopupLista.IsOpen = false;
                });
            }
            if (!EsClave)
            {
                if (teclaNavegacionSiguiente(e))
                {
                    string textoPrevio = this.txtValor.Text.Substring(0, this.txtValor.SelectionStart);
                    // When the only text before the caret is " " or "0", an optional field is
                    // cleared and left empty, and a required field with a closed list takes the
                    // first item. Example: "0", caret 1, Enter on an optional field empties it,
                    // sets SelectedId to 0 and moves on.
                    if (textoPrevio.Equals(" ") || textoPrevio.Equals("0"))
                    {
                        if (!EsObligatorio)
                        {
                            this.txtValor.Text = string.Empty;
                            SelectedId = 0;
                            AplicarSeleccion(null);
                            return;
                        }
                        if (!PopupLista.IsOpen)
                        {
                            SeleccionarPrimerItem();
                            AplicarSeleccion(null);
                            return;
                        }
                    }
                }
            }
            if (PopupLista.IsOpen)
            {
                if (lstItems.Items != null)
                {
                    if (e.Key == Key.Home)
                    {
                        if (lstItems.Items != null && lstItems.Items.Count > 0)
                        {
                            e.Handled = true;
                            if (!_esTeclaInicio)
                            {
                                lstItems.SelectedIndex = 0;
                                _esTeclaInicio = true;
                            }
                            else
                            {
                                this.txtValor.SelectionStart = 0;
                                this.txtValor.SelectionLength = 0;
                                _esTeclaInicio = false;
                            }
                        }
                    }
                    else if (e.Key == Key.End)
                    {
                        if (lstItems.Items != null && lstItems.Items.Count > 0)
                        {
                            e.Handled = true;
                            if (!_esTeclaFin)
                            {
                                lstItems.SelectedIndex = lstItems.Items.Count - 1;
                                _esTeclaFin = true;
                            }
                            else
                            {
                                if (this.txtValor.Text != "")
                                {
                                    this.txtValor.SelectionStart = this.txtValor.Text.Length;
                                    this.txtValor.SelectionLength = 0;
                                }
                                _esTeclaFin = false;
                            }
                        }
                    }
                    else
                    {
                        _esTeclaInicio = false;
                        _esTeclaFin = false;
                    }

                    // Moves 10 rows at a time within the list bounds: from index 8 PageUp goes to
                    // 0, and from 20 of 25 rows PageDown goes to 24.
                    if (e.Key == Key.PageUp)
                    {
                        e.Handled = true;
                        if (lstItems.Items != null && lstItems.Items.Count > 0)
                        {
                            if (lstItems.SelectedIndex > 10)
                            {
                                lstItems.SelectedIndex = lstItems.SelectedIndex - 10;
                            }
                            else
                            {
                                lstItems.SelectedIndex = 0;
                            }
                        }
                    }
                    else if (e.Key == Key.PageDown)
                    {
                        e.Handled = true;
                        if (lstItems.SelectedIndex + 10 < lstItems.Items.Count - 1)
                        {
                            lstItems.SelectedIndex = lstItems.SelectedIndex + 10;
                        }
                        else
                        {
                            lstItems.SelectedIndex = lstItems.Items.Count - 1;
                        }
                    }
                }
            }

            if (!teclaNavegacionAnterior(e) || !teclaNavegacionSiguiente(e))
            {
                _estaEscribiendo = true;
                switch (TipoDato)
                {
                    // A non-letter key is swallowed with a 100 ms red flash. Letters in a key
                    // field close the popup, except the arrows, which keep browsing.
                    case enumTipoDato.Alfabetico:
                        if (!esLetra(e))
                        {
                            e.Handled = true;
                            PonerFondoRojo();
                            Tools.TimerUnaSolaVez(100, (s, a) =>
                            {
                                AplicarColorFondo(true);
                            });
                        }
                        else
                        {
                            if (EsClave)
                            {
                                if (e.Key != Key.Down && e.Key != Key.Up)
                                {
                                    PopupLista.IsOpen = false;
                                }
                            }
                        }
                        break;
                    case enumTipoDato.Numerico:
                        if (!esNumero(e))
                        {
                            // Digits plus the listed editing and navigation keys pass; anything
                            // else is swallowed with a red flash.
                            if (e.Key != Key.Down && e.Key != Key.Up && e.Key != Key.F8 && e.Key != Key.Left && e.Key != Key.Right
                                && e.Key != Key.Enter && e.Key != Key.Escape && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Shift
                                && e.Key != Key.Insert && e.Key != Key.Home && e.Key != Key.End && e.Key != Key.PageDown && e.Key != Key.PageUp)
                            {
                                e.Handled = true;
                                PonerFondoRojo();
                                Tools.TimerUnaSolaVez(100, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                            }
                        }
                        break;
                }
            }
            else
            {
                _estaEscribiendo = false;
            }

            // A forward key on a key field whose text is not a valid key, with the list closed,
            // cancels navigation. When a toolbar exists it also hides the list, refocuses, puts
            // the caret at the start and flashes red for 200 ms.
            if (teclaNavegacionSiguiente(e) && !EsClaveValida() && EsClave && !PopupLista.IsOpen)
            {
                aplicaNavegacion = false;
                CancelarNavegacion = true;
                BarraBotones barra = null;
                if (this.PaginaBase != null)
                {
                    barra = this.PaginaBase.ObtenerBarraBotones();
                }
                else if (PopupBase != null)
                {
                    barra = PopupBase.ObtenerBarraBotones();
                }
                if (barra != null)
                {
                    OcultarLista();
                    this.txtValor.Focus();
                    this.txtValor.SelectionStart = 0;
                    PonerFondoRojo();
                    Tools.TimerUnaSolaVez(200, (s, a) =>
                    {
                        AplicarColorFondo(true);
                    });
                }
            }
            else
            {
                // In key write mode, a forward key with no matching item starts a new record;
                // LanzarNuevoRegistro returns false and so stops navigation. SerieFolioDocumento
                // compares Clave directly and loads the record when the key exists.
                if (teclaNavegacionSiguiente(e) && EsClave && ModoEscritura)
                {
                    if (NombreEntidad == "SerieFolioDocumento")
                    {
                        string clave = this.txtValor.Text;
                        bool existe = false;
                        foreach (dynamic elemento in ItemsSource)
                        {
                            if ((elemento.Clave == null ? "" : elemento.Clave) == clave)
                            {
                                existe = true;
                                break;
                            }
                        }
                        if (existe)
                        {
                            SelectByProperty("Clave", clave);
                            BuscarEntidad();
                        }
                        else
                        {
                            aplicaNavegacion = LanzarNuevoRegistro(aplicaNavegacion);
                        }
                    }
                    else if (SelectByProperty(CampoMostrarPropiedad, this.txtValor.Text == "" ? null : this.txtValor.Text) == null && !PopupLista.IsOpen)
                    {
                        aplicaNavegacion = LanzarNuevoRegistro(aplicaNavegacion);
                    }
                }

                // A numeric, valid key that is not in the list starts a new record in a key field
                // through the toolbar's new event and AsignarClaveEntidad, then stops navigation.
                // A non-key field instead runs ItemSeleccionado, which marks a required field red.
                if (teclaNavegacionSiguiente(e) && aplicaNavegacion)
                {
                    int clave = 0;
                    if (int.TryParse(this.txtValor.Text, out clave))
                    {
                        if (EsClaveValida())
                        {
                            BuscarXClave(clave);
                            if (SelectedItem == null && EsClave)
                            {
                                AdministradorPersistencia administrador = PManager;
                                if (administrador == null)
                                {
                                    administrador = PopupBase.PManager;
                                }
                                if (administrador != null)
                                {
                                    bool esNuevoRegistro = false;
                                    if (this.PaginaBase != null)
                                    {
                                        this.PaginaBase.ObtenerBarraBotones().EjecutarEventoNuevo();
                                        esNuevoRegistro = this.PaginaBase.EsNuevoRegistro;
                                    }
                                    else if (PopupBase != null)
                                    {
                                        if (PopupBase.ObtenerBarraBotones() != null)
                                        {
                                            PopupBase.ObtenerBarraBotones().EjecutarEventoNuevo();
                                        }
                                        esNuevoRegistro = PopupBase.EsNuevoRegistro;
                                    }
                                    administrador.MostrarNuevo();
                                    EtiquetaDerecha = "";
                                    administrador.AsignarClaveEntidad(clave, true, esNuevoRegistro);
                                    administrador.EnviarFoco(0);
                                }
                                aplicaNavegacion = false;
                            }
                            if (SelectedItem == null && !EsClave)
                            {
                                ItemSeleccionado();
                            }
                        }
                    }
                }

                if (e.Key == Key.F9)
                {
                    if (EsDisponible)
                    {
                        MostrarEditorDisponible();
                    }
                }

                if (EsClave && ModoEscritura)
                {
                    // Once the text reaches Longitud with no selection, every key except Back and
                    // Delete is swallowed, navigation keys included: at Longitud 5, typing a sixth
                    // digit over "12345" only flashes red.
                    if (this.txtValor.Text.Length >= Longitud && this.txtValor.SelectionLength == 0 && e.Key != Key.Back && e.Key != Key.Delete)
                    {
                        e.Handled = true;
                        PonerFondoRojo();
                        Tools.TimerUnaSolaVez(100, (s, a) =>
                        {
                            AplicarColorFondo(true);
                        });
                    }
                }

                if (teclaNavegacionAnterior(e))
                {
                    EnviarAnterior(ControlAnterior);
                }

                // Commits through VerificarBaja, which prefers the row highlighted in the list
                // over SelectedItem.
                if (teclaNavegacionSiguiente(e))
                {
                    if (aplicaNavegacion)
                    {
                        OcultarLista();
                        VerificarBaja(SelectedItem);
                    }
                }

                // Moves the list selection with Up and Down when the popup is open, then forwards
                // the event so subscribers see the final Handled state.
                NavegacionLista(e);
                if (ComboText_KeyDown != null)
                {
                    ComboText_KeyDown(this, e);
                }
            }
        }

        /// <summary>
        /// Does nothing when _textChange is false. The steps run in order: upper-casing, trimming
        /// over-length numeric text, removing characters the data type forbids, collapsing double
        /// spaces, then filtering, or resetting the list when the text is empty.
        /// </summary>
        private void txtValor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_textChange)
            {
                int posicion = 0;
                int numero = 0;
                string expresion = "";
                if (ToUpper)
                {
                    _textChange = false;
                    posicion = this.txtValor.SelectionStart;
                    this.txtValor.Text = this.txtValor.Text.ToUpper();
                    this.txtValor.SelectionStart = posicion;
                }
                // Only text that parses as an int is trimmed here. Example with Longitud 3: typing
                // 9 into "124" at position 2 gives "1294" with caret 3, and the character before
                // the caret is removed, giving "124" again.
                if (int.TryParse(this.txtValor.Text, out numero) && this.txtValor.Text.Length > _longitud)
                {
                    if (!_servicioInsert.TeclaInsert)
                    {
                        PonerFondoRojo();
                    }
                    LongitudPermitida(this.txtValor.SelectionStart);
                    Tools.TimerUnaSolaVez(100, (s, a) =>
                    {
                        AplicarColorFondo(true);
                    });
                }
                switch (TipoDato)
                {
                    case enumTipoDato.Alfabetico:
                        expresion = "[^a-zA-Z]";
                        ValidarExpresion(expresion);
                        break;
                    case enumTipoDato.Numerico:
                        expresion = "[^\\d]";
                        ValidarExpresion(expresion);
                        break;
                }
                NoDosCaracteresJuntos(' ');
                // Empty text clears both the list selection and SelectedItem and shows the full
                // source again.
                if (this.txtValor.Text == "")
                {
                    this.lstItems.ItemsSource = ItemsSource;
                    this.lstItems.SelectedItem = null;
                    this.lstItems.SelectedIndex = -1;
                    SelectedItem = null;
                }
                else
                {
                    if (Filtrar)
                    {
                        filtradoTexto();
                    }
                    else
                    {
                        Filtrar = true;
                        filtradoTexto(" ");
                        MostrarLista();
                    }
                }
                // Writing back through Text clears _textChange, which the last line of the handler
                // sets again.
                Text = this.txtValor.Text;
                if (ComboText_TextChanged != null)
                {
                    ComboText_TextChanged(this.txtValor, new EventArgs());
                }
            }
            _textChange = true;
        }

        /// <summary>
        /// Enter, Tab or Down sets CancelarNavegacion and returns focus to the text box after 500
        /// ms; GuardarEtiquetaDisponible's response clears the flag again.
        /// </summary>
        private void txtEditorDisponible_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Tab || e.Key == Key.Down)
            {
                CancelarNavegacion = true;
                Tools.TimerUnaSolaVez(500, (ss, aa) =>
                {
                    this.txtValor.Focus();
                });
            }
        }

        /// <summary>
        /// Forward keys: Enter always, Tab with no modifiers, and Down only while the list is
        /// closed. Each forward key is also marked handled, so every call has that side effect.
        /// </summary>
        private bool teclaNavegacionSiguiente(KeyEventArgs e)
        {
            bool navegar = false;
            switch (e.Key)
            {
                case Key.Enter:
                    navegar = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        navegar = true;
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    if (!PopupLista.IsOpen)
                    {
                        navegar = true;
                        e.Handled = true;
                    }
                    break;
            }
            return navegar;
        }

        /// <summary>
        /// Backward keys: Escape, Tab with exactly Shift held, and Up only while the list is
        /// closed; each is marked handled.
        /// </summary>
        private bool teclaNavegacionAnterior(KeyEventArgs e)
        {
            bool navegar = false;
            switch (e.Key)
            {
                case Key.Escape:
                    navegar = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        navegar = true;
                        e.Handled = true;
                    }
                    break;
                case Key.Up:
                    if (!PopupLista.IsOpen)
                    {
                        navegar = true;
                        e.Handled = true;
                    }
                    break;
            }
            return navegar;
        }

        /// <summary>
        /// Up and Down stay inside the list bounds and are marked handled even at the first or last
        /// row.
        /// </summary>
        private void NavegacionLista(KeyEventArgs e)
        {
            if (PopupLista.IsOpen)
            {
                switch (e.Key)
                {
                    case Key.Up:
                        if (lstItems.SelectedIndex > 0)
                        {
                            lstItems.SelectedIndex = lstItems.SelectedIndex - 1;
                        }
                        e.Handled = true;
                        break;
                    case Key.Down:
                        if (lstItems.SelectedIndex < lstItems.Items.Count - 1)
                        {
                            lstItems.SelectedIndex = lstItems.SelectedIndex + 1;
                        }
                        e.Handled = true;
                        break;
                }
            }
        }

        #endregion Teclado

        /// <summary>
        /// Uses the focus colour only when asked and when txtValor actually holds focus, otherwise
        /// white; the colour's bytes are parsed from hex text in base 16.
        /// </summary>
        private void AplicarColorFondo(bool focus)
        {
            object elementoFoco = FocusManager.GetFocusedElement();
            if (elementoFoco != null)
            {
                if (focus && elementoFoco.Equals(txtValor))
                {
                    byte r = Convert.ToByte("FB", 16);
                    byte g = Convert.ToByte("FB", 16);
                    byte b = Convert.ToByte("BF", 16);
                    Color colorFoco = System.Windows.Media.Color.FromArgb(r, r, g, b);
                    this.txtValor.Background = new SolidColorBrush(colorFoco);
                }
                else
                {
                    this.txtValor.Background = new SolidColorBrush(Colors.White);
                }
            }
            else
            {
                this.txtValor.Background = new SolidColorBrush(Colors.White);
            }
        }
        /// <summary>
        /// Toggles the popup, focusing the text box first when opening; ignored while disabled
        /// through either IsEnabled or Habilitar.
        /// </summary>
        private void imgTrigger_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.IsEnabled && Habilitar)
            {
                if (!PopupLista.IsOpen)
                {
                    this.txtValor.Focus();
                    MostrarLista();
                }
                else
                {
                    OcultarLista();
                }
            }
        }

        private void txtEtiqueta_Hipervinculo_onClick(object sender, EventArgs e)
        {
            if (Hipervinculo_onClick != null)
            {
                if (this.EsHipervinculo)
                    Hipervinculo_onClick(sender, e);
            }
        }

        /// <summary>
        /// Does nothing within the limit, and also leaves text exactly one over the limit alone
        /// while Insert is active and the caret is not at the end. With a caret position it removes
        /// the character just before it; without one it truncates to _longitud and puts the caret
        /// at the end.
        /// </summary>
        private void LongitudPermitida(int posicionCursor = -1)
        {
            if (txtValor.Text.Length > _longitud)
            {
                int posicion = this.txtValor.SelectionStart;
                if (!(txtValor.Text.Length == Longitud + 1) || !_servicioInsert.TeclaInsert || posicion >= txtValor.Text.Length)
                {
                    if (posicionCursor >= 0)
                    {
                        string strIzq = this.Text.Substring(0, posicionCursor - 1);
                        string strDer = this.Text.Substring(posicionCursor, this.Text.Length - posicionCursor);
                        this.Text = strIzq + strDer;
                        this.txtValor.SelectionStart = posicionCursor - 1;
                    }
                    else
                    {
                        this.txtValor.Text = this.txtValor.Text.Substring(0, _longitud);
                        this.txtValor.SelectionStart = this.txtValor.Text.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Red lasts until AplicarColorFondo runs, usually from a 100 or 200 ms timer or the next
        /// KeyUp.
        /// </summary>
        private void PonerFondoRojo()
        {
            this.txtValor.Background = new SolidColorBrush(Colors.Red);
            _esRojo = true;
        }

        /// <summary>
        /// Drops each occurrence of the character that is directly followed by another one, so runs
        /// shrink to one: "a   b" becomes "a b". Writes and moves the caret to the end only when
        /// something was removed.
        /// </summary>
        private void NoDosCaracteresJuntos(char letra)
        {
            _textChange = false;
            char[] caracteres = txtValor.Text.ToCharArray();
            StringBuilder cadena = new StringBuilder();
            for (int i = 0; i < caracteres.Length; i++)
            {
                if (i + 1 < caracteres.Length)
                {
                    if (!(caracteres[i] == letra && caracteres[i + 1] == letra))
                    {
                        cadena.Append(caracteres[i].ToString());
                    }
                }
                else
                {
                    cadena.Append(caracteres[i].ToString());
                }
            }
            if (!(txtValor.Text.Length == cadena.Length))
            {
                txtValor.Text = cadena.ToString();
                txtValor.SelectionStart = txtValor.Text.Length;
            }
        }

        #region Items

        /// <summary>
        /// Each row's text is bound to CampoMostrarLista when the row loads, so changing that
        /// property later only affects rows created afterwards.
        /// </summary>
        private void txtItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                TextBlock txt = (TextBlock)sender;
                txt.SetBinding(TextBlock.TextProperty, new Binding(CampoMostrarLista));
            }
        }

        /// <summary>
        /// Rows take the list width minus 5 once the list is wider than 12 pixels.
        /// </summary>
        private void StackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.lstItems.ActualWidth > 12)
            {
                StackPanel stack = (StackPanel)sender;
                stack.Width = this.lstItems.ActualWidth - 5;
            }
        }

        /// <summary>
        /// The first change is raised, and later ones only when a second or more has passed since
        /// the previous change. The timestamp moves even for suppressed changes: at 0, 0.5 and 1.2
        /// s only the first is raised. Nothing is tracked while no one subscribes.
        /// </summary>
        private void lstItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime ahora = DateTime.Now;
            if (CambioSelccion != null)
            {
                if (!_ultimoCambioSeleccion.HasValue)
                {
                    _ultimoCambioSeleccion = ahora;
                    CambioSelccion(this, e);
                }
                else
                {
                    TimeSpan diferencia = ahora - _ultimoCambioSeleccion.Value;
                    _ultimoCambioSeleccion = ahora;
                    if (!(diferencia.TotalSeconds < 1))
                    {
                        CambioSelccion(this, e);
                    }
                }
            }
        }

        #endregion Items

        #region Eventos

        #region Seleccionar Elemento

        /// <summary>
        /// Commit step. A given item with no list highlight is applied unless it is retired
        /// (EstaBaja true) on a non-key field, in which case nothing happens. Otherwise the list's
        /// highlighted row is applied, or null in write mode when neither exists.
        /// </summary>
        private void VerificarBaja(object item)
        {
            if (item != null && this.lstItems.SelectedItem == null)
            {
                if (item.GetType().GetProperty("EstaBaja") != null)
                {
                    if (!bool.Parse(item.GetType().GetProperty("EstaBaja").GetValue(item, null).ToString()))
                    {
                        AplicarSeleccion(item);
                    }
                    else if (EsClave)
                    {
                        AplicarSeleccion(item);
                    }
                }
                else
                {
                    AplicarSeleccion(item);
                }
            }
            else if (!ModoEscritura || item != null || this.lstItems.SelectedItem != null)
            {
                AplicarSeleccion(this.lstItems.SelectedItem);
            }
            else
            {
                AplicarSeleccion(null);
            }
        }

        /// <summary>
        /// Sets the item, then reads SelectedId, whose getter stores the Id and can run the
        /// write-back callback. It then rewrites the text, loads the record in a key field and
        /// hides the list. A retired item on a non-key field with subscribers gets an alert and
        /// returns before navigation. Otherwise it marks the toolbar modified and moves to the next
        /// control, or raises LanzarOnControlAdelante in a key field.
        /// </summary>
        public void AplicarSeleccion(object Item)
        {
            SelectedItem = Item;
            int cvId = SelectedId;

            ItemSeleccionado();

            if (EsClave)
            {
                BuscarEntidad();
            }
         
            OcultarLista();
            if (ElementoSeleccionado != null)
            {
                string mensaje = "";
                if (!ValidarElementoBaja(Item, out mensaje) || this.EsClave)
                {
                    ElementoSeleccionado(this, new EventArgs());
                }
                else
                {
                    CajaAlerta.Mostrar("No se puede seleccionar un elemento dado de baja.", enumTipoAlerta.info, enumTipoSecuenciaBotones.Aceptar);
                    return;
                }
            }

            if (ValorAnterior != null)
            {
                if (ValorAnterior.ToString() != this.Text && ModificaRegistro)
                {
                    BarraBotones barraBotones = null;
                    if (this.PaginaBase != null)
                    {
                        barraBotones = PaginaBase.barraBotones1;
                    }
                    // When both exist, the popup's toolbar replaces the page's.
                    if (this.PopupBase != null)
                    {
                        barraBotones = PopupBase.ObtenerBarraBotones();
                    }
                    if (barraBotones != null)
                    {
                        barraBotones.ModificarBarra(true);
                    }
                }
            }

            if (!CancelarNavegacion && !EsClave)
            {
                EnviarSiguiente(ControlSiguiente);
            }
            else
            {
                if (EsClave)
                {
                    LanzarOnControlAdelante();
                }
            }
            CancelarNavegacion = false;
            _estaEscribiendo = false;
        }

        /// <summary>
        /// Clears _textChange first so the text written here is not filtered. A required non-key
        /// field left empty while focused turns red and cancels navigation. A required key field
        /// falls back to ValorAnterior as a key, then to the first item. Then the item's
        /// CampoMostrarPropiedad and EtiquetaDerechaPropiedad values are written; any error shows
        /// one generic alert.
        /// </summary>
        private void ItemSeleccionado()
        {
            _textChange = false;
            object elementoFoco = FocusManager.GetFocusedElement();
            if (SelectedItem == null && EsObligatorio && !EsClave && elementoFoco == (object)this.txtValor)
            {
                PonerFondoRojo();
                CancelarNavegacion = true;
            }
            else
            {
                if (SelectedItem == null && EsObligatorio && EsClave)
                {
                    // ValorAnterior is cast to string, so it must hold a string or null.
                    if ((string)ValorAnterior != "")
                    {
                        int clave = 0;
                        if (int.TryParse((string)ValorAnterior, out clave))
                        {
                            BuscarXClave(clave);
                        }
                        if (SelectedItem == null)
                        {
                            SeleccionarPrimerItem();
                        }
                    }
                    else
                    {
                        SeleccionarPrimerItem();
                    }
                }

                if (SelectedItem != null && SelectedItem.GetType() != typeof(object))
                {
                    try
                    {
                        if (SelectedItem.GetType().GetProperty(_campoMostrarPropiedad) == null)
                        {
                            if (!EsClave && !ModoEscritura)
                            {
                                throw new Exception("No se ha indicado la propiedad: \"CampoMostrarPropiedad\" ó la propiedad indicada no existe.");
                            }
                        }
                        this.txtValor.Text = string.Empty;
                        if (SelectedItem.GetType().GetProperty(CampoMostrarPropiedad).GetValue(SelectedItem, null) != null)
                        {
                            this.txtValor.Text = SelectedItem.GetType().GetProperty(CampoMostrarPropiedad).GetValue(SelectedItem, null).ToString();
                        }
                        if (WidthEtiquetaDerecha > 0)
                        {
                            if (!string.IsNullOrEmpty(EtiquetaDerechaPropiedad))
                            {
                                if (SelectedItem.GetType().GetProperty(EtiquetaDerechaPropiedad) == null)
                                {
                                    throw new Exception("No se ha indicado la propiedad: \"EtiquetaDerechaPropiedad\" ó la propiedad indicada no existe.");
                                }
                                if (SelectedItem.GetType().GetProperty(EtiquetaDerechaPropiedad).GetValue(SelectedItem, null) == null)
                                {
                                    throw new Exception("No se ha indicado la propiedad o viene NULL: \"EtiquetaDerechaPropiedad\" ó la propiedad indicada no existe.");
                                }
                                this.txtEtiquetaDerecha.Text = SelectedItem.GetType().GetProperty(EtiquetaDerechaPropiedad).GetValue(SelectedItem, null).ToString();
                            }
                            else
                            {
                                this.txtEtiquetaDerecha.Text = string.Empty;
                            }
                        }
                    }
                    catch
                    {
                        CajaAlerta.Mostrar("No se ha indicado la propiedad: \"CampoMostrarPropiedad\"", enumTipoAlerta.error, enumTipoSecuenciaBotones.Aceptar);
                    }
                }
                else
                {
                    if (!ModoEscritura)
                    {
                        this.txtValor.Text = "";
                        this.txtEtiquetaDerecha.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first item at once. After 100 ms it reads SelectedId to push the Id, and
        /// commits through VerificarBaja only if the text box still has focus, which can move focus
        /// onward.
        /// </summary>
        public void SeleccionarPrimerItem()
        {
            if (ItemsSource != null)
            {
                IEnumerable<object> elementos = ItemsSource.Cast<object>();
                if (elementos.Count() > 0)
                {
                    SelectedItem = elementos.First();
                    Tools.TimerUnaSolaVez(100, (s, a) =>
                    {
                        int id = SelectedId;
                        if (FocusManager.GetFocusedElement() == (object)this.txtValor)
                        {
                            VerificarBaja(SelectedItem);
                        }
                    });
                }
            }
        }

        #endregion Seleccionar Elemento

        /// <summary>
        /// Returns true when the item's EstaBaja reads true, with its NombreBaja text as the
        /// message; such an item must also expose NombreBaja.
        /// </summary>
        private bool ValidarElementoBaja(object obj, out string mensaje)
        {
            mensaje = string.Empty;
            if (obj != null)
            {
                if (obj.GetType().GetProperty("EstaBaja") != null)
                {
                    if (bool.Parse(obj.GetType().GetProperty("EstaBaja").GetValue(obj, null).ToString()))
                    {
                        mensaje = obj.GetType().GetProperty("NombreBaja").GetValue(obj, null).ToString();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds an item by its ClaveNombre without selecting it, forces a layout pass so the list
        /// creates containers, and returns the row container or null.
        /// </summary>
        private ListBoxItem ObtenerItemSeleccionado(string texto)
        {
            object item = SelectByProperty("ClaveNombre", texto, false);
            if (item != null)
            {
                this.lstItems.UpdateLayout();
                ListBoxItem lstItem = (ListBoxItem)this.lstItems.ItemContainerGenerator.ContainerFromItem(item);
                return lstItem;
            }
            else
                return null;
        }

        #region Mouse

        /// <summary>
        /// Gives the selected row a hand cursor and a transparent background, and other rows an
        /// arrow and white. The lookup needs the row text to equal an item's ClaveNombre.
        /// </summary>
        private void AsignarCursorElementoLista(string texto, StackPanel stack)
        {
            object item = SelectByProperty("ClaveNombre", texto, false);
            if (item != null)
            {
                ListBoxItem lstItem = (ListBoxItem)this.lstItems.ItemContainerGenerator.ContainerFromItem(item);
                if (lstItem != null)
                {
                    lstItem.Cursor = lstItem.IsSelected ? Cursors.Hand : Cursors.Arrow;
                    stack.Background = lstItem.IsSelected ? new SolidColorBrush(Colors.Transparent) : new SolidColorBrush(Colors.White);
                }
            }
        }

        /// <summary>
        /// A click has just highlighted the row in the list, so VerificarBaja applies that row; the
        /// flag is then cleared so later lost-focus events validate again.
        /// </summary>
        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            VerificarBaja(SelectedItem);
            e.Handled = true;
            _mouseClickLista = false;
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _mouseClickLista = true;
        }

        /// <summary>
        /// Handled so the click does not bubble past the list, and flagged so txtValor_LostFocus
        /// leaves the list open.
        /// </summary>
        private void lstItems_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            _mouseClickLista = true;
        }

        private void PopupLista_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            _mouseClickLista = true;
        }

        #endregion Mouse

        #region Hovers

        private void ListBoxItem_MouseLeave(object sender, MouseEventArgs e)
        {
            StackPanel stack = (StackPanel)sender;
            stack.Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Reads the row text from its first TextBlock, updates cursor and background, and closes
        /// any open message. For non-key lists of ConsultaGenerica (judged by the first item) it
        /// shows the retirement reason 10 pixels right of and above the pointer.
        /// </summary>
        private void ListBoxItem_MouseEnter(object sender, MouseEventArgs e)
        {
            string texto = ((TextBlock)((StackPanel)sender).Children[0]).Text;
            AsignarCursorElementoLista(texto, (StackPanel)sender);
            if (ControlMensajeFoco != null)
            {
                ControlMensajeFoco.Cerrar();
            }
            if (!EsClave)
            {
                if (lstItems.Items[0].GetType().Equals(typeof(ConsultaGenerica)))
                {
                    object item = SelectByProperty("ClaveNombre", texto, false);
                    string mensaje = string.Empty;
                    if (ValidarElementoBaja(item, out mensaje))
                    {
                        ControlMensajeFoco = ctrlMensajeFoco.Mostrar(mensaje, this.LayoutRoot, new Thickness(e.GetPosition(this).X + 10, e.GetPosition(this).Y - 10, 0, 0), enumColorMensajeFoco.Amarillo);
                    }
                }
            }
        }

        #endregion Hovers

        #endregion Eventos

        #endregion Eventos y datos de usuario
    }
}
