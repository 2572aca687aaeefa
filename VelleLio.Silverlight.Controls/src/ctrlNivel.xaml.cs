/*
 * Shows a hierarchy of levels as a horizontal chain of ComboText controls, one per level, and
 * keeps each level's list limited to the children of the level above it. When the control first
 * loads, Iniciar asks the server for the level structure of TipoNivel, and DibujarNiveles then
 * builds controls named "cbo_nivel_N", which every other method finds again through that name.
 * Picking an item reloads the next level and clears and disables the deeper ones. AsignarNivel and
 * AsignarNivelEdicion fill the chain from a leaf entity upward through its Padre links, one reload
 * at a time. Deleting goes through a server check for sublevels, a confirmation dialog and then a
 * reload of the last entity through PManager.
 */
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace VelleLio.Silverlight.Controls {
    public partial class ctrlNivel : UserControl {

        /// <summary>
        /// Guards Iniciar so the structure is requested only on the first Loaded event;
        /// ReiniciarEstructura calls Iniciar directly and does not touch this flag.
        /// </summary>
        private bool _cargar = true;

        private string _nombreNivel = string.Empty;

        /// <summary>
        /// Backing field for RecargarNiveles; AsignarEntidadLinea sets it to false right before it
        /// raises the search-result event.
        /// </summary>
        private bool _recargarNiveles = true;

        private string _text;

        /// <summary>
        /// Number of levels. It is set from the server structure in ObtenerEstructura and again in
        /// DibujarNiveles, and most loops here use it as the deepest level number.
        /// </summary>
        private int _totalNiveles;

        /// <summary>
        /// Stored by Iniciar before the combos are drawn, because the Text getter reads each
        /// level's NumeroDigitos from it by position.
        /// </summary>
        private EstructuraNivelControl _estructura;

        /// <summary>
        /// Evento generado al generar el click del Hipervínculo del Nivel
        /// </summary>
        public event EventHandler ClicNivel;

        /// <summary>
        /// Evento generado al generar el click del Hipervinculo del Control
        /// </summary>
        public event EventHandler OnControlAtras;

        /// <summary>
        /// Evento generado al hacer el keydown
        /// </summary>
        public event KeyEventHandler KeyDownNivel;

        /// <summary>
        /// Evento generado al hacer el lostfocus del Nivel
        /// </summary>
        public event EventHandler LostFocusNivel;


        /// <summary>
        /// Resolves the hosting page through AdministradorPersistencia and casts the result to
        /// Page.
        /// </summary>
        public System.Windows.Controls.Page PaginaPrincipal {
            get { return (System.Windows.Controls.Page)AdministradorPersistencia.ObtenerPaginaPrincipal(this); }
        }

        /// <summary>
        /// Evento generado cuando el enfoque pierde el ultimo nivel del editor del Grid
        /// </summary>
        public event EventHandler PerdioFocoUltimoNivel;

        public bool EsUltimoControlEditor { get; set; }

        /// <summary>
        /// Extra condition that every reload filter appends with " and " when it is non-empty; for
        /// example, parent 7 and Filtro "Activo = 1" give "Padre.Id = 7 and Activo = 1".
        /// </summary>
        public string Filtro { get; set; }

        private bool _esObligatorio = true;

        public bool EsObligatorio {
            get { return _esObligatorio; }
            set { _esObligatorio = value; }
        }

        /// <summary>
        /// The getter walks the combos in child order, pads each non-empty text to that level's
        /// digit count, and joins the results with spaces. For digit counts 2 and 3 with texts "5"
        /// and "12", the result is "05 012". The setter only stores into _text.
        /// </summary>
        public string Text {
            get {
                string texto = "";
                int i = 0;
                foreach (UIElement obj in stpNivel.Children) {
                    dynamic control = obj;
                    if (!string.IsNullOrEmpty(control.Text)) {
                        // The index i also moves past empty combos, so child order must match
                        // NombresNiveles order. Text that is not a number makes long.Parse throw.
                        texto += long.Parse(control.Text).ToString(new string('0', _estructura.NombresNiveles[i].NumeroDigitos)) + " ";
                    }
                    i++;
                }

                // Removes the trailing separator; when every combo is empty, the result is an
                // empty string.
                return texto.TrimEnd().TrimStart();
            }
            set { _text = value; }
        }

        public bool EsPrimerControlEditor { get; set; }

        public Type TipoNivelCargar { get; set; }

        public bool CargoContenido { get; set; }

        /// <summary>
        /// Esta propiedad indica si van dentro o no de un control horizontal 
        /// </summary>
        public bool HorizontalControl { get { return true; } }


        public bool EsPrimerControl { get; set; }

        public bool EsUltimoControl { get; set; }

        public bool RecargarNiveles {
            get { return _recargarNiveles; }
            set { _recargarNiveles = value; }
        }

        /// <summary>
        /// Becomes the ControlAnterior of the level-1 combo when the levels are drawn.
        /// </summary>
        public UIElement ControlAnterior { get; set; }

        /// <summary>
        /// Becomes the ControlSiguiente of the deepest combo, and in return gets that combo as its
        /// own ControlAnterior through reflection.
        /// </summary>
        public UIElement ControlSiguiente { get; set; }

        public int TotalNiveles {
            get { return _totalNiveles; }
            set { _totalNiveles = value; }
        }

        /// <summary>
        /// Defaults to Lectura, which makes level 1 a hyperlink and forwards key presses. Escritura
        /// marks the combos as keys and turns on the new-entity handling in
        /// SetearControlComoNuevaEntidad.
        /// </summary>
        public enumModalidad Modalidad {
            get { return _modalidad; }
            set { _modalidad = value; }
        }

        /// <summary>
        /// Defaults to 100; used for the label width and in the caption-width calculation in
        /// DibujarNiveles.
        /// </summary>
        public double WidthEtiqueta {
            get { return _widthEtiqueta; }
            set { _widthEtiqueta = value; }
        }

        /// <summary>
        /// Grid whose DataContext holds the edited entity. The methods that write to it skip that
        /// step when it is null.
        /// </summary>
        public Grid LayoutRoot { get; set; }

        private enumModalidad _modalidad = enumModalidad.Lectura;

        private double _widthEtiqueta = 100;

        public AdministradorPersistencia PManager { get; set; }

        /// <summary>
        /// Scans from the deepest level up and returns the item of the first combo with SelectedId
        /// &gt; 0, so with levels 1 and 2 selected and level 3 empty, it returns level 2's item. It
        /// returns null when nothing is selected.
        /// </summary>
        public object SelectedItem {
            get {

                for (int i = TotalNiveles; i > 0; i--) {
                    if (ObtenerControlPorNivel(i).SelectedId > 0) {
                        return ObtenerControlPorNivel(i).SelectedItem;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Obtiene automaticamente de los niveles la linea mas amplia
        /// </summary>
        public string ObtenerLineaImpresion() {
            // Same deepest-first scan as SelectedItem, but it casts the item to ConsultaGenerica
            // and returns its trimmed Extra. It returns an empty string when no level has a
            // selection.
            for (int i = TotalNiveles; i > 0; i--) {
                if (ObtenerControlPorNivel(i).SelectedId > 0) {
                    return ((ConsultaGenerica)(ObtenerControlPorNivel(i).SelectedItem)).Extra.TrimEnd().TrimStart();
                }
            }
            return "";
        }
        /// <summary>
        /// Defaults to Ninguno. It is sent to the server as an int for the structure and line
        /// lookups, as its name for deletion, and as each combo's NombreEntidad.
        /// </summary>
        private enumTipoNivelControlControl _tipoNivel = enumTipoNivelControlControl.Ninguno;
        public enumTipoNivelControlControl TipoNivel {
            get { return _tipoNivel; }
            set { _tipoNivel = value; }
        }

        /// <summary>
        /// When set, focus that leaves the last level moves to the grid column at NumeroEditorGrid
        /// + 1.
        /// </summary>
        public ctrlGrid GridPadre { get; set; }

        public int NumeroEditorGrid { get; set; }

        /// <summary>
        /// Nothing is drawn here, because the structure arrives asynchronously after the Loaded
        /// event.
        /// </summary>
        public ctrlNivel() {
            this.InitializeComponent();
            Loaded += new RoutedEventHandler(ctrlNivel_Loaded);

        }

        /// <summary>
        /// Orientation is set before Iniciar so the combos added later stack horizontally.
        /// </summary>
        void ctrlNivel_Loaded(object sender, RoutedEventArgs e) {

            if (HorizontalControl) {
                this.stpNivel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            }

            if (_cargar) {
                Iniciar();
                _cargar = false;
            }

        }

        /// <summary>
        /// Cuando el control cambia de Selección 
        /// vuelve a cargar los niveles
        /// </summary>
        private void cbo_ElementoSeleccionado(object sender, System.EventArgs e) {
            // Handles selection on any level. If the text changed, it clears the deeper levels and
            // reloads the next one with the children of the new selection. If the text is
            // unchanged, it only re-enables the next level and moves focus.
            ComboText cbo = (ComboText)sender;
            if (cbo != null) {

                // Raised on every selection event, before any reload.
                if (ClicNivel != null) {
                    ClicNivel(sender, new EventArgs());
                }

                // The level comes from the third part of the name, so "cbo_nivel_3" gives 3. On
                // the deepest level, the lookup of the next combo returns null.
                int nivel = int.Parse(cbo.Name.Split('_')[2]);
                ComboText cboRecargar = (ComboText)this.stpNivel.FindName(string.Format("cbo_nivel_{0}", nivel + 1));

                // ValorAnterior holds the text from the last load (see AsignarNivelEdicion), so
                // reselecting the same key skips the reload.
                if (cbo.Text != cbo.ValorAnterior.ToString()) {
                    if (cboRecargar != null) {
                        // Clears the levels below nivel before reloading, so no child of the old
                        // parent stays selected.
                        LimpiarCombosDesdeNivel(nivel);
                        if (cbo.SelectedId > 0) {
                            cboRecargar.IsEnabled = true;
                            // ValidarEnviarFoco runs in the reload callback, so it sees the new
                            // ItemsSource when it decides where focus goes.
                            cboRecargar.Recargar(string.Format("entidad.Padre.Id={0}" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : ""), cbo.SelectedId), (s, a) => {
                                ValidarEnviarFoco(cboRecargar);
                            }, null, "LineaImpresion");
                        }
                    }

                } else {
                    if (cboRecargar != null) {
                        cboRecargar.IsEnabled = true;
                        ValidarEnviarFoco(cboRecargar);
                        // Returning here keeps the deeper levels as they are when the selection
                        // did not change.
                        return;
                    }
                }
                //Deshabilitar nivel siguiente
                for (int i = nivel + 1; i + 1 <= TotalNiveles; i++) {
                    var cboAux = (ComboText)this.stpNivel.FindName(string.Format("cbo_nivel_{0}", i + 1));
                    cboAux.ItemsSource = null;
                    cboAux.SelectedId = 0;
                    cboAux.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Chooses the next focus from the reloaded list. With one item, it selects that item,
        /// raises PerdioFocoUltimoNivel and moves past the control. With several, it focuses the
        /// combo. With none, it disables the combo. With no list, it only moves to the next grid
        /// column.
        /// </summary>
        private void ValidarEnviarFoco(ComboText cboRecargar) {
            if (cboRecargar.ItemsSource != null) {
                // Count is read through dynamic, so any list with a Count works here, but the
                // single-item branch casts to ListaConsultaGenerica.
                if (((dynamic)cboRecargar.ItemsSource).Count > 0) {
                    cboRecargar.IsEnabled = true;
                    if (((dynamic)cboRecargar.ItemsSource).Count == 1) {
                        //Si solamente trae un registro
                        cboRecargar.SelectedId = ((ListaConsultaGenerica)cboRecargar.ItemsSource)[0].Id;
                        //Ir al siguiente control
                        if (this.GridPadre != null) {
                            ((dynamic)this.GridPadre.ObtenerControlColumna(NumeroEditorGrid + 1)).Foco(1);
                        }
                        // Raised with a null sender, so handlers cannot tell which level ended the
                        // branch.
                        if (PerdioFocoUltimoNivel != null) {
                            PerdioFocoUltimoNivel(null, new EventArgs());
                        }
                    } else {
                        //Enviarlo al foco
                        cboRecargar.Foco(1);
                    }
                } else {
                    // An empty child list means this level is the end of the branch. Focus then
                    // leaves the control through the parent grid, when GridPadre is set.
                    if (PerdioFocoUltimoNivel != null) {
                        PerdioFocoUltimoNivel(null, new EventArgs());
                    }
                    cboRecargar.IsEnabled = false;
                    if (this.GridPadre != null) {
                        ((dynamic)this.GridPadre.ObtenerControlColumna(NumeroEditorGrid + 1)).Foco(1);
                    }
                }
            } else if (this.GridPadre != null) {
                ((dynamic)this.GridPadre.ObtenerControlColumna(NumeroEditorGrid + 1)).Foco(1);
            }
        }

        /// <summary>
        /// Forwards key presses to KeyDownNivel only in Lectura mode and only from levels that have
        /// a deeper level, so keys on the deepest level are not forwarded.
        /// </summary>
        private void cbo_ComboText_KeyDown(object sender, KeyEventArgs e) {
            ComboText cbo = (ComboText)sender;
            if (cbo != null) {
                int nivel = int.Parse(cbo.Name.Split('_')[2]);
                if (this.Modalidad.Equals(enumModalidad.Lectura)) {
                    var cboBuscar = (ComboText)this.stpNivel.FindName(string.Format("cbo_nivel_{0}", nivel + 1));
                    if (cboBuscar != null) {
                        if (KeyDownNivel != null) {
                            KeyDownNivel(sender, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Método que Habilita todos los niveles anteriores y deshabilita todos los demás
        /// </summary>
        /// <param name="habilitarSiguienteNivel">Indica si debe habilitar o no el sigiente nivel cuando habilita </param>
        public void LimpiarNiveles(bool habilitarSiguienteNivel = false) {
            //Limpiar Controles
            LimpiarCombosDesdeNivel(1);
            // Clearing runs first and only touches levels 2 and deeper, and the same levels then
            // get Habilitar false; level 1 is reset separately below.
            EnableDisableControlDesdeNivel(1);
            if (habilitarSiguienteNivel) {

                HabilitarSiguienteNivel(TotalNiveles);
            }
            // Level 1 is cleared and made editable last, after every deeper level has been reset.
            ObtenerControlPorNivel(1).SelectedId = 0;
            ObtenerControlPorNivel(1).Habilitar = true;
        }

        /// <summary>
        /// Método que consulta la línea por el Id del registro
        /// </summary>
        public void ObtenerLineaPorId(int idNivel) {
            // Looks up one entity by id and TipoNivel. A non-empty reply is turned into a
            // TipoNivelCargar object and loaded into the levels, and focus goes to level 1 once
            // the chain is filled. An empty reply is ignored.
            new AjaxRequest() {
                Uri = "Inventarios/ObtenerLineaSL",
                Params = new Dictionary<string, object>() {
                    { "id", idNivel },
					{"tipoNivel", (int)TipoNivel }
		},
                AjaxResponse = (s, a) => {
                    object nivelCargar;
                    if (!string.IsNullOrEmpty(a.Result)) {
                        nivelCargar = Activator.CreateInstance(TipoNivelCargar);
                        // The JSON reply becomes an instance of TipoNivelCargar, so that type must
                        // match the server's level entity.
                        nivelCargar = JsonManager.ConvertJsonToObject(TipoNivelCargar, a.Result);
                        AsignarNivelEdicion(nivelCargar, 0, false, (_s, _a) => {
                            Foco(1);
                        });
                    }


                }
            }.Request();
        }

        /// <summary>
        /// Loads the selected line only when there is a form to show it in and the combo has a real
        /// id.
        /// </summary>
        private void CargarNivelPantalla(ComboText cbo) {
            if (LayoutRoot != null) {
                if (cbo != null) {
                    if (cbo.SelectedId > 0) {
                        ObtenerLineaPorId(cbo.SelectedId);
                    }
                }
            }
        }

        /// <summary>
        /// The entity is assigned to DataContext and PManager before the event is raised, so
        /// handlers of LanzarEventoResultadoBusqueda already see it.
        /// </summary>
        private void AsignarEntidadLinea(dynamic nivelCargar) {
            if (LayoutRoot != null) {
                LayoutRoot.DataContext = nivelCargar;
            }
            if (PManager != null) {
                PManager.Entidad = nivelCargar;
                RecargarNiveles = false;
                PManager.LanzarEventoResultadoBusqueda();
            }
        }

        /// <summary>
        /// Skipped in the designer. _estructura is assigned before the levels are drawn because
        /// Text depends on it, and the callback runs only after the combos exist.
        /// </summary>
        private void Iniciar(EventHandler callback = null) {

            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.RootVisual)) {
                ObtenerEstructura((s, a) => {
                    _estructura = (EstructuraNivelControl)s;
                    this.DibujarNiveles(s);
                    if (callback != null) {
                        callback(this, new EventArgs());
                    }
                });
            }

        }

        /// <summary>
        /// Inicializa los controles cuando la pantalla está en el estado de captura de registros
        /// </summary>
        public void InicializarCaptura() {

            // Sets IsEnabled so that only level 1 is usable; EnableDisableControlDesdeNivel
            // changes Habilitar instead.
            for (int x = TotalNiveles; x > 0; x--) {
                if (x > 1) {
                    ObtenerControlPorNivel(x).IsEnabled = false;

                } else {
                    ObtenerControlPorNivel(x).IsEnabled = true;

                }

            }
        }

        /// <summary>
        /// Carga el nivel en pantalla a partir del nivel actual
        /// </summary>
        public void AsignarNivel(dynamic nivel, int numNivel = 0) {
            // Walks from the given entity up its Padre chain. Each step reloads one combo with the
            // entity's siblings and selects the entity's Id, then recurses with the parent and the
            // level above inside the reload callback, so levels fill from the bottom up, one
            // request at a time.
            if (nivel != null) {

                if (numNivel.Equals(0)) {
                    // A level of 0 means the walk starts at the deepest level.
                    numNivel = TotalNiveles;
                }

                // With a parent, the list is the parent's children; without one, it is the root
                // items ("Padre is null"), and the recursion stops there.
                if ((nivel.GetType().GetProperty("Padre").GetValue(nivel, null)) != null) {
                    var padreId = (int)Tools.ObtenerValorPropiedad("Padre.Id", nivel);
                    ObtenerControlPorNivel(numNivel).Recargar(string.Format("Padre.Id = {0}" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : ""), padreId), (s, a) => {
                        ObtenerControlPorNivel(numNivel).IsEnabled = true;
                        ObtenerControlPorNivel(numNivel).SelectedId = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                        AsignarNivel(nivel.GetType().GetProperty("Padre").GetValue(nivel, null), numNivel - 1);

                        var id = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                        if (id == 0) {
                            // An Id of 0 marks an unsaved entity, so this level and the ones below
                            // it are disabled and the deeper ones are cleared.
                            ResetearNiveles(numNivel);
                        }

                    }, null, "LineaImpresion");
                } else {
                    ObtenerControlPorNivel(numNivel).Recargar("Padre is null" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : ""), (s, a) => {
                        ObtenerControlPorNivel(numNivel).IsEnabled = true;
                        ObtenerControlPorNivel(numNivel).SelectedId = (int)Tools.ObtenerValorPropiedad("Id", nivel);

                        var id = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                        if (id == 0) {
                            ResetearNiveles(numNivel);
                        }

                    }, null, "LineaImpresion");
                }
            }
        }

        /// <summary>
        /// Carga el nivel en pantalla a partir del nivel actual
        /// </summary>
        public void AsignarNivelEdicion(dynamic nivel, int numNivel = 0, bool limpiarNiveles = false, EventHandler callback = null) {
            if (nivel != null) {

                // The level always comes from the entity's own NumeroNivel, so the numNivel
                // argument, including the one passed in the recursive calls, is overwritten.
                numNivel = (int)Tools.ObtenerValorPropiedad("NumeroNivel", nivel);

                if (limpiarNiveles) {
                    ResetearNiveles(numNivel);
                    limpiarNiveles = false;
                }

                // Null when NumeroNivel is 0 or beyond the drawn levels; in that case, the else
                // branch below moves on to the parent.
                var cbo = ObtenerControlPorNivel(numNivel);
                //Si nivel actual es mayor a cero 
                if (cbo != null) {
                    if ((nivel.GetType().GetProperty("Padre").GetValue(nivel, null)) != null) {
                        var padreId = (int)Tools.ObtenerValorPropiedad("Padre.Id", nivel);
                        cbo.Recargar(string.Format("Padre.Id = {0}" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : ""), padreId), (s, a) => {
                            cbo.IsEnabled = true;
                            cbo.SelectedId = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                            //Establecer el valor anterior
                            cbo.ValorAnterior = cbo.Text;
                            // Selects again by the numeric key shown in the combo, through the
                            // Clave property.
                            cbo.SelectByProperty("Clave", int.Parse(cbo.Text), true);

                            AsignarNivelEdicion(nivel.GetType().GetProperty("Padre").GetValue(nivel, null), numNivel - 1, false, null);

                            var id = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                            if (id == 0) {
                                this.ResetearNiveles(numNivel);
                            }
                            // Loads the children of this selection into the next level, so the
                            // user can go deeper from a loaded entity.
                            HabilitarSiguienteNivel(numNivel);

                        }, null, "LineaImpresion");
                    } else {
                        cbo.Recargar("Padre is null" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : ""), (s, a) => {
                            cbo.IsEnabled = true;
                            cbo.SelectedId = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                            //Establecer el valor anterior
                            cbo.ValorAnterior = cbo.Text;
                            cbo.SelectByProperty("Clave", int.Parse(cbo.Text), true);

                            var id = (int)Tools.ObtenerValorPropiedad("Id", nivel);
                            if (id == 0) {
                                ResetearNiveles(numNivel);
                            }
                            HabilitarSiguienteNivel(numNivel);
                            // The callback is only invoked in the root-level branch, so it fires
                            // once, when the upward walk reaches an entity without Padre.
                            if (callback != null) {
                                callback(this, new EventArgs());
                            }

                        }, null, "LineaImpresion");
                    }

                } else {

                    if (numNivel == 0) {
                        cbo = ObtenerControlPorNivel(1);
                        cbo.ItemsSource.Cast<object>().ToList().Clear();
                    }
                    //se habilita el siguiente control, Si aun no llega al primer nivel
                    if (numNivel >= 1) {
                        //Llama el siguinete nivel con el nivel anterior
                        AsignarNivelEdicion(nivel.GetType().GetProperty("Padre").GetValue(nivel, null), numNivel - 1, limpiarNiveles, null);

                    }
                }

            }
            // Runs on every call, the recursive ones included, after the reloads have been
            // started.
            SetearControlComoNuevaEntidad(nivel);
        }

        /// <summary>
        /// Carga como nuevo el nivel con el que aterrizan
        /// </summary>
        public void SetearControlComoNuevaEntidad(dynamic nivel) {
            // Only in Escritura mode and only for an entity with Id 0. It scans from the deepest
            // level up to level 2. Combos that show a right-hand caption or have no text are
            // disabled and cleared. The first combo that has text but no caption decides the new
            // entity's Padre and NumeroNivel, and then the loop stops.
            if (EsTipoEscritura()) {
                //Obtener el Id
                int id = int.Parse(Tools.ObtenerValorPropiedad("Id", nivel).ToString());
                if (id == 0) {
                    //Del más alto al más bajo
                    for (int nivelControl = TotalNiveles; nivelControl >= 2; nivelControl--) {
                        ComboText cboControl = ObtenerControlPorNivel(nivelControl);
                        if (cboControl != null) {
                            //Controles que ya se encuentran vacíos
                            if (!string.IsNullOrEmpty(cboControl.EtiquetaDerecha) || string.IsNullOrEmpty(cboControl.Text)) {
                                cboControl.Habilitar = false;
                                //Limpiar todo
                                cboControl.SelectedId = 0;
                                cboControl.Text = "";
                                cboControl.SelectedItem = null;
                            } else {
                                //Controles con texto y Id = 0 es decir recién cargados
                                bool esAsignado = false;
                                if (nivelControl > 1) {
                                    ComboText cboControlAnterior = ObtenerControlPorNivel(nivelControl - 1);
                                    if (cboControlAnterior != null) {
                                        if (cboControlAnterior.IsEnabled) {
                                            var padre = ObtenerNuevoPadre(cboControlAnterior.SelectedId);
                                            //Asignar el Padre
                                            PManager.Entidad.GetType().GetProperty("Padre").SetValue(PManager.Entidad, padre, null);
                                            esAsignado = true;
                                        }
                                    }
                                } else {
                                    if (PManager != null) {
                                        PManager.Entidad.GetType().GetProperty("Padre").SetValue(PManager.Entidad, null, null);
                                        esAsignado = true;
                                    }
                                }

                                if (esAsignado) {
                                    // Assigned through reflection, so PManager.Entidad must expose
                                    // writable Padre and NumeroNivel properties.
                                    PManager.Entidad.GetType().GetProperty("NumeroNivel").SetValue(PManager.Entidad, nivelControl, null);
                                    break;
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Obtiene el nuevo padre
        /// </summary>
        private dynamic ObtenerNuevoPadre(int id = 0) {
            // Creates a bare TipoNivelCargar as a parent reference; its Id is set only for
            // positive ids and otherwise keeps its default.
            dynamic padre = Activator.CreateInstance(TipoNivelCargar);
            if (id > 0) {
                padre.GetType().GetProperty("Id").SetValue(padre, id, null);
            }
            return padre;
        }

        /// <summary>
        /// Recarga la información del siguiente nivel de acuerdo al control anterior
        /// </summary>
        public void HabilitarSiguienteNivel(int nivelActual) {
            // Reloads the level below nivelActual with the children of its selection. It does
            // nothing for nivelActual ≤ 0, on the deepest level, or when nivelActual has no
            // selection.
            if (nivelActual > 0) {
                var cboNivelSiguiente = ObtenerControlPorNivel(nivelActual + 1);
                if (cboNivelSiguiente != null) {
                    var cboNivelAnterior = ObtenerControlPorNivel(nivelActual);
                    if (cboNivelAnterior != null) {
                        if (cboNivelAnterior.SelectedId > 0) {
                            cboNivelSiguiente.Recargar(string.Format("Padre.Id = {0}" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : ""), cboNivelAnterior.SelectedId), (s, a) => {
                                // Both IsEnabled and Habilitar are set, and only after the reload
                                // ends, so the level is never editable with the previous parent's
                                // list.
                                cboNivelSiguiente.IsEnabled = true;
                                cboNivelSiguiente.Habilitar = true;
                            }, null, "LineaImpresion");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Establecer las subclaves de Búsqueda
        /// </summary>
        public void AsignarSubClaves(int nivelActual) {
            // Builds "name,false" pairs from nivelActual up to level 1, separated by "|". For
            // nivelActual 2, this gives "cbo_nivel_2,false|cbo_nivel_1,false". For 0, the result
            // is empty. PManager must be set.
            string subclaves = string.Empty;
            for (int i = nivelActual; i >= 1; i--) {
                subclaves += string.Format("{0},false|", ObtenerControlPorNivel(i).Name);
            }

            if (!string.IsNullOrEmpty(subclaves)) {
                subclaves = subclaves.Substring(0, subclaves.Length - 1);
            }
            PManager.SubClaves = subclaves;

        }

        /// <summary>
        /// Este método sirve para limpiar los controles desde su posición y habilitarlos 
        /// si el control se encuentra en un posición mayor a "1"
        /// </summary>
        public void ResetearNiveles(int numNivel, bool todosNiveles = false) {
            this.EnableDisableControlDesdeNivel(numNivel);
            this.LimpiarCombosDesdeNivel(numNivel, todosNiveles);
        }

        /// <summary>
        /// Actualiza la propiedad Habilitar del control desde el nivel que se le indique como Habilitable
        /// Poner false el control desde el nivel indicado 
        /// </summary>
        public void EnableDisableControlDesdeNivel(int nivel) {
            // A value of 0 means starting one level below the deepest level that has text.
            if (nivel.Equals(0)) {
                nivel = ObtenerNivelActual() + 1;
            }

            for (int i = nivel; i <= _totalNiveles; i++) {
                // Level 1 is never disabled, so the top level always stays editable.
                if (!(i == 1)) {
                    ObtenerControlPorNivel(i).Habilitar = false;
                }
            }
        }


        /// <summary>
        /// Asks the server whether the deepest selected level has sublevels and shows the matching
        /// confirmation. The reply must be an integer, and any nonzero value counts as having
        /// sublevels.
        /// </summary>
        public void VerificarEliminar() {
            new AjaxRequest() {
                Uri = "Control/BuscarSubNivelesSL",
                Params = new Dictionary<string, object>() {
                { "id",  ObtenerIdSeleccionado(true) },
                { "tipo", this.TipoNivel.ToString() }
            },
                AjaxResponse = (s, a) => {

                    var resultadoServidor = int.Parse(a.Result);
                    Eliminar(resultadoServidor == 0 ? false : true);
                }
            }.Request();
        }

        /// <summary>
        /// Both paths ask Yes/No and delete only on Yes; only the warning text changes.
        /// </summary>
        void Eliminar(bool tieneSubNiveles) {
            if (tieneSubNiveles) {
                CajaAlerta.Mostrar("El Nivel a eliminar contiene Subniveles, al eliminarlo estos también serán eliminados, ¿Desea continuar?", enumTipoAlerta.warning, enumTipoSecuenciaBotones.SiNo, (s, a) => {
                    if (((enumTipoBotonAlerta)s).Equals(enumTipoBotonAlerta.Si)) {
                        EliminarNivel();
                    }
                });
            } else {
                CajaAlerta.Mostrar("¿Esta seguro de eliminar el registro?", enumTipoAlerta.warning, enumTipoSecuenciaBotones.SiNo, (s, a) => {
                    if (((enumTipoBotonAlerta)s).Equals(enumTipoBotonAlerta.Si)) {
                        EliminarNivel();
                    }
                });
            }
        }

        /// <summary>
        /// The id is read again when the request is built. On success with PManager, all levels are
        /// reset, and after a 100 ms one-shot timer, the last entity is loaded into LayoutRoot and
        /// the record count is refreshed. On failure, the server message is shown.
        /// </summary>
        private void EliminarNivel() {
            new AjaxRequest() {
                Uri = "Control/EliminarNivel",
                Params = new Dictionary<string, object>() {
                { "id",  ObtenerIdSeleccionado(true) },
                { "tipo", this.TipoNivel.ToString() }
            },
                AjaxResponse = (s, a) => {
                    ServerResult result = (ServerResult)JsonManager.ConvertJsonToObject(typeof(ServerResult), a.Result);
                    if (result.success) {
                        if (PManager != null) {
                            this.ResetearNiveles(0, true);
                            Tools.TimerUnaSolaVez(100, (sender, handler) => {
                                PManager.ObtenerEntidad(enumTipoBusquedaEntidad.Ultima, 0, string.Empty, null, (aa, ss) => {
                                    LayoutRoot.DataContext = PManager.Entidad;
                                    PManager.TotalRegistros();
                                });
                            });

                        }
                    } else {
                        CajaAlerta.Mostrar(result.message, enumTipoAlerta.error, enumTipoSecuenciaBotones.Aceptar);
                    }
                }
            }.Request();
        }
        /// <summary>
        /// Este método sirve para limpiar los controles desde su posición y desde el número de nivel indicado
        /// </summary>
        public void LimpiarCombosDesdeNivel(int numeroNivel, bool todosNiveles = false) {
            // Clears only the levels deeper than numeroNivel, so with 4 levels and numeroNivel 2,
            // levels 4 and 3 are cleared. Enabled state does not change. Level 0 takes the deepest
            // filled level and writes it to the DataContext first.
            if (numeroNivel.Equals(0)) {
                numeroNivel = ObtenerNivelActual();
                AsignarNumeroNivelDataContext(numeroNivel);
            }

            if (todosNiveles) {
                // With 0, the loop below runs down to level 1, so every combo is cleared.
                numeroNivel = 0;
            }

            for (int i = TotalNiveles; i > numeroNivel; i--) {
                ComboText cbo = ObtenerControlPorNivel(i);
                if (cbo != null) {
                    cbo.SelectedId = 0;
                    cbo.Text = "";
                }
            }

        }

        /// <summary>
        /// When LayoutRoot is set, its DataContext must be non-null and have a writable NumeroNivel
        /// property.
        /// </summary>
        private void AsignarNumeroNivelDataContext(int nivel) {
            if (LayoutRoot != null) {
                LayoutRoot.DataContext.GetType().GetProperty("NumeroNivel").SetValue(LayoutRoot.DataContext, nivel, null);
            }
        }

        /// <summary>
        /// Obtiene el nivel actual de los niveles para indicar cual es el que se eliminará
        /// </summary>
        public int ObtenerNivelActual() {
            // Returns the deepest level whose combo has text, even if nothing was matched there,
            // and falls back to 1 when every level is empty.
            int nivelEliminar = 1;
            for (int i = TotalNiveles; i >= 1; i--) {
                ComboText cbo = ObtenerControlPorNivel(i);
                if (cbo != null) {
                    if (!string.IsNullOrEmpty(cbo.Text)) {
                        return i;
                    }
                }
            }
            return nivelEliminar;
        }

        public bool EsTipoEscritura() {
            if (Modalidad.Equals(enumModalidad.Escritura)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when every level from 1 to TotalNiveles has a nonzero SelectedId. Otherwise
        /// cbo receives the shallowest unselected combo. With no levels, it returns true and cbo
        /// stays null.
        /// </summary>
        public bool EsSeleccionValida(out ComboText cbo) {
            cbo = null;
            var seleccionValida = true;
            for (int i = 1; i <= TotalNiveles; i++) {
                if (ObtenerControlPorNivel(i).SelectedId == 0) {
                    cbo = ObtenerControlPorNivel(i);
                    return false;
                }
            }
            return seleccionValida;
        }

        /// <summary>
        /// Returns the deepest selected id. In Escritura mode with validarNuevo, a deeper level
        /// that has text but no selection gives 0 for a new record. Example: "03" typed in level 2
        /// with id 15 selected in level 1 gives 0, or 15 when validarNuevo is false.
        /// </summary>
        public int ObtenerIdSeleccionado(bool validarNuevo = true) {
            int idSeleccionado = 0;
            for (int i = TotalNiveles; i >= 1; i--) {
                if (ObtenerControlPorNivel(i).SelectedId > 0) {
                    return ObtenerControlPorNivel(i).SelectedId;
                } else {
                    //Si no es Nuevo
                    if (EsTipoEscritura() && validarNuevo) {
                        if (!string.IsNullOrEmpty(ObtenerControlPorNivel(i).Text)) {
                            return 0;
                        }
                    }
                }
                
            }
            return idSeleccionado;
        }

        /// <summary>
        /// Returns the right-hand caption of the deepest selected level, or an empty string when
        /// none is selected.
        /// </summary>
        public string ObtenerNombreSeleccionado() {
            string nombreSeleccionado = string.Empty;
            for (int i = TotalNiveles; i >= 1; i--) {
                if (ObtenerControlPorNivel(i).SelectedId > 0) {
                    return ObtenerControlPorNivel(i).EtiquetaDerecha;
                }
            }
            return nombreSeleccionado;
        }

        /// <summary>
        /// The reply is a ServerResult whose message carries the structure as a second JSON
        /// document. TotalNiveles is set before the callback, which receives the structure as its
        /// sender.
        /// </summary>
        private void ObtenerEstructura(EventHandler callback) {
            new AjaxRequest {
                Uri = "Control/BuscarEstructuraPorTipoSL",
                Params = new Dictionary<string, object>() {
                    { "tipo",  (int)TipoNivel }
                },
                AjaxResponse = (s, a) => {
                    ServerResult resultados = (ServerResult)JsonManager.ConvertJsonToObject(typeof(ServerResult), a.Result);
                    var _estructuraNivel = (EstructuraNivelControl)JsonManager.ConvertJsonToObject(typeof(EstructuraNivelControl), resultados.message);

                    TotalNiveles = _estructuraNivel.NombresNiveles.Count;

                    callback(_estructuraNivel, new EventArgs());
                }
            }.Request();
        }

        /// <summary>
        /// Adds one ComboText per entry in NombresNiveles, in that order. Level 1 loads the root
        /// items by itself and links back to ControlAnterior. The other levels start empty and
        /// disabled and are filled by selections. Each combo's ControlAnterior is the combo drawn
        /// before it.
        /// </summary>
        private void DibujarNiveles(dynamic _estructuraNivel) {
            bool esHipervinculo = false;
            bool autocargar = true;
            // Only ever switched to false, so it stays true until the first level other than 1 is
            // reached.
            bool habilitar = true;
            string filtroHQL = string.Empty;
            bool primerControl = false;
            bool _horizontal = !HorizontalControl;

            TotalNiveles = _estructuraNivel.NombresNiveles.Length;
            Control anterior = null;
            Control siguiente = null;
            int contador = 0;
            foreach (dynamic nivel in _estructuraNivel.NombresNiveles) {


                if (nivel.Nivel == 1) {
                    if (EsPrimerControl) {
                        primerControl = true;
                    }
                    filtroHQL = "Padre is null" + (!string.IsNullOrEmpty(Filtro) ? " and " + Filtro : "");
                    if (Modalidad == enumModalidad.Lectura) {
                        esHipervinculo = true;
                    }
                    autocargar = true;
                    anterior = (Control)ControlAnterior;

                } else {
                    primerControl = false;
                    habilitar = false;
                    esHipervinculo = false;
                    autocargar = false;
                    filtroHQL = "";
                }



                // siguiente stays null until the deepest level, so only the last combo links
                // forward to ControlSiguiente.
                if (nivel.Nivel == TotalNiveles) {
                    siguiente = (Control)ControlSiguiente;
                }

                int digitos = 0;

                // Finds the longest space-separated part of Estructura; for "99 999 9999", digitos
                // is 4. The value is the same on every pass.
                foreach (string numero in _estructuraNivel.Estructura.Split(' ')) {
                    string digito = numero.ToString();
                    if (digito.Length > digitos) {
                        digitos = digito.Length;
                    }
                }

                // With ActualWidth 500, WidthEtiqueta 100 and digitos 4, this gives 500 − 100 − 10
                // − 7·9 = 327. It is only used when _horizontal is true.
                double restaAncho = (this.ActualWidth) - WidthEtiqueta - 10 - Convert.ToDouble(digitos + 3) * 9;                
                int numeroDigitos = nivel.NumeroDigitos;

                // The name "cbo_nivel_N" is what ObtenerControlPorNivel, FindName and the level
                // parsing in the handlers rely on.
                ComboText cbo = new ComboText() {
                    EsPrimerControl = primerControl,
                    NumeroDigitoClave = nivel.NumeroDigitos,
                    Longitud = nivel.NumeroDigitos,
                    ControlSiguiente = siguiente,
                    EsObligatorio = true,
                    FiltroHQL = filtroHQL,
                    IsEnabled = habilitar,
                    ControlAnterior = anterior,
                    Name = string.Format("cbo_nivel_{0}", nivel.Nivel),
                    Width = !_horizontal ? WidthNiveles(numeroDigitos) : this.Width,
                    WidthLista = 250,
                    OcultarTrigger= true,
                    WidthEtiquetaDerecha = _horizontal ? restaAncho : 0,
                    NumeroNivel = nivel.Nivel,
                    CampoMostrarPropiedad = "Clave",
                    EtiquetaDerechaPropiedad = _horizontal ? "Nombre" : "",
                    AutoCargar = autocargar,
                    NombreEntidad = TipoNivel.ToString(),
                    Etiqueta =   _horizontal ? nivel.NombreEtiqueta : "",
                    EsHipervinculo = esHipervinculo,
                    WidthEtiqueta = _horizontal ? WidthEtiqueta : 0,
                    TextoAyuda = "Clave del Nivel (" + nivel.NumeroDigitos + " dígitos)"
                };

                // In Escritura mode, the combos act as key fields.
                cbo.EsClave = (EsTipoEscritura() ? true : false);
                anterior = cbo;

                // The first combo drawn is the editor's entry point, and its OnControlAtras is
                // raised again as this control's event, with the combo as sender.
                if (contador == 0) {
                    cbo.EsPrimerControlEditor = true;
                    cbo.OnControlAtras += (s, a) => {
                        if (OnControlAtras != null) {
                            OnControlAtras(cbo, new EventArgs());
                        }
                    };
                } else {
                    if (!cbo.EsPrimerControl) {
                        // Later combos are pulled 20 to the left and moved 1.2 down, so the chain
                        // sits tight.
                        cbo.Margin = new Thickness(cbo.Margin.Left - 20, cbo.Margin.Top + 1.2, cbo.Margin.Right, cbo.Margin.Bottom);
                    }
                }
                contador++;

                cbo.PropiedadesExtras = "LineaImpresion";
                cbo.ElementoSeleccionado += new EventHandler(cbo_ElementoSeleccionado);
                cbo.ComboText_KeyDown += new EventHandler<KeyEventArgs>(cbo_ComboText_KeyDown);
                this.stpNivel.Children.Add(cbo);
                // ControlSiguiente must have a writable ControlAnterior property, so that moving
                // back from it reaches the deepest combo.
                if (nivel.Nivel == TotalNiveles) {
                    if (ControlSiguiente != null) {
                        ControlSiguiente.GetType().GetProperty("ControlAnterior").SetValue(ControlSiguiente, cbo, null);
                    }

                }
            }
            // Marks that the combos exist, which happens only after the server structure has
            // arrived.
            CargoContenido = true;
        }
		
		/// <summary>
		/// Maps the digit count to a width of 10 per digit plus 8, so 3 digits give 38. Counts
		/// outside 1–4 use the control's own Width.
		/// </summary>
		private double WidthNiveles(int digitos) {
			double _width = 0;
			switch (digitos) {
				case 4:
					_width = 48;
					break;
				case 3:
					_width = 38;
					break;
				case 2:
					_width = 28;
					break;
				case 1:
					_width = 18;
					break;
				default:
					_width = Width;
					break;
			}
			return _width;
		}


        /// <summary>
        /// Reinicia la carga de la estructura, este método se utiliza cuando se cambia la empresa
        /// al inicio devolviendolo a su valor por defecto inicial
        /// </summary>
        public void ReiniciarEstructura(EventHandler callback = null) {
            // Removes the combos before Iniciar so the new structure does not add a second set
            // with the same names.
            this.stpNivel.Children.Clear();
            Iniciar(callback);
        }

        /// <summary>
        /// Returns null when no combo has that level number, for example for level 0 or for
        /// TotalNiveles + 1.
        /// </summary>
        public ComboText ObtenerControlPorNivel(int nivel) {
            return (ComboText)(this.stpNivel.FindName(string.Format("cbo_nivel_{0}", nivel)));
        }

        /// <summary>
        /// Does nothing before the structure has loaded; otherwise it passes the delay value on to
        /// the level-1 combo.
        /// </summary>
        public void Foco(int milisegundos = 150) {
            if (TotalNiveles > 0) {
                ObtenerControlPorNivel(1).Foco(milisegundos);
            }
        }


        public ComboText ObtenerControlFoco() {
            // Matches only when a combo itself holds focus; focus on any other element returns
            // null.
            object objFocus = System.Windows.Input.FocusManager.GetFocusedElement();
            foreach (UIElement obj in stpNivel.Children) {
                if (objFocus.Equals(obj)) {
                    return (ComboText)obj;
                }
            }
            return null;
        }
    }
}
