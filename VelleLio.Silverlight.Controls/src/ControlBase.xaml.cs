using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Servicios;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    public partial class ControlBase : UserControl
    {
        //Constructor
        private bool _cargado = false;
        /// <summary>
        /// Defaults: not required, not first, help text "Ayuda", navigation allowed, and the field
        /// counts as modifying the record.
        /// </summary>
        public ControlBase()
        {
            InitializeComponent();
            _propiedadMapeo = "";
            _esObligatorio = false;
            _textoObligatorio = "";
            _esPrimerControl = false;
            _textoAyuda = "Ayuda";
            _cancelarNavegacion = false;
            _modificaRegistro = true;
            this.KeyDown += new System.Windows.Input.KeyEventHandler(ControlBase_KeyDown);
        }

        /// <summary>
        /// F8 opens the help editor for this control. It is skipped on the help editor's own text
        /// box, so it cannot open itself. Ctrl+key shortcuts go to the host page, or else to the
        /// host popup.
        /// </summary>
        private void ControlBase_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.F8)) 
            {
                if (!this.Name.Equals("txtEditorAyudaControl"))
                    new ctrlCapturaAyuda(this).Show();
            }
            if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                if (this.PaginaBase != null)
                    this.PaginaBase.EjecutarTeclaRapida(e);
                else if (PopupBase != null)
                    PopupBase.EjecutarTeclaRapida(e);
            }
        }


        #region "Eventos"
        /// <summary>
        /// The order of raising is AntesOnControlAdelante / AntesEnviarSiguiente (raised by derived
        /// controls through the Lanzar methods), then the focus move, then OnControlAdelante or
        /// OnControlAtras.
        /// </summary>
        public event EventHandler AntesEnviarSiguiente;//Se lanza antes de enviar el foco al siguiente control
        public event EventHandler OnControlAtras;//Se lanza después de enviar el foco al control anterior
        public event EventHandler OnControlAdelante;//Se lanza después de enviar el foco al siguiente control
        public event EventHandler AntesOnControlAdelante;//Se lanza antes de enviar el foco al siguiente control
        #endregion

        public bool Cargado
        {
            get { return this._cargado; }
            set { this._cargado = value; }
        }

        private string _propiedadFiltroReporte;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public string PropiedadFiltroReporte
        {
            get { return this._propiedadFiltroReporte; }
            set { this._propiedadFiltroReporte = value; }
        }

        private Control _controlSiguiente;
        public Control ControlSiguiente
        {
            get { return this._controlSiguiente; }
            set { this._controlSiguiente = value; }
        }

        /// <summary>
        /// Propiedad que retorna la página principal donde se aloja el control
        /// </summary>
        public Page Principal
        {
            // The host page is looked up on every access, not cached. It is null until the control
            // is in the visual tree.
            get { return (Page)AdministradorPersistencia.ObtenerPaginaPrincipal(this); }
        }

        /// <summary>
        /// Propiedad que retorna la pagina en la que se aloja en control
        /// </summary>
        public PaginaBase PaginaBase
        {
            get
            {
                return (PaginaBase)AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), this, "");
            }
        }

        /// <summary>
        /// Propiedad que retorna la pagina en la que se aloja en control
        /// </summary>
        public Popup PopupBase
        {
            get
            {
                // Popup is found with ObtenerPadreBase, while the page uses ObtenerPadre. This
                // means a popup is matched through its base type.
                return (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this, "");
            }
        }

        private bool _navegarSiguiente = false;
        public bool NavegarSiguiente
        {
            get { return this._navegarSiguiente; }
            set { this._navegarSiguiente = value; }
        }

        private object _valorAnterior;
        public object ValorAnterior
        {
            get { return this._valorAnterior; }
            set { this._valorAnterior = value; }
        }

        private Control _controlAnterior;
        public Control ControlAnterior
        {
            get { return this._controlAnterior; }
            set { this._controlAnterior = value; }
        }

        private string _propiedadMapeo;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public string PropiedadMapeo
        {
            get { return this._propiedadMapeo; }
            set { this._propiedadMapeo = value; }
        }

        private bool _esObligatorio;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public bool EsObligatorio
        {
            get { return this._esObligatorio; }
            set { this._esObligatorio = value; }
        }

        private bool _esPrimerControlEditor;
        public bool EsPrimerControlEditor
        {
            get { return this._esPrimerControlEditor; }
            set { this._esPrimerControlEditor = value; }
        }

        private bool _esPrimerControl;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public bool EsPrimerControl
        {
            get { return this._esPrimerControl; }
            set { this._esPrimerControl = value; }
        }

        private bool _esUltimoControl;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public bool EsUltimoControl
        {
            get { return this._esUltimoControl; }
            set { this._esUltimoControl = value; }
        }

        private bool _esUltimoControlEditor;
        public bool EsUltimoControlEditor
        {
            get { return this._esUltimoControlEditor; }
            set { this._esUltimoControlEditor = value; }
        }

        //Texto que se mostrará en el control si está establecido como obligatorio
        private string _textoObligatorio;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public string TextoObligatorio
        {
            get { return this._textoObligatorio; }
            set { this._textoObligatorio = value; }
        }

        //Texto que se le pasará al control de ayuda
        private string _textoAyuda;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public string TextoAyuda
        {
            get { return this._textoAyuda; }
            set { this._textoAyuda = value; }
        }

        private bool _cancelarNavegacion;
        [System.ComponentModel.Category("Propiedades VELLELIO")]
        public bool CancelarNavegacion
        {
            get { return this._cancelarNavegacion; }
            set { this._cancelarNavegacion = value; }
        }

        private bool _modificaRegistro;
        public bool ModificaRegistro
        {
            get { return this._modificaRegistro; }
            set { this._modificaRegistro = value; }
        }

        /// <summary>
        /// Método que devuelve el control que se establecerá el foco cuando se presione la tecla TAB
        /// </summary>
        /// <param name="controles">Lista de controles</param>
        /// <returns>Control que se establerá con el foco</returns>
        public object ObtenerControlFocoTab(List<object> controles)
        {
            // This returns the first enabled control, in list order, whose exact type is one of
            // the listed input types. Derived types do not match. The result is null when none
            // qualifies or the list is empty.
            object controlFoco = null;
            bool enabled;
            Type tipoControl;
            foreach (Object control in controles)
            {
                // Objects without an IsEnabled property are skipped instead of failing.
                if (control.GetType().GetProperty("IsEnabled") != null)
                {
                    enabled = (bool)control.GetType().GetProperty("IsEnabled").GetValue(control, null);
                    if (enabled)
                    {
                        tipoControl = control.GetType();
                        if (tipoControl.Equals(typeof(ComboText)) || tipoControl.Equals(typeof(CajaTexto)) || tipoControl.Equals(typeof(CajaTextoContraseña)) || tipoControl.Equals(typeof(ctrlFecha)) || tipoControl.Equals(typeof(CajaCheck)) || tipoControl.Equals(typeof(ctrlLista)))
                        {
                            controlFoco = control;
                            break;
                        }
                    }
                }
            }
            return controlFoco;
        }

        public void LanzarAntesEnviarSiguiente()
        {
            if (AntesEnviarSiguiente != null)
                AntesEnviarSiguiente(this, new EventArgs());
        }

        public void LanzarAntesOnControlAdelante()
        {
            if (AntesOnControlAdelante != null)
                AntesOnControlAdelante(this, new EventArgs());
        }

        public void LanzarOnControlAdelante()
        {
            if (OnControlAdelante != null)
                OnControlAdelante(this, new EventArgs());
        }

        //Método recursivo para mover el foco al siguiente control de la página. Se llama en los controles que sean de
        //tipo input, por ejemplo: CajaTexto, CajaTextoContraseña, ComboText, ctrlFecha, ctrlTablas, ctrlInformes
        public void EnviarSiguiente(object control)
        {
            // Forward navigation along the ControlSiguiente chain. A disabled or hidden target is
            // skipped by recursing into its own ControlSiguiente. The chain must end, either at a
            // control with no next or at a visible enabled one, or this recursion does not stop.
            if (control != null && !EsUltimoControl)
            {
                Control controlAux = (Control)control;
                if (controlAux.IsEnabled && controlAux.Visibility == Visibility.Visible)
                {
                    //SI EL CONTROL AL QUE SE LE PONE EL FOCO NO ES ULTIMO, SE LE PONE EL FOCO AL SIGUIENTE CONTROL

                    #region "Seleccionar el TabItem correspondiente"
                    TabItem tabItem = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), control, "");
                    TabItem tabItemControlActual = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), this, "");//Se recupera para seleccionar el tabItem correspondiente
                    TabControl tabControl = (TabControl)AdministradorPersistencia.ObtenerPadre(typeof(TabControl), control, "");
                    if (tabItemControlActual != null)
                    {
                        // A tab item under the main tab panel "tabPanelPrincipal" does not count
                        // as the current control's tab. This lets the next branch pick the first
                        // field of the selected inner tab.
                        if (((TabControl)tabItemControlActual.Parent).Name.Equals("tabPanelPrincipal"))
                            tabItemControlActual = null;
                    }
                    // When the current control is outside an inner tab, the target is replaced by
                    // the first input found in the tab control's selected item. If none qualifies,
                    // control becomes null and no focus is set.
                    if (tabControl != null && tabItemControlActual == null)
                    {
                        List<object> controles = new List<object>();
                        controles = Servicios.Navegacion.BuscarHijos(((TabItem)tabControl.SelectedItem).Content, controles);
                        if (controles.Count > 0)
                        {
                            control = ObtenerControlFocoTab(controles);
                            controlAux = (Control)control;
                        }
                    }
                    else if (tabItemControlActual != null && tabItem != null)
                    {
                        // Switching tabs happens only when the target lives in a different tab
                        // item than the current control.
                        if (tabItemControlActual != tabItem)
                            tabItem.IsSelected = true;
                    }
                    #endregion

                    if (control != null)
                    {
                        // UpdateLayout makes a newly selected tab realise its content before focus
                        // is set on it.
                        controlAux.UpdateLayout();
                        //Cuando seleccionamos un registro y carga mediante su setter nos establece el foco en el control de la ventana. Por eso lo establecemos en su formato tab
                        if (control.GetType().GetMethod("Foco") != null)
                        {
                            if (control.GetType().FullName == "VelleLio.Silverlight.Controls.ComboText")
                            {
                                // Controls with a Foco(int) method are focused through it with
                                // argument 1. The comment above says it does this in tab form,
                                // because loading a record otherwise moves focus to the window's
                                // control.
                                control.GetType().GetMethod("Foco").Invoke(controlAux, new object[] { 1 });
                                // After 150 ms, a required combo that is not a key or sub-key and
                                // holds exactly one item selects it automatically. The delay lets
                                // the focus and list load settle first.
                                Tools.TimerUnaSolaVez(150, delegate(object s, EventArgs a) { if (((ComboText)control).Count == 1 && ((ComboText)control).EsObligatorio && !((ComboText)control).EsClave && !((ComboText)control).EsSubClave) ((ComboText)control).SeleccionarPrimerItem(); });
                            }
                            else
                                control.GetType().GetMethod("Foco").Invoke(controlAux, new object[] { 1 });
                        }
                        else
                            controlAux.Focus();
                        //Si es de tipo ctrlLista, seleccionamos el primer elemento de la lista
                        NavegarLista(control, Controls.Core.TipoNavegacion.Adelante);
                    }
                }
                else
                {
                    // A target without a ControlSiguiente property ends navigation silently.
                    // OnControlAdelante is not raised in that case.
                    if (control.GetType().GetProperty("ControlSiguiente") != null)
                    {
                        EnviarSiguiente(control.GetType().GetProperty("ControlSiguiente").GetValue(control, null));
                        return;
                    }

                }
            }
            else if (EsUltimoControl)
            {
                //SI EL CONTROL AL QUE SE LE PONE EL FOCO ES ULTIMO, SE LE PONE EL FOCO A LA BARRA DE BOTONES
                Popup popUpPadre = (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this.Parent, "");
                BarraBotones barraBotones = null;
                if (popUpPadre != null)
                {
                    barraBotones = popUpPadre.ObtenerBarraBotones();
                    if (barraBotones != null)
                    {
                        barraBotones.EnviarFoco();
                        Tools.TimerUnaSolaVez(150, delegate(object s, EventArgs a) { barraBotones.EnviarFoco(); });
                    }
                }
                else if (this.PaginaBase != null)
                {
                    barraBotones = this.PaginaBase.ObtenerBarraBotones();
                    if (barraBotones != null)
                    {
                        barraBotones.EnviarFoco();
                        Tools.TimerUnaSolaVez(150, delegate(object s, EventArgs a) { barraBotones.EnviarFoco(); });
                    }
                }
            }
            if (OnControlAdelante != null)
                OnControlAdelante(this, new EventArgs());
        }

        /// <summary>
        /// Going back first restores the field's previous value. If the value changed, it returns
        /// without moving focus and without raising OnControlAtras, so the first "back" undoes the
        /// edit and the second one moves. ValorAnterior must be non-null for the text and date
        /// cases.
        /// </summary>
        public void EnviarAnterior(object control)
        {
            switch (this.GetType().Name)
            {
                case "CajaTexto":
                    //Si en vez de un número se guarda un texto vacío, se establece un 0 en el control que
                    //recibirá el foco y el valor de la variable global se establece en 0. Esto se hace porque si
                    //cuando se recupera se guarda en la variable global un texto vacio y se vuelve a atrás, el control se deja
                    //en blanco y el valor de la variable sigue siendo un texto vacio
                    if (((CajaTexto)this).TipoDato.Equals(enumTipoDato.Numerico) || ((CajaTexto)this).TipoDato.Equals(enumTipoDato.NumericoSinPunto))
                    {
                        if (String.IsNullOrEmpty(ValorAnterior.ToString()))
                        {
                            ValorAnterior = "0";
                        }
                    }
                    if (!ValorAnterior.Equals(((CajaTexto)this).Text))
                    {
                        ((CajaTexto)this).Text = ValorAnterior.ToString();
                        return;
                    }
                    break;
                case "CajaTextoContraseña":
                    if (!ValorAnterior.Equals(((CajaTextoContraseña)this).Text))
                    {
                        ((CajaTextoContraseña)this).Text = ValorAnterior.ToString();
                        return;
                    }
                    break;
                case "ctrlFecha":
                    // An empty previous date becomes the empty mask "__/__/____". This way an
                    // unedited blank date compares equal and focus moves on.
                    if (ValorAnterior.ToString() == "")
                    {
                        ValorAnterior = "__/__/____";
                    }
                    if (!ValorAnterior.Equals(((ctrlFecha)this).Text))
                    {
                        ((ctrlFecha)this).Text = ValorAnterior.ToString();
                        return;
                    }
                    break;
                case "ComboText":
                    ComboText control2 = (ComboText)this;
                    if (ValorAnterior.ToString() != control2.Text)
                    {
                        // Filtering is turned off so that restoring the text does not refilter the
                        // list.
                        control2.Filtrar = false;
                        if (control2.TipoDato.Equals(enumTipoDato.Alfanumerico))
                        {
                            control2.SelectByProperty(control2.CampoMostrarPropiedad, ValorAnterior.ToString(), true);
                            // If the previous display text matches no item, the saved value is
                            // cleared to "".
                            if (control2.SelectedId == 0)
                                ValorAnterior = "";
                        }
                        else if (control2.TipoDato.Equals(enumTipoDato.Numerico))
                        {
                            if (ValorAnterior != null)
                                control2.Text = ValorAnterior.ToString();
                        }
                        return;
                    }
                    break;
            }
            // Backward navigation along ControlAnterior. A disabled or hidden target is skipped by
            // recursion. Unlike forward navigation, every target must have a ControlAnterior
            // property.
            if (control != null && !EsPrimerControl)
            {
                Control controlAux = (Control)control;
                if (controlAux.IsEnabled && controlAux.Visibility == Visibility.Visible)
                {
                    //SI EL CONTROL AL QUE SE LE PONE EL FOCO NO ES PRIMERO, SE LE PONE EL FOCO AL ANTERIOR CONTROL
                    //Seleccionamos el tabItem en el que está alojado el control
                    TabItem tabItem = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), control, "");
                    if (tabItem != null)
                    {
                        // The target's tab is always selected, even when it is already current.
                        tabItem.IsSelected = true;
                    }
                    controlAux.UpdateLayout();
                    //Cuando seleccionamos un registro y carga mediante su setter nos establece el foco en el control de la ventana. Por eso lo establecemos en su formato tab
                    if (!control.GetType().Equals(typeof(ctrlLista)))
                    {
                        if (controlAux.GetType().GetMethod("Foco") != null)
                            controlAux.GetType().GetMethod("Foco").Invoke(controlAux, new object[] { 1 });
                        else
                            controlAux.Focus();
                    }
                    //Si es de tipo ctrlLista, seleccionamos el primer elemento de la lista
                    NavegarLista(control, Controls.Core.TipoNavegacion.Atras);
                }
                else
                {
                    //Recursividad
                    EnviarAnterior(control.GetType().GetProperty("ControlAnterior").GetValue(control, null));
                    return;
                }
            }
            else if (EsPrimerControl)
            {
                Popup popUpPadre = (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this.Parent, "");
                if (popUpPadre != null)
                {
                    //SI EL CONTROL AL QUE SE LE PONE EL FOCO ES PRIMERO, SE CERRARÁ EL POPUP O SE NAVEGARÁ A LA PÁGINA ANTERIOR
                    popUpPadre.Close();
                }
                else if (this.PaginaBase != null)
                {
                    //Si se pulsa sobre el primer control de una página, se navega a la página anterior
                    this.PaginaBase.NavegarTabAnterior();
                }
                else
                {
                    UserControl ventana = (UserControl)AdministradorPersistencia.ObtenerClaseBase("CerrarVentana", this.Parent);
                    if (ventana != null)
                    {
                        //SI EL CONTROL AL QUE SE LE PONE EL FOCO ES PRIMERO, SE CERRARÁ LA VENTANA
                        ventana.GetType().GetMethod("CerrarVentana").Invoke(ventana, new object[] { });
                    }
                }
            }
            if (OnControlAtras != null)
                OnControlAtras(this, new EventArgs());
        }

        /// <summary>
        /// Only ctrlLista is affected. Going forward selects item 0. Going back selects the last
        /// item when the list is in the same tab as this control, and item 0 otherwise. An empty
        /// list is passed over in the same direction.
        /// </summary>
        private void NavegarLista(object control, Controls.Core.TipoNavegacion tipoNavegacion)
        {
            if (control.GetType().Equals(typeof(ctrlLista)))
            {
                if (((ctrlLista)control).Items.Count > 0)
                {
                    if (tipoNavegacion.Equals(Controls.Core.TipoNavegacion.Atras))
                    {
                        TabItem tabItem = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), control, "");
                        TabItem tabItemControlActual = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), this, "");//Se recupera para seleccionar el tabItem correspondiente
                        if (tabItem == tabItemControlActual)//Seleccionamos el último elemento de la lista en caso de venir hacia atrás
                            ((ctrlLista)control).SelectedIndex = ((ctrlLista)control).Items.Count - 1;
                        else//Seleccionamos el primer elemento de la lista en caso de venir hacia atrás
                            ((ctrlLista)control).SelectedIndex = 0;

                        ((ctrlLista)control).UpdateLayout();
                        // The container exists only after the UpdateLayout above has realised it.
                        // It can still be null when virtualised, so focus is skipped then.
                        ListBoxItem item = (ListBoxItem)((ctrlLista)control).ItemContainerGenerator.ContainerFromItem(((ctrlLista)control).SelectedItem);
                        if (item != null)
                        {
                            item.Focus();
                        }
                    }
                    else//Seleccionamos el primer elemento de la lista en caso de venir hacia adelante
                        ((ctrlLista)control).SelectedIndex = 0;
                }
                else
                {
                    //SI LA LISTA ESTÁ VACIA, NAVEGAREMOS HACIA EL SIGUIENTE
                    if (tipoNavegacion.Equals(Controls.Core.TipoNavegacion.Adelante))
                        ((ctrlLista)control).EnviarSiguiente(((ctrlLista)control).ControlSiguiente);
                    else
                        ((ctrlLista)control).EnviarAnterior(((ctrlLista)control).ControlAnterior);
                }
            }
        }

        /// <summary>
        /// Only these four types are checked; any other type always passes. On failure an alert
        /// shows TextoObligatorio, and 100 ms after it closes focus returns to this control.
        /// </summary>
        public bool ValidarObligatorio()
        {
            bool ok = true;
            switch (this.GetType().Name)
            {
                case "CajaTextoContraseña":
                    if (String.IsNullOrEmpty(this.GetType().GetProperty("Text").GetValue(this, null).ToString()))
                    {
                        ok = false;
                    }
                    break;
                case "CajaTexto":
                    if (String.IsNullOrEmpty(this.GetType().GetProperty("Text").GetValue(this, null).ToString()))
                    {
                        ok = false;
                    }
                    break;
                case "ctrlFecha":
                    if (((ctrlFecha)this).Fecha == DateTime.MinValue || ((ctrlFecha)this).Fecha == null)
                    {
                        ok = false;
                    }
                    break;
                case "ComboText":
                    ComboText c = (ComboText)this;
                    // In write mode, typed text is enough. Otherwise both empty text and
                    // SelectedId 0 must hold to fail. Key combos (EsClave) always pass.
                    if (c.ModoEscritura == true)
                    {                        
                        if (c.Text == "" && !c.EsClave)
                        {
                            ok = false;
                        }
                    }
                    else if (c.Text == "" && !c.EsClave && c.SelectedId == 0)
                    {                 
                        ok = false;
                    }
                    break;
            }

            if (!ok)
            {
                CajaAlerta.Mostrar(TextoObligatorio, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Ninguno, delegate(object ss, EventArgs aa) { Tools.TimerUnaSolaVez(100, delegate(object s, EventArgs a) { this.Focus(); }); }, "");
            }
            return ok;
        }

        /// <summary>
        /// Returns the first descendant of the host page, or else the host popup, whose Name equals
        /// nombreControl. It returns null when there is no match. Every object found must expose a
        /// non-null Name.
        /// </summary>
        public object ObtenerControl(string nombreControl)
        {
            object control = null;
            object principal = null;
            if (this.PaginaBase != null)
                principal = this.PaginaBase.Content;
            else if (PopupBase != null)
                principal = PopupBase.Content;
            List<object> listaControles = new List<object>();
            listaControles = Servicios.Navegacion.BuscarHijos(principal, listaControles);
            foreach (object controlAux in listaControles)
            {
                if (controlAux.GetType().GetProperty("Name").GetValue(controlAux, null).ToString() == nombreControl)
                {
                    control = controlAux;
                    break;
                }
            }
            return control;
        }
    }
}
