/*
 * A toolbar control for record-maintenance screens. It offers new, delete,
 * first/previous/next/last navigation, search, save, undo, configuration, print and exit buttons.
 * For most buttons it raises a public event when a handler is attached and otherwise drives the
 * AdministradorPersistencia it finds on Loaded among the descendants of the hosting page's or
 * popup's content. The save button doubles as the bar's mode: its TipoBoton is Guardar while a
 * record is being edited and Otro otherwise, and ModificarBarra, ClickGrabar and
 * ValidarBotonGrabarActivo read and switch it. Before the bar leaves an edited record,
 * ValidarBotonGrabarActivo offers to save, and ValidarPantalla checks required fields by
 * reflection before saving.
 */
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Servicios;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls
{
    public partial class BarraBotones : ControlBase
    {
        #region " Variables "

        /// <summary>
        /// Set by ModificarBarra to the mode it was last asked for, whether or not the button
        /// changed. The methods here decide the mode from btnGuardar.TipoBoton, not from this flag.
        /// </summary>
        bool _esGuardar;
        /// <summary>
        /// Custom delete confirmation text. When it is null or empty, EliminarEntidad falls back to
        /// Etiquetas.Eliminar.
        /// </summary>
        string _mensajeEliminar;
        /// <summary>
        /// Manager the bar drives. Loaded sets it to the first descendant whose type is exactly
        /// AdministradorPersistencia, or it can be assigned through PManager. Some paths, such as
        /// GrabarPregunta and btnBuscar_Click, call it without a null check and assume it is set.
        /// </summary>
        AdministradorPersistencia _pManager;
        /// <summary>
        /// Manager that last received the DespuesGrabarEntidad handler in ClickGrabar. Comparing
        /// against it stops the handler from being added again to the same manager.
        /// </summary>
        AdministradorPersistencia _pManagerDespuesGrabar;
        /// <summary>
        /// Button type whose "btn" + name element EnviarFoco selects. The constructor sets it to
        /// Guardar, and ModificarBarra(true) resets it to Guardar.
        /// </summary>
        enumTipoBoton _focoBoton;
        /// <summary>
        /// Button highlighted when the manager raises ResultadoBusqueda. ClickGrabar resets it to
        /// Ninguno.
        /// </summary>
        enumTipoBoton _focoBotonResultadoBusqueda;
        Control _controlAnterior;
        /// <summary>
        /// Ordered button list used by the arrow keys and by SeleccionarBoton. Its order is the
        /// order the constructor adds the buttons.
        /// </summary>
        ListaBotonBarraBotones _items;
        /// <summary>
        /// Name looked up with ObtenerControl to return focus when Tools.teclaNavegacionAnterior
        /// accepts a key, the key is not Up and there is no manager.
        /// </summary>
        string _controlFocoESC;

        #endregion

        #region " Propiedades "

        public bool EsGuardar
        {
            get
            {
                return _esGuardar;
            }
            set
            {
                _esGuardar = value;
            }
        }

        /// <summary>
        /// The category groups this property in the designer's property grid.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string MensajeEliminar
        {
            get
            {
                return _mensajeEliminar;
            }
            set
            {
                _mensajeEliminar = value;
            }
        }

        /// <summary>
        /// Set when NavegarBarraBotones asks the manager for another record, and cleared from a
        /// Tools.TimerUnaSolaVez callback (200) after ObtenerEntidad reports back. While it is
        /// true, ModificarBarra leaves the save button's type, tooltip and FocoBoton unchanged.
        /// </summary>
        bool _estaNavegando = false;

        #endregion

        #region " PropiedadesAdicionales "

        /// <summary>
        /// Hides the configuration, print and exit buttons by default, makes Guardar the initial
        /// focus target, wires the bar's own Loaded, KeyDown and focus handlers, and builds Items.
        /// </summary>
        public BarraBotones()
        {
            InitializeComponent();
            btnConfiguracion.Visibility = System.Windows.Visibility.Collapsed;
            btnImprimir.Visibility = System.Windows.Visibility.Collapsed;
            btnSalir.Visibility = System.Windows.Visibility.Collapsed;
            FocoBoton = enumTipoBoton.Guardar;

            this.Loaded += BarraBotones_Loaded;
            this.KeyDown += BarraBotones_KeyDown;
            this.GotFocus += BarraBotones_GotFocus;
            this.LostFocus += BarraBotones_LostFocus;


            // The arrow keys in BarraBotones_KeyDown walk this sequence. Adding a button at
            // another position changes where Left, Right, Up and Down land.
            Items = new ListaBotonBarraBotones();
            Items.Add(this.btnNuevoSinDatos);
            Items.Add(this.btnNuevoConDatos);
            Items.Add(this.btnEliminar);
            Items.Add(this.btnPrimero);
            Items.Add(this.btnAnterior);
            Items.Add(this.btnSiguiente);
            Items.Add(this.btnUltimo);
            Items.Add(this.btnBuscar);
            Items.Add(this.btnGuardar);
            Items.Add(this.btnDeshacer);
            Items.Add(this.btnConfiguracion);
            Items.Add(this.btnImprimir);
            Items.Add(this.btnSalir);
        }

        /// <summary>
        /// Outside design mode, takes the first manager found under the Page's content, or under
        /// the Popup's content when there is no Page. It then subscribes to the manager's search
        /// and next-key results. On a PaginaBase that is not in Mantenimiento mode, it hides the
        /// editing buttons.
        /// </summary>
        void BarraBotones_Loaded(object sender, RoutedEventArgs e)
        {
            // The Page and Popup lookups run only when not in design mode.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                object content = null;
                if (Page != null)
                {
                    content = Page.Content;
                }
                else if (PopupBase != null)
                {
                    content = PopupBase.Content;
                }

                if (content != null)
                {
                    List<object> listadoControles = Servicios.Navegacion.BuscarHijos(content, new List<object>());
                    foreach (object ctrl in listadoControles)
                    {
                        // Uses an exact type comparison, so a subclass of
                        // AdministradorPersistencia is not picked up.
                        if (ctrl.GetType().Equals(typeof(AdministradorPersistencia)))
                        {
                            PManager = (AdministradorPersistencia)ctrl;
                            // Only the first match is used, in the order
                            // Servicios.Navegacion.BuscarHijos returns the controls.
                            break;
                        }
                    }
                }
            }

            // The handlers are added on every Loaded. If Loaded fires again with the same manager,
            // each result reaches these handlers once per subscription.
            if (PManager != null)
            {
                PManager.ResultadoBusqueda += new EventHandler(PManager_ResultadoBusqueda);
                PManager.ResultadoClaveSiguiente += new EventHandler(PManager_ResultadoClaveSiguiente);
            }

            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (Pbase != null)
                {
                    // A non-maintenance page keeps navigation, search and undo but loses save,
                    // delete, both new buttons and Otro. MostrarBoton ignores any type whose "btn"
                    // + name element is not found.
                    if (!Pbase.Mantenimiento)
                    {
                        this.MostrarBoton(enumTipoBoton.Guardar, false);
                        this.MostrarBoton(enumTipoBoton.Eliminar, false);
                        this.MostrarBoton(enumTipoBoton.NuevoConDatos, false);
                        this.MostrarBoton(enumTipoBoton.NuevoSinDatos, false);
                        this.MostrarBoton(enumTipoBoton.Otro, false);
                    }
                }
            }
        }

        void BarraBotones_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        void BarraBotones_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// If FocoBoton has no element named "btn" + its name, for example Ninguno, nothing is
        /// selected. Otherwise SeleccionarBoton highlights and focuses that button and resets the
        /// rest.
        /// </summary>
        public void EnviarFoco()
        {
            BotonBarraBotones boton = ((BotonBarraBotones)this.FindName("btn" + _focoBoton.ToString()));
            if (boton != null)
            {
                this.SeleccionarBoton(boton.TipoBoton);
            }
        }

        /// <summary>
        /// Handles the key in two independent steps: a "previous" key hands focus back to the form,
        /// then the arrow keys move the highlight across the visible Items.
        /// </summary>
        void BarraBotones_KeyDown(object sender, KeyEventArgs e)
        {
            if (Tools.teclaNavegacionAnterior(e))
            {
                // Up is excluded here so that it only jumps to the first button in the arrow-key
                // step below.
                if (e.Key != Key.Up)
                {
                    if (this.PManager != null)
                    {
                        e.Handled = true;
                        // With a manager, focus returns to the form through
                        // PManager.EnviarFoco(0). Without one, it goes to the control named by
                        // ControlFocoESC.
                        this.PManager.EnviarFoco(0);
                    }
                    else
                    {
                        object CtrlAnterior = this.ObtenerControl(_controlFocoESC);
                        if (CtrlAnterior != null)
                        {
                            // EsUltimoControl is cleared only for the EnviarSiguiente call and
                            // then set to true, whatever it held before.
                            this.EsUltimoControl = false;
                            this.EnviarSiguiente(CtrlAnterior);
                            this.EsUltimoControl = true;
                        }
                    }
                }
            }

            // Starts from the first item whose Seleccionado is true. If no item is selected,
            // nothing moves, but the key is still marked handled. Example: Eliminar (index 2) is
            // selected, Primero (3) is collapsed and Anterior (4) is visible; Right lands on
            // Anterior.
            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Down || e.Key == Key.Up)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Seleccionado)
                    {
                        bool flagMoverse = false;
                        int posiX = 0;
                        switch (e.Key)
                        {
                            case Key.Up://Primero
                                // Jumps to the first visible item. If none is visible, posiX stays
                                // 0 and Items[0] is focused anyway.
                                posiX = 0;
                                for (int i2 = 0; i2 < Items.Count; i2++)
                                {
                                    if (Items[i2].Visibility == System.Windows.Visibility.Visible)
                                    {
                                        posiX = i2;
                                        break;
                                    }
                                }
                                ((Control)Items[posiX]).Focus();
                                this.SeleccionarBoton(Items[posiX].TipoBoton);
                                flagMoverse = true;
                                break;
                            case Key.Left://Anterior
                                // At index 0 Left does nothing. If nothing to the left is visible,
                                // posiX stays i and the current button is refocused.
                                if (i > 0)
                                {
                                    posiX = i;
                                    for (int i2 = i - 1; i2 > -1; i2--)
                                    {
                                        if (Items[i2].Visibility == System.Windows.Visibility.Visible)
                                        {
                                            posiX = i2;
                                            break;
                                        }
                                    }

                                    ((Control)Items[posiX]).Focus();
                                    this.SeleccionarBoton(Items[posiX].TipoBoton);
                                    flagMoverse = true;
                                }
                                break;
                            case Key.Right://Siguiente
                                // At the last index Right does nothing. If nothing to the right is
                                // visible, the current button is refocused.
                                if (i < Items.Count - 1)
                                {
                                    posiX = i;
                                    for (int i2 = i + 1; i2 < Items.Count; i2++)
                                    {
                                        if (Items[i2].Visibility == System.Windows.Visibility.Visible)
                                        {
                                            posiX = i2;
                                            break;
                                        }
                                    }

                                    ((Control)Items[posiX]).Focus();
                                    this.SeleccionarBoton(Items[posiX].TipoBoton);
                                    flagMoverse = true;
                                }
                                break;
                            case Key.Down://Ultimo
                                // Jumps to the last visible item. If none is visible, it falls
                                // back to the last item in the list.
                                posiX = Items.Count - 1;
                                for (int i2 = Items.Count - 1; i2 > -1; i2--)
                                {
                                    if (Items[i2].Visibility == System.Windows.Visibility.Visible)
                                    {
                                        posiX = i2;
                                        break;
                                    }
                                }
                                ((Control)Items[posiX]).Focus();
                                this.SeleccionarBoton(Items[posiX].TipoBoton);
                                flagMoverse = true;
                                break;
                        }
                        // Stopping after the first move keeps one keypress to one step, even when
                        // the newly selected button comes later in Items and would otherwise be
                        // reached again by the loop.
                        if (flagMoverse)
                        {
                            break;
                        }
                    }
                }
                // Marked handled for every arrow key, so bubbling handlers that ignore handled
                // events do not also react to it.
                e.Handled = true;
            }
        }

        #endregion

        #region " Propiedades "
        private PaginaBase Pbase
        {
            get
            {
                // Re-evaluated on every access by walking up from this bar to the nearest
                // PaginaBase.
                return (PaginaBase)AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), this, "");
            }
        }

        private Page Page
        {
            get
            {
                // Casts Parent to Grid, so the bar must sit directly in a Grid. It resolves itself
                // there by Name and then returns the first child of the page's contenido panel as
                // a Page, or null when that panel is empty or there is no PaginaBase.
                PaginaBase Pbase = (PaginaBase)AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), ((Grid)Parent).FindName(Name), "");
                if (Pbase != null)
                {
                    if (Pbase.contenido.Children.Count > 0)
                    {
                        return (Page)Pbase.contenido.Children[0];
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        public Popup PopupBase
        {
            get
            {
                // Nearest enclosing Popup, found with ObtenerPadreBase and re-evaluated on every
                // access.
                return (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this, "");
            }
        }

        public AdministradorPersistencia PManager
        {
            get
            {
                return _pManager;
            }
            set
            {
                this._pManager = value;
            }
        }

        /// <summary>
        /// Obtiene o establece cual opción de la barra tendrá el foco inicialmente
        /// </summary>
        public enumTipoBoton FocoBoton
        {
            get
            {
                return _focoBoton;
            }
            set
            {
                _focoBoton = value;
            }
        }

        public enumTipoBoton FocoBotonResultadoBusqueda
        {
            get
            {
                return _focoBotonResultadoBusqueda;
            }
            set
            {
                _focoBotonResultadoBusqueda = value;
            }
        }

        public Control ControlAnterior
        {
            get
            {
                return this._controlAnterior;
            }
            set
            {
                this._controlAnterior = value;
            }
        }

        public ListaBotonBarraBotones Items
        {
            get
            {
                return this._items;
            }
            set
            {
                // OcultarTodosLosBotones replaces this with an empty list. After that, the arrow
                // keys and SeleccionarBoton no longer see any button.
                this._items = value;
            }
        }

        public string ControlFocoESC
        {
            get
            {
                return this._controlFocoESC;
            }
            set
            {
                this._controlFocoESC = value;
            }
        }
        #endregion

        #region " Eventos "

        /// <summary>
        /// The sender is a bool, not the bar: true from the new-without-data button and false from
        /// the new-with-data button.
        /// </summary>
        public event EventHandler btnNuevo_onClickNormal;

        /// <summary>
        /// The sender is true when raised from EjecutarEventoNuevo, and the manager's sender when
        /// raised from PManager_ResultadoClaveSiguiente.
        /// </summary>
        public event EventHandler btnNuevo_onClick;

        public event EventHandler btnEliminar_onClick;

        /// <summary>
        /// When attached, NavegarBarraBotones raises it with the enumTipoBusquedaEntidad value as
        /// sender instead of loading a record itself.
        /// </summary>
        public event EventHandler Navegacion;

        public event EventHandler ResultadoGrabar;

        public event EventHandler btnImprimir_onClick;

        public event EventHandler btnSalir_onClick;

        /// <summary>
        /// When attached, ClickGrabar raises it instead of validating the screen and calling
        /// PManager.Grabar.
        /// </summary>
        public event EventHandler btnGrabar_onClick;

        /// <summary>
        /// Raised from the DespuesGrabarEntidad handler that ClickGrabar attaches.
        /// ValidarBotonGrabarActivo subscribes to it for a single save.
        /// </summary>
        public event EventHandler btnDespuesGrabar_onClick;

        /// <summary>
        /// Raised by ClickGrabar when the save button is in Otro mode.
        /// </summary>
        public event EventHandler btnOtro_onClick;

        public event EventHandler btnBuscar_onClick;

        public event EventHandler btnConfiguracion_onClick;

        public event EventHandler btnDeshacer_onClick;

        /// <summary>
        /// When attached, it is raised after the delete is confirmed in place of PManager.Eliminar.
        /// </summary>
        public event EventHandler AntesEliminarEntidad;

        /// <summary>
        /// Raised with a null sender right after ClickGrabar when the user answers Si to the save
        /// prompt.
        /// </summary>
        public event EventHandler GrabarAlSalirPantalla;

        public event EventHandler btnPrimero_onClick;

        public event EventHandler btnAnterior_onClick;

        public event EventHandler btnSiguiente_onClick;

        public event EventHandler btnUltimo_onClick;

        #endregion

        #region " Métodos "

        /// <summary>
        /// Focuses the print button and then raises btnImprimir_onClick from a callback passed to
        /// Tools.TimerUnaSolaVez with 200, not directly.
        /// </summary>
        public void Imprimir()
        {
            btnImprimir.Focus();
            Tools.TimerUnaSolaVez(200, (s, a) =>
            {
                if (btnImprimir_onClick != null)
                {
                    btnImprimir_onClick(this, new System.EventArgs());
                }
            });
        }

        /// <summary>
        /// Without a handler, asks for confirmation only when a manager exists and its IdAnterior
        /// is non-null and does not print as "0". With IdAnterior 0, no prompt appears. The answer
        /// goes to GrabarPregunta.
        /// </summary>
        void EliminarEntidad()
        {
            if (btnEliminar_onClick == null)
            {
                if (PManager != null)
                {
                    // OcultarNuevo runs before the id checks, so it runs even when no prompt
                    // follows.
                    PManager.OcultarNuevo();
                    if (PManager.IdAnterior != null)
                    {
                        if (PManager.IdAnterior.ToString() != "0")
                        {
                            btnEliminar.RestablecerBotonFondo();

                            string msg = string.IsNullOrEmpty(MensajeEliminar) ? Etiquetas.Eliminar : MensajeEliminar;

                            CajaAlerta.Mostrar(msg, enumTipoAlerta.question, enumTipoSecuenciaBotones.Aceptar, GrabarPregunta);
                        }
                    }
                }
            }
            else
            {
                btnEliminar_onClick(this, new EventArgs());
            }
        }

        void GrabarPregunta(object ss, EventArgs aa)
        {
            // The alert passes the chosen enumTipoBotonAlerta as sender. Only Si acts; any other
            // answer leaves the record untouched.
            if ((enumTipoBotonAlerta)ss == enumTipoBotonAlerta.Si)
            {
                if (AntesEliminarEntidad == null)
                {
                    PManager.Eliminar();
                }
                else
                {
                    AntesEliminarEntidad(this, new EventArgs());
                }
            }
        }

        public void EjecutarEventoNuevo()
        {
            // The sender is true, matching the convention of btnNuevo_onClickNormal.
            if (btnNuevo_onClick != null)
            {
                btnNuevo_onClick(true, new EventArgs());
            }
        }

        public bool EsModoGuardar()
        {
            // True exactly while the save button is in Guardar mode.
            if (btnGuardar.TipoBoton.Equals(enumTipoBoton.Guardar))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Walks every descendant of the Page or Popup content. For each control whose
        /// EsObligatorio property is true, it stores that control and its TextoObligatorio in the
        /// out parameters, then returns false at the first one that is empty. Returns true when
        /// nothing fails, including when no content is found.
        /// </summary>
        public bool ValidarPantalla(out string mensaje, out ControlBase ctrl)
        {
            ctrl = null;
            // On success, the out parameters still hold the last required control seen, or null
            // and "" when there was none.
            mensaje = "";
            bool valido = true;

            object content = null;
            if (Page != null)
            {
                content = Page.Content;
            }
            else if (PopupBase != null)
            {
                content = PopupBase.Content;
            }


            if (content != null)
            {
                List<object> listadoControles = Servicios.Navegacion.BuscarHijos(content, new List<object>());


                foreach (object ctrl2 in listadoControles)
                {
                    if (ctrl2.GetType().GetProperty("EsObligatorio") != null)
                    {
                        // A control exposing EsObligatorio must also expose TextoObligatorio and
                        // derive from ControlBase, because both are used unconditionally here.
                        if ((bool)ctrl2.GetType().GetProperty("EsObligatorio").GetValue(ctrl2, null))
                        {
                            mensaje = ctrl2.GetType().GetProperty("TextoObligatorio").GetValue(ctrl2, null).ToString();
                            ctrl = (ControlBase)ctrl2;
                            // Matched by the simple type name, so a required control of any other
                            // type, including a subclass, passes without a content check.
                            switch (ctrl2.GetType().Name)
                            {
                                case "CajaTextoContraseña":
                                    CajaTextoContraseña ctTxt = (CajaTextoContraseña)ctrl2;
                                    // Text boxes fail only when empty and Habilitar is true, so
                                    // disabled required fields are skipped.
                                    if (string.IsNullOrEmpty(ctTxt.Text))
                                    {
                                        if (ctTxt.Habilitar)
                                        {
                                            return false;
                                        }
                                    }
                                    break;
                                case "CajaTexto":
                                    CajaTexto ctCt = (CajaTexto)ctrl2;
                                    if (string.IsNullOrEmpty(ctCt.Text))
                                    {
                                        if (ctCt.Habilitar)
                                        {
                                            return false;
                                        }
                                    }
                                    break;
                                case "ctrlFecha":
                                    ctrlFecha ctFec = (ctrlFecha)ctrl2;
                                    // A date counts as empty when it is null or DateTime.MinValue.
                                    // This check ignores Habilitar.
                                    if (ctFec.Fecha == null || (DateTime)ctFec.Fecha == DateTime.MinValue)
                                    {
                                        return false;
                                    }
                                    break;
                                case "ComboText":
                                    ComboText ctBox = (ComboText)ctrl2;
                                    // In writing mode only empty text counts. Otherwise SelectedId
                                    // must also be 0. A combo with EsClave never fails here, and a
                                    // disabled one never fails either.
                                    if (ctBox.ModoEscritura)
                                    {
                                        if (ctBox.Text == "" && !ctBox.EsClave)
                                        {
                                            if (ctBox.Habilitar)
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (ctBox.Text == "" && !ctBox.EsClave && ctBox.SelectedId == 0)
                                        {
                                            if (ctBox.Habilitar)
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            return valido;
        }

        /// <summary>
        /// Ninguno applies the same visibility to every child of stackPanel1, casting each child to
        /// BotonBarraBotones. That branch skips the Mantenimiento rule, so it can show editing
        /// buttons on a non-maintenance page.
        /// </summary>
        public void MostrarBoton(enumTipoBoton boton, bool mostrar = true)
        {
            if (boton != enumTipoBoton.Ninguno)
            {
                BotonBarraBotones btn = ((BotonBarraBotones)this.FindName("btn" + boton.ToString()));
                if (btn != null)
                {
                    if (mostrar)
                    {
                        btn.Visibility = System.Windows.Visibility.Visible;
                        // Showing any of these five editing types is overridden to collapsed when
                        // the PaginaBase is not in Mantenimiento mode.
                        if (boton.Equals(enumTipoBoton.Guardar) || boton.Equals(enumTipoBoton.Eliminar) || boton.Equals(enumTipoBoton.NuevoConDatos) || boton.Equals(enumTipoBoton.NuevoSinDatos) || boton.Equals(enumTipoBoton.Otro))
                        {
                            if (Pbase != null)
                            {
                                if (!Pbase.Mantenimiento)
                                {
                                    btn.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            }
                        }
                    }
                    else
                    {
                        btn.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
            else
            {
                foreach (UIElement btn in stackPanel1.Children)
                {
                    ((BotonBarraBotones)btn).Visibility = mostrar ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }
        }

        public BotonBarraBotones ObtenerBotonBarraBotones(enumTipoBoton tipoBoton)
        {
            // Uses the same "btn" + name lookup as MostrarBoton and returns null when no element
            // has that name.
            return ((BotonBarraBotones)this.FindName("btn" + tipoBoton.ToString()));
        }

        public void OcultarTodosLosBotones()
        {
            // Collapses each listed button and then empties Items. MostrarBoton can still show
            // them by name, but they are not added back to Items.
            foreach (BotonBarraBotones btn in Items)
            {
                btn.Visibility = System.Windows.Visibility.Collapsed;
            }
            Items = new ListaBotonBarraBotones();
        }

        /// <summary>
        /// Resets the search-result focus target and every highlight first. In Guardar mode, it
        /// either raises btnGrabar_onClick or validates the screen and calls PManager.Grabar. In
        /// Otro mode, it raises btnOtro_onClick and sends focus to the manager's key control.
        /// </summary>
        public void ClickGrabar()
        {
            FocoBotonResultadoBusqueda = enumTipoBoton.Ninguno;
            this.SeleccionarBoton(enumTipoBoton.Ninguno);
            if (btnGuardar.TipoBoton.Equals(enumTipoBoton.Guardar))
            {
                if (btnGrabar_onClick == null)
                {
                    string mensaje = "";
                    ControlBase ctrl = null;
                    if (ValidarPantalla(out mensaje, out ctrl))
                    {
                        // A handler is added once per persistence manager. When the save finishes, it
                        // re-enables the bar, raises btnDespuesGrabar_onClick and takes the save
                        // button out of save mode. A page without a manager has nothing to save.
                        if (PManager != null && _pManagerDespuesGrabar != PManager)
                        {
                            _pManagerDespuesGrabar = PManager;
                            PManager.DespuesGrabarEntidad += ((s, a) =>
                            {
                                this.IsEnabled = true;
                                if (btnDespuesGrabar_onClick != null)
                                {
                                    btnDespuesGrabar_onClick(this, new EventArgs());
                                }
                                ModificarBarra(false);
                            });
                        }

                        // Without a manager, a valid screen saves nothing and no after-save event
                        // is raised.
                        if (PManager != null) PManager.Grabar();
                    }
                    else
                    {
                        // On a validation failure, the save button's background is reset and the
                        // bar is re-enabled, the same as the after-save handler does.
                        btnGuardar.RestablecerBotonFondo();
                        this.IsEnabled = true;
                        var tabParent = (System.Windows.Controls.TabControl)null;
                        // The alert's callback runs after it is closed. It selects the TabItem
                        // containing the failing control, then requests focus through
                        // Tools.TimerUnaSolaVez with 1 instead of immediately.
                        CajaAlerta.Mostrar(!string.IsNullOrEmpty(mensaje) ? mensaje : "Existe un control obligatorio y no tiene configurado el mensaje, PROGRAMADOR FAVOR DE REVISAR", enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, delegate(object ss, EventArgs aa)
                        {
                            var pTab = (System.Windows.Controls.TabItem)AdministradorPersistencia.ObtenerPadre(typeof(System.Windows.Controls.TabItem), ctrl, "");
                            if (pTab != null)
                            {
                                if (!pTab.IsSelected)
                                {
                                    if (pTab.Parent.GetType() == typeof(System.Windows.Controls.TabControl))
                                    {
                                        tabParent = (TabControl)pTab.Parent;
                                    }
                                    pTab.IsSelected = true;
                                }
                            }
                            Tools.TimerUnaSolaVez(1, (ss2, aa2) =>
                            {
                                ctrl.Focus();
                            });

                        }
                        );
                    }
                }
                else
                {
                    btnGrabar_onClick(this, new EventArgs());
                }

            }
            else
            {
                if (btnOtro_onClick != null)
                {
                    btnOtro_onClick(this, new EventArgs());
                }
                if (PManager != null)
                {
                    // In Otro mode the save button acts as "another record", and focus goes back
                    // to the key control.
                    PManager.EnviarFocoClave(null);
                }
            }
        }

        /// <summary>
        /// Toggles the save button between Guardar ("Grabar registro") and Otro ("Otro registro")
        /// only when the bar and the save button are visible and no navigation is in progress.
        /// EsGuardar is stored regardless. Example: ModificarBarra(true) during navigation sets
        /// EsGuardar to true but leaves the button in its current mode.
        /// </summary>
        public void ModificarBarra(bool esGuardar)
        {
            EsGuardar = esGuardar;
            if (btnGuardar != null)
            {
                if (this.Visibility.Equals(Visibility.Visible))
                {
                    if (btnGuardar.Visibility.Equals(Visibility.Visible))
                    {
                        if (!_estaNavegando)
                        {
                            if (esGuardar)
                            {
                                // Only entering save mode changes FocoBoton. ModificarBarra(false)
                                // leaves the previous focus target.
                                this.FocoBoton = enumTipoBoton.Guardar;
                            }
                            btnGuardar.TipoBoton = (esGuardar ? enumTipoBoton.Guardar : enumTipoBoton.Otro);
                            btnGuardar.Tooltip = esGuardar ? "Grabar registro" : "Otro registro";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a Navegacion handler, it first lets ValidarBotonGrabarActivo offer to save.
        /// Unless the user cancels, it loads the first, previous, next or last entity relative to
        /// PManager.IdAnterior.
        /// </summary>
        void NavegarBarraBotones(enumTipoBusquedaEntidad tipo)
        {
            if (Navegacion == null)
            {
                ValidarBotonGrabarActivo((s, a) =>
                {
                    if (!((enumTipoBotonAlerta)s).Equals(enumTipoBotonAlerta.Cancelar))
                    {
                        this.PManager.OcultarNuevo();
                        // Set before ObtenerEntidad so that any ModificarBarra call while the
                        // record loads leaves the save button as it is.
                        _estaNavegando = true;
                        this.PManager.ObtenerEntidad(tipo, this.PManager.IdAnterior, "", null, (sen, args) =>
                        {
                            Tools.TimerUnaSolaVez(200, (ss, aa) =>
                            {
                                _estaNavegando = false;
                            });
                        });
                    }
                });

            }
            else
            {
                Navegacion(tipo, new System.EventArgs());
            }
        }

        /// <summary>
        /// When btnSalir_onClick is attached, it is raised and the callback is not called.
        /// Otherwise the callback runs directly.
        /// </summary>
        public void ValidarSalir(EventHandler callback)
        {
            if (btnSalir_onClick != null)
            {
                btnSalir_onClick(this, new System.EventArgs());
            }
            else
            {
                if (callback != null)
                {
                    callback(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Runs only after the save prompt, unless the user cancels. It then creates the record,
        /// shows the new-record state, asks for the next key and, from a Tools.TimerUnaSolaVez
        /// callback (100), rebinds the form and writes the key into the key control.
        /// </summary>
        public void FuncionNuevo(bool limpiandoDatos)
        {
            ValidarBotonGrabarActivo((ss, aa) =>
            {
                if (!((enumTipoBotonAlerta)ss).Equals(enumTipoBotonAlerta.Cancelar))
                {
                    this.SeleccionarBoton(enumTipoBoton.Ninguno);
                    if (PManager != null)
                    {
                        // Only the new-with-data variant (limpiandoDatos false) switches the bar
                        // to save mode here.
                        if (!limpiandoDatos)
                        {
                            ModificarBarra(true);
                        }

                        PManager.NuevoRegistro(limpiandoDatos, delegate (object s, EventArgs a)
                        {
                            PManager.MostrarNuevo();
                            PManager.BuscarSiguienteClave(limpiandoDatos, true, (c, x) =>
                            {
                                Tools.TimerUnaSolaVez(100, (se, ar) =>
                                {
                                    ((FrameworkElement)PManager.ObtenerLayoutRoot()).DataContext = null;
                                    ((FrameworkElement)PManager.ObtenerLayoutRoot()).DataContext = PManager.Entidad;
                                    if (PManager.ControlClave != null)
                                    {
                                        object ctrl = ((FrameworkElement)PManager.ObtenerLayoutRoot()).FindName(PManager.ControlClave);
                                        if (ctrl != null)
                                        {
                                            // Needs PropiedadClave to name a property of Entidad
                                            // whose value is non-null, and the key control to have
                                            // a Text property.
                                            Tools.SetearValorPropiedad("Text", ctrl, PManager.Entidad.GetType().GetProperty(PManager.PropiedadClave).GetValue(PManager.Entidad, null).ToString());
                                        }
                                    }
                                });
                            });
                        }
                        );
                    }
                }
            });


        }

        /// <summary>
        /// Matches by TipoBoton, not by element name. While the save button is in Otro mode,
        /// SeleccionarBoton(Guardar) highlights nothing and SeleccionarBoton(Otro) highlights the
        /// save button. Ninguno resets every button.
        /// </summary>
        public void SeleccionarBoton(enumTipoBoton tipoBoton)
        {
            foreach (BotonBarraBotones boton in Items)
            {
                if (boton.TipoBoton != tipoBoton)
                {
                    boton.RestablecerBotonFondo();
                }
                else
                {
                    boton.MostrarImagenBoton();
                    boton.Focus();
                }
            }
        }

        /// <summary>
        /// Leaves save mode, hides the new-record state and reloads the entity with
        /// BuscarEntidadPorId(null, ...). It then raises the manager's undo event with the reloaded
        /// entity. Without a manager, the callback is never called.
        /// </summary>
        public void Deshacer(bool enviarFoco = false, EventHandler callback = null)
        {
            ModificarBarra(false);
            if (PManager != null)
            {
                PManager.OcultarNuevo();
                PManager.BuscarEntidadPorId(null, enviarFoco, delegate (object s, EventArgs a)
                {
                    PManager.LanzarEventoDeshacer(PManager.Entidad);
                    if (callback != null)
                    {
                        callback(this, new EventArgs());
                    }
                });
            }
        }

        void PManager_ResultadoBusqueda(object sender, EventArgs e)
        {
            // Highlights and focuses the button chosen by FocoBotonResultadoBusqueda, which
            // ClickGrabar resets to Ninguno.
            SeleccionarBoton(FocoBotonResultadoBusqueda);
        }

        void PManager_ResultadoClaveSiguiente(object sender, EventArgs e)
        {
            // Focus goes back to the form through the manager before the host's new-record handler
            // runs.
            PManager.EnviarFoco(100);

            if (btnNuevo_onClick != null)
            {
                btnNuevo_onClick(sender, new EventArgs());
            }

        }

        /// <summary>
        /// In Guardar mode, calls callback2 with a null sender and then asks Si/No/Cancelar.
        /// Outside Guardar mode, it sets the button to Otro and calls callback(Si) at once, without
        /// the prompt or callback2. Callers treat every answer except Cancelar as permission to go
        /// on.
        /// </summary>
        public void ValidarBotonGrabarActivo(EventHandler callback, EventHandler callback2 = null)
        {
            if (btnGuardar.TipoBoton.Equals(enumTipoBoton.Guardar))
            {
                if (callback2 != null)
                {
                    callback2(null, new EventArgs());
                }
                CajaAlerta.Mostrar(Etiquetas.deseaGuardar, enumTipoAlerta.question, enumTipoSecuenciaBotones.SiNoCancelar, delegate (object ss, EventArgs aa)
                {
                    switch ((enumTipoBotonAlerta)ss)
                    {
                        case enumTipoBotonAlerta.Si:
                            string mensajeSi;
                            ControlBase ctrlSi;
                            // Decided before saving: true when a btnGrabar_onClick handler does
                            // the saving (ValidarPantalla is then skipped by short-circuit), or
                            // when the screen passes validation.
                            bool grabara = btnGrabar_onClick != null || ValidarPantalla(out mensajeSi, out ctrlSi);
                            EventHandler despuesGrabar = null;
                            // Declared null first so the delegate can unsubscribe itself, making
                            // it run for one save only.
                            despuesGrabar = delegate (object s, EventArgs a)
                            {
                                btnDespuesGrabar_onClick -= despuesGrabar;
                                if (callback != null)
                                {
                                    callback(enumTipoBotonAlerta.Si, new EventArgs());
                                }
                            };
                            btnDespuesGrabar_onClick += despuesGrabar;
                            // The callback runs only when btnDespuesGrabar_onClick is raised,
                            // which this class does from the DespuesGrabarEntidad handler that
                            // ClickGrabar attaches.
                            ClickGrabar();
                            if (GrabarAlSalirPantalla != null)
                            {
                                GrabarAlSalirPantalla(null, new System.EventArgs());
                            }
                            if (grabara)
                            {
                                ModificarBarra(false);
                            }
                            else
                            {
                                // If validation failed, ClickGrabar has already shown its alert.
                                // Removing the handler means the pending action never runs.
                                btnDespuesGrabar_onClick -= despuesGrabar;
                            }
                            break;
                        case enumTipoBotonAlerta.No:
                            // Answering No discards edit mode without saving and lets the action
                            // continue.
                            this.btnGuardar.TipoBoton = enumTipoBoton.Otro;
                            if (callback != null)
                            {
                                callback(enumTipoBotonAlerta.No, new EventArgs());
                            }
                            break;
                        case enumTipoBotonAlerta.Cancelar:
                            if (callback != null)
                            {
                                callback(enumTipoBotonAlerta.Cancelar, new EventArgs());
                            }
                            break;
                    }
                });
            }
            else
            {
                this.btnGuardar.TipoBoton = enumTipoBoton.Otro;
                if (callback != null)
                {
                    callback(enumTipoBotonAlerta.Si, new EventArgs());
                }
            }
        }
        #endregion

        #region " Eventos Principales "

        /// <summary>
        /// Without a handler, calls FuncionNuevo(true). With a handler, the save prompt runs first
        /// and the handler is raised unless the user cancels.
        /// </summary>
        private void btnNuevoSinDatos_Click(object sender, EventArgs e)
        {
            if (btnNuevo_onClickNormal == null)
            {
                this.FuncionNuevo(true);
            }
            else
            {
                ValidarBotonGrabarActivo(delegate (object ss, EventArgs aa)
                {
                    if (!((enumTipoBotonAlerta)ss).Equals(enumTipoBotonAlerta.Cancelar))
                    {
                        btnNuevo_onClickNormal(true, new EventArgs());
                    }
                });
            }
        }

        private void btnNuevoConDatos_Click(object sender, EventArgs e)
        {
            if (btnNuevo_onClickNormal == null)
            {
                this.FuncionNuevo(false);
            }
            else
            {
                // Unlike the new-without-data button, this path raises the handler without the
                // save prompt.
                btnNuevo_onClickNormal(false, new EventArgs());
            }
        }

        private void btnEliminar_Click(object sender, EventArgs e)
        {
            this.EliminarEntidad();
        }

        private void btnPrimero_Click(object sender, EventArgs e)
        {
            if (btnPrimero_onClick == null)
            {
                this.NavegarBarraBotones(enumTipoBusquedaEntidad.Primera);
            }
            else
            {
                btnPrimero_onClick(this, new System.EventArgs());
            }
        }

        private void btnAnterior_Click(object sender, EventArgs e)
        {
            if (btnAnterior_onClick == null)
            {
                this.NavegarBarraBotones(enumTipoBusquedaEntidad.Anterior);
            }
            else
            {
                btnAnterior_onClick(this, new System.EventArgs());
            }
        }

        private void btnSiguiente_Click(object sender, EventArgs e)
        {
            if (btnSiguiente_onClick == null)
            {
                this.NavegarBarraBotones(enumTipoBusquedaEntidad.Siguiente);
            }
            else
            {
                btnSiguiente_onClick(this, new System.EventArgs());
            }
        }

        private void btnUltimo_Click(object sender, EventArgs e)
        {
            if (btnUltimo_onClick == null)
            {
                this.NavegarBarraBotones(enumTipoBusquedaEntidad.Ultima);
            }
            else
            {
                btnUltimo_onClick(this, new System.EventArgs());
            }
        }

        private void btnBuscar_Click(object sender, EventArgs e)
        {
            if (btnBuscar_onClick == null)
            {
                this.btnBuscar.RestablecerBotonFondo();
                // Without a handler, this path needs PManager to be set.
                PManager.ObtenerBusquedaGenerica();
            }
            else
            {
                btnBuscar_onClick(this, new EventArgs());
            }
        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            this.ClickGrabar();
        }

        private void btnDeshacer_Click(object sender, EventArgs e)
        {
            if (btnDeshacer_onClick == null)
            {
                this.Deshacer();
            }
            else
            {
                btnDeshacer_onClick(this, new EventArgs());
            }
        }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            Imprimir();
        }

        private void btnSalir_Click(object sender, EventArgs e)
        {
            // Has no default action, so nothing happens without a handler.
            if (btnSalir_onClick != null)
            {
                btnSalir_onClick(this, new System.EventArgs());
            }
        }

        private void btnConfiguracion_Click(object sender, EventArgs e)
        {
            // Like exit, configuration does nothing without a handler.
            if (btnConfiguracion_onClick != null)
            {
                btnConfiguracion_onClick(this, new EventArgs());
            }
        }

        #endregion
    }
}
