/*
 * Extends ListBox so keyboard keys walk through the items and then hand focus to linked controls.
 * Running off either end of the list calls EnviarAnterior or EnviarSiguiente with ControlAnterior
 * or ControlSiguiente. Those methods skip disabled or hidden targets by following the target's own
 * ControlAnterior or ControlSiguiente through reflection, select the right TabItem, and use
 * NavegarLista when the target is another ctrlLista. At the edges of the chain, marked by
 * EsPrimerControl or EsUltimoControl or by a missing control, backward navigation closes the
 * enclosing Popup or leaves the PaginaBase, and forward navigation focuses a BarraBotones. Gaining
 * focus shows TextoAyuda in a help text block, and losing focus clears the selection shortly
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Browser;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Reflection;
using System.Runtime.CompilerServices;
using VelleLio.Silverlight.Base;


namespace VelleLio.Silverlight.Controls
{
    /// <summary>   
    /// ctrlLista: Control ListBox personalizado para la navegación de controles 
    /// 
    /// Este control ListBox tiene propiedades de navegación por lo que se pueden forzar a elegir algún item de la colección.
    /// 
    ///     lstLista.CancelarNavegacion = true //Cancela la navegación que ocurre cuando se elige un item de la lista y se presiona enter.
    /// </summary>
    public partial class ctrlLista : ListBox
    {
        #region Variables

            /// <summary>
            /// Consumed by NavegarSiguienteItem, which resets it to false after each run past the
            /// last item, so one assignment cancels one hand-off.
            /// </summary>
            private bool _cancelarNavegacion = false;
            private bool _esPrimerControl = false;
            private bool _esUltimoControl = false;
            private Control _controlAnterior = null;
            private Control _controlSiguiente = null;
            private string _textoAyuda;
            /// <summary>
            /// Set on every GotFocus and cleared on every LostFocus. The delayed check in the
            /// LostFocus handler reads it to tell whether focus came back in the meantime.
            /// </summary>
            private bool _tieneFoco = false;
            

        #endregion

        #region Constructors

        /// <summary>
        /// Only the focus handlers are wired here. Key handling comes from the OnKeyDown override.
        /// </summary>
        public ctrlLista()
        {
            GotFocus += new RoutedEventHandler(ctrlLista_GotFocus);
            LostFocus += new RoutedEventHandler(lstLista_LostFocus);
        }

        #endregion

        #region Events

        /// <summary>
        /// Evento del ngresa a el control del ListBox asignándole el texto de ayuda correspodiente.
        /// </summary>
        private void ctrlLista_GotFocus(object sender, RoutedEventArgs e)
        {
            TieneFoco = true;
            // When a main page is found, the help text goes to its ctrlBloqueTexto named
            // txtAyudaSuperADMINISTRADOR. Otherwise the nearest DockPanel ancestor named dpPopup
            // is searched, and its txtAyudaPopup block receives the text when it exists.
            if (Principal != null)
            {
                ctrlBloqueTexto txtAyudaSecundaria = (ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR");
                txtAyudaSecundaria.Text = TextoAyuda;
            }
            else
            {
                DockPanel dpPopup = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");

                if(dpPopup != null)
                {
                    if (dpPopup.FindName("txtAyudaPopup") != null)
                    {
                        ctrlBloqueTexto lblAyudaPopup = (ctrlBloqueTexto)dpPopup.FindName("txtAyudaPopup");
                        lblAyudaPopup.Text = TextoAyuda;
                    }
                }
            }
            
        }

        /// <summary>
        /// Evento que el ListBox pierde el focus
        /// </summary>
        private void lstLista_LostFocus(object sender, RoutedEventArgs e)
        {
            TieneFoco = false;
            // The selection is cleared only if no GotFocus arrives during the short delay. Moving
            // focus to one of the list's own items, which raises LostFocus then GotFocus,
            // therefore keeps the selection.
            Tools.TimerUnaSolaVez(50, delegate
            {
                if (!TieneFoco)
                {
                    this.SelectedIndex = -1;
                }
            });
        }

        /// <summary>  
        /// ctrlLista: Metodo para capturar las teclas presionadas 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // base.OnKeyDown is never called, so these cases replace the ListBox's own key
            // handling. Keys not listed here do nothing in this control.
            switch (e.Key)
            {
                case Key.PageDown:
                    // PageDown and PageUp leave e.Handled unset, unlike Home, End, Up, Down and
                    // Tab.
                    if (Items != null)
                    {
                        if (Items.Count > 0)
                        {
                            // Moves by 10 but stops at the last item. With 25 items, index 12 goes
                            // to 22. Index 14 goes to 24 because 24 is not less than 24. With
                            // nothing selected (-1) and 5 items, the selection goes to 4.
                            if ((this.SelectedIndex + 10) < (this.Items.Count - 1))
                            {
                                this.SelectedIndex += 10;
                            }
                            else
                            {
                                this.SelectedIndex = (this.Items.Count - 1);
                            }
                        }
                    }
                    break;
                case Key.PageUp:
                    if (Items != null)
                    {
                        if (Items.Count > 0)
                        {
                            // Index 11 goes to 1, but index 10 or below, including -1, goes to 0.
                            if (SelectedIndex > 10)
                            {
                                this.SelectedIndex -= 10;
                            }
                            else
                            {
                                this.SelectedIndex = 0;
                            }
                        }
                    }
                    break;
                case Key.Home:
                    e.Handled = true;
                    if (Items != null)
                    {
                        // Like End, this runs only when the list has items.
                        if (Items.Count > 0)
                        {
                            this.SelectedIndex = 0;
                        }
                    }
                    break;
                case Key.End:
                    e.Handled = true;
                    if (Items != null)
                    {
                        if (Items.Count > 0)
                        {
                            this.SelectedIndex = (this.Items.Count - 1);
                        }
                    }
                    break;
                case Key.Up:
                    e.Handled = true;
                    NavegarAnteriorItem();
                    break;
                case Key.Down:
                    e.Handled = true;
                    NavegarSiguienteItem();
                    break;
                case Key.Tab:
                case Key.Enter:
                    // Tab is marked handled and moves forward, or moves back with Shift. Enter
                    // always moves forward and leaves e.Handled unset.
                    if (e.Key.Equals(Key.Tab))
                    {
                    e.Handled = true;
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        NavegarAnteriorItem();
                    }
                    else
                    {
                        NavegarSiguienteItem();
                    }
                }
                else
                {
                    NavegarSiguienteItem();
                }
                    break;
                case Key.Escape:
                    // Escape behaves like Up: it steps back an item, or hands focus backwards from
                    // the first item.
                    NavegarAnteriorItem();

                    break;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Indica si se cancela el envío del foco al control siguiente al terminar la lista.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool CancelarNavegacion
        {
            get
            {
                return _cancelarNavegacion;
            }
            set
            {
                // NavegarSiguienteItem reads this after raising ItemSeleccionado, so a handler of
                // that event can set it to keep focus in the list.
                _cancelarNavegacion = value;
            }
        }

        /// <summary>
        /// Retona el PaginBase donde se encuentra el control.
        /// </summary>
        public PaginaBase PaginaBase
        {
            get
            {
                // The ancestor is looked up again on every read, so repeated reads in one method
                // walk the visual tree each time.
                return (PaginaBase)AdministradorPersistencia.ObtenerPadre(typeof(PaginaBase), this, "");
            }
        }

        /// <summary>
        /// Indica si el control es el primer control de la página o tab.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsPrimerControl
        {
            get
            {
                return _esPrimerControl;
            }
            set
            {
                _esPrimerControl = value;
            }
        }

        /// <summary>
        /// Indica si el control es el último
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsUltimoControl
        {
            get
            {
                return _esUltimoControl;
            }
            set
            {
                _esUltimoControl = value;
            }
        }

        /// <summary>
        /// Control que recibe el foco al navegar hacia atrás.
        /// </summary>
        public Control ControlAnterior
        {
            get
            {
                return _controlAnterior;
            }
            set
            {
                _controlAnterior = value;
            }
        }

        /// <summary>
        /// Control que recibe el foco al navegar hacia adelante.
        /// </summary>
        public Control ControlSiguiente
        {
            get
            {
                return _controlSiguiente;
            }
            set
            {
                _controlSiguiente = value;
            }
        }

        /// <summary>
        /// Retorna la página principal donde se encuentra el control.
        /// </summary>
        public Page Principal
        {
            get
            {
                // Recomputed on each read. A null result routes the help text in the GotFocus
                // handler to the popup text block instead.
                return (Page)AdministradorPersistencia.ObtenerPaginaPrincipal(this);
            }
        }

        /// <summary>
        /// Establece o obtienen el texto de ayuda que se muestra en la barra de ayuda ctrlBloqueTexto. "txtAyudaSecundaria".
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string TextoAyuda
        {
            get { return _textoAyuda; }
            set { _textoAyuda = value; }
        }

        /// <summary>
        /// Indica si el control tiene el foco de navegación
        /// </summary>
        public bool TieneFoco
        {
            get { return _tieneFoco; }
            set { _tieneFoco = value; }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised only when forward navigation runs past the last item, including on an empty list.
        /// It fires after the selection is cleared and before focus moves on.
        /// </summary>
        public event EventHandler ItemSeleccionado;

        #endregion

        #region Functions

        /// <summary>
        /// Función para obtener el control que debe tener el foco cuanso se utiliza la tecla TAB para navegar entre los controles. 
        /// </summary>
        /// <param name="controles"></param>
        public object ObtenerControlFocoTab(List<Object> controles)
        {
            // Returns the first object in the list whose IsEnabled property exists and is true,
            // and whose exact type is one of the six listed control types. Subclasses of those
            // types do not match, and the result is null when nothing qualifies.
            object _control = null;
            foreach (object ctrl in controles)
            {
                if (ctrl.GetType().GetProperty("IsEnabled") != null)
                {
                    bool habilitado = (bool)ctrl.GetType().GetProperty("IsEnabled").GetValue(ctrl, null);

                    if (habilitado)
                    {
                        Type _tipo = ctrl.GetType();
                        if (_tipo.Equals(typeof(ComboText)) || _tipo.Equals(typeof(CajaTexto)) || _tipo.Equals(typeof(CajaTextoContraseña)) || _tipo.Equals(typeof(ctrlFecha)) || _tipo.Equals(typeof(CajaCheck)) || _tipo.Equals(typeof(ctrlLista)))
                        {
                            _control = ctrl;
                            break;
                        }
                    }
                }
            }

            return _control;
        }

        /// <summary>
        /// Solicita el foco con un retraso en milisegundos (100 por omisión)
        /// </summary>
        /// <param name="milisegundos"></param>
        public void Foco(int milisegundos = 100)
        {
            // Focus is requested after the delay rather than at once. EnviarAnterior calls this
            // method through reflection with 100 on controls that have it.
            Tools.TimerUnaSolaVez(milisegundos, delegate
            {
                Focus();
            });
        }

        public void SeleccionarItem(int indice)
        {
            // The call does nothing when the list is empty. Otherwise the index is passed straight
            // to SelectedIndex with no range check here.
            if (Items.Count > 0)
            {
                this.SelectedIndex = indice;
            }
        }

        /// <summary>
        /// Elije el item anterior de la lista y si ya es el primero cambia el foco.
        /// </summary>
        private void NavegarAnteriorItem()
        {
            // Index 0, or nothing selected, clears the selection and hands focus backwards.
            if (SelectedIndex > 0)
            {
                this.SelectedIndex -= 1;
            }
            else
            {
                this.SelectedIndex = -1;
                EnviarAnterior(ControlAnterior);
            }
        }

        /// <summary>
        /// Elije el item siguiente de la lista y si ya es el último cambia el foco.
        /// </summary>
        private void NavegarSiguienteItem()
        {
            // With 3 items, index 1 goes to 2, while index 2 (3 < 3 fails) takes the end branch.
            // An empty list always takes the end branch.
            if ((this.SelectedIndex + 1) < Items.Count)
            {
                this.SelectedIndex += 1;
            }
            else
            {
                this.SelectedIndex = -1;

                if (ItemSeleccionado != null)
                {
                    ItemSeleccionado(this, new EventArgs());
                }

                if (!CancelarNavegacion)
                {
                    EnviarSiguiente(ControlSiguiente);
                }

                // Reset even when the hand-off was cancelled, so the next run past the end moves
                // focus again unless it is cancelled again.
                CancelarNavegacion = false;
            }
        }

        /// <summary>
        /// Se utiliza en el momento que el control no tiene seleciones de item el usario sale del control, se manda a llamar este método recursivo con cada uno de los controles con propiedades de navegación que no tienen seleciones de item.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="tipoNavegacion"></param>
        private void NavegarLista(object control, Core.TipoNavegacion tipoNavegacion)
        {
            // Only acts when the target's exact type is ctrlLista. A list with items gets a
            // selection, while an empty list passes navigation on through its own links and its
            // own EsPrimerControl and EsUltimoControl flags.
            if (control.GetType().Equals(typeof(ctrlLista)))
            {
                //Se forza el foco para los ctrlLista
                if (((ctrlLista)control).Items.Count > 0)
                {
                    if (tipoNavegacion.Equals(Core.TipoNavegacion.Atras))
                    {
                        TabItem _tabItemPadreControl = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), control, "");
                        TabItem _tabItemPadreActual = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), this, "");

                        // Entering backwards within the same TabItem selects the last item,
                        // otherwise the first. This equality also holds when neither list is
                        // inside a TabItem.
                        if (_tabItemPadreControl == _tabItemPadreActual)
                        {
                            ((ctrlLista)control).SelectedIndex = (((ctrlLista)control).Items.Count - 1);
                        }
                        else
                        {
                            ((ctrlLista)control).SelectedIndex = 0;
                        }

                        ((ctrlLista)control).UpdateLayout();

                        ListBoxItem _item = (ListBoxItem)(((ctrlLista)control).ItemContainerGenerator.ContainerFromItem(((ctrlLista)control).SelectedItem));

                        if (_item != null)
                        {
                            _item.Focus();
                        }
                    }
                    else
                    {
                        ((ctrlLista)control).SelectedIndex = 0;
                    }
                }
                else
                {
                    if (tipoNavegacion.Equals(Core.TipoNavegacion.Adelante))
                    {
                        ((ctrlLista)control).EnviarSiguiente(((ctrlLista)control).ControlSiguiente);
                    }
                    else
                    {
                        ((ctrlLista)control).EnviarAnterior(((ctrlLista)control).ControlAnterior);
                    }
                }
            }
        }

        /// <summary>
        /// Envía el foco hacia el control anterior.
        /// </summary>
        /// <param name="control"></param>
        public void EnviarAnterior(Object control)
        {
            // The EsPrimerControl flag checked here belongs to this list, including during the
            // recursive calls that skip disabled targets.
            if (control != null && !EsPrimerControl)
            {
                Control _ctrl = (Control)control;

                if (_ctrl.IsEnabled && _ctrl.Visibility == Visibility.Visible)
                {
                    // The target's TabItem is selected before focusing, so a control on a hidden
                    // tab becomes reachable.
                    TabItem miParent = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), control, "");

                    if (miParent != null)
                    {
                        miParent.IsSelected = true;
                    }

                    _ctrl.UpdateLayout();

                    // A ctrlLista target is not focused here. NavegarLista focuses its item
                    // container, or passes navigation on if the list is empty.
                    if (!(control.GetType().Equals(typeof(ctrlLista))))
                    {
                        if (_ctrl.GetType().GetMethod("Foco") != null)
                        {
                            // A public method named Foco is invoked with the single argument 100,
                            // giving the target its delayed focus.
                            _ctrl.GetType().GetMethod("Foco").Invoke(_ctrl, new object[] { 100 });

                        }
                        else
                        {
                            _ctrl.Focus();
                        }
                    }

                    NavegarLista(control, Core.TipoNavegacion.Atras);
                }
                else
                {
                    // A disabled or hidden target is skipped by reading its ControlAnterior
                    // through reflection and repeating. The chain ends silently when the target
                    // has no such property, and a null link closes the popup or leaves the page.
                    if (control.GetType().GetProperty("ControlAnterior") != null)
                    {
                        EnviarAnterior(control.GetType().GetProperty("ControlAnterior").GetValue(control, null));
                    }
                }
            }
            else
            {
                // Reached when this is the first control or no previous control is set. The
                // enclosing Popup is closed if one is found, otherwise the PaginaBase is left
                // through Salir.
                if (EsPrimerControl || control == null)
                {
                    Popup popup = (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this.Parent, "");
                    if (popup != null)
                    {
                        popup.Close();
                    }
                    else if (PaginaBase != null)
                    {
                        PaginaBase.Salir();
                    }
                }
            }
        }

        /// <summary>
        /// Envía el foco hacia el control siguiente.
        /// </summary>
        /// <param name="control"></param>
        public void EnviarSiguiente(Object control)
        {
            // Unlike EnviarAnterior, a null target without EsUltimoControl does nothing. The
            // EsUltimoControl flag of this list also governs the recursive calls.
            if (control != null && !(EsUltimoControl))
            {
                Control _ctrl = (Control)control;

                if (_ctrl.IsEnabled && _ctrl.Visibility == Visibility.Visible)
                {
                    TabItem _tabItemPadreControl = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), control, "");
                    TabItem _tabItemPadreActual = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), this, "");
                    TabControl _tabControlPadreControl = (TabControl)AdministradorPersistencia.ObtenerPadre(typeof(TabControl), control, "");

                    if (_tabItemPadreActual != null)
                    {
                        // A TabItem that belongs to the TabControl named tabPanelPrincipal is
                        // treated as no TabItem at all, so the branch below can apply.
                        if (((TabControl)_tabItemPadreActual.Parent).Name.Equals("tabPanelPrincipal"))
                        {
                            _tabItemPadreActual = null;
                        }
                    }

                    // The target is inside a TabControl while this list is not inside an inner
                    // tab. Focus is then redirected to the first qualifying control in that
                    // TabControl's selected tab, as chosen by ObtenerControlFocoTab.
                    if (_tabControlPadreControl != null && _tabItemPadreActual == null)
                    {
                        #region TabControlPadre

                        List<Object> _controles = new List<object>();
                        _controles = Servicios.Navegacion.BuscarHijos(((TabItem)_tabControlPadreControl.SelectedItem).Content, _controles);

                        if (_controles.Count > 0)
                        {
                            object _control = ObtenerControlFocoTab(_controles);
                            // When no candidate qualifies, both variables become null and the
                            // check below skips focusing.
                            _ctrl = (Control)_control;
                            control = _control;
                        }
                        #endregion TabControlPadre
                    }
                    else
                    {
                        if (_tabItemPadreActual != null && _tabItemPadreControl != null)
                        {
                            // Both controls sit in different TabItems, so the target's tab is
                            // selected to bring it on screen before focusing.
                            if (_tabItemPadreActual != _tabItemPadreControl)
                            {
                                _tabItemPadreControl.IsSelected = true;
                            }
                        }
                    }

                    if (control != null)
                    {
                        // The layout is refreshed after any tab switch so the newly shown control
                        // can take focus.
                        _ctrl.UpdateLayout();
                        _ctrl.Focus();

                        NavegarLista(control, Core.TipoNavegacion.Adelante);
                    }
                }
                else
                {
                    // A disabled or hidden target is skipped by following its ControlSiguiente
                    // through reflection. The chain stops silently when the property is missing,
                    // and a null link does nothing.
                    if (control.GetType().GetProperty("ControlSiguiente") != null)
                    {
                        EnviarSiguiente(control.GetType().GetProperty("ControlSiguiente").GetValue(control, null));
                    }
                }
            }
            else if (EsUltimoControl)
            {
                // As the last control, focus goes to a button bar: the one inside the enclosing
                // Popup, or else the one PaginaBase returns.
                BarraBotones _barraBotones = null;

                Popup popup = (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this.Parent, "");

                if (popup != null)
                {
                    List<Object> _controles = new List<object>();
                    // The return value of BuscarHijos is ignored here, so the loop sees only what
                    // the call adds to _controles.
                    Servicios.Navegacion.BuscarHijos(popup.Content, _controles);

                    // The loop does not stop at the first match, so EnviarFoco is called on every
                    // BarraBotones found in the popup, in list order.
                    foreach (Object control2 in _controles)
                    {
                        if (control2.GetType() == typeof(BarraBotones))
                        {
                            _barraBotones = (BarraBotones)control2;
                            if (_barraBotones != null)
                            {
                                _barraBotones.EnviarFoco();
                            }
                        }
                    }
                }
                else
                {
                    if (PaginaBase != null)
                    {
                        _barraBotones = PaginaBase.ObtenerBarraBotones();
                        if (_barraBotones != null)
                        {
                            _barraBotones.EnviarFoco();
                        }
                    }
                }
            }
        }

        #endregion
    }
}
