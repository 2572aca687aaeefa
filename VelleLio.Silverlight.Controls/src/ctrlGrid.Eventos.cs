/*
 * Handles the grid's cell and editor interactions: Escape in the editor, handing focus to
 * neighbouring controls, context-menu insert, delete, copy and paste, check, hyperlink and image
 * clicks, and inserting rows. Each cell control carries its row and column in its Name, and the
 * click handlers parse these to raise events whose sender is an index pair instead of the control.
 * Ending a row edit validates the data, writes the editor values back, raises FinEdicionRenglon,
 * rebuilds the grid through IniciarGrid, and then moves editing to the next row or sends focus to
 * the page's button bar. IndiceSeleccionado is 1-based, so list positions are taken as that value
 * minus one.
 */
#region

using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VelleLio.Silverlight.Base.Core;
using VelleLio.Silverlight.Controls.Core;
using VelleLio.Silverlight.Base;
using System.Windows.Media;
using System.Linq;

#endregion

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlGrid : UserControl
    {
        #region Variables

        /// <summary>
        /// Each public event's add and remove accessors only combine into a private delegate field.
        /// Handlers run where that field is null-checked and invoked, often with an index or index
        /// pair as the sender.
        /// </summary>
        public event EventHandler ElementoSeleccionadoCombo { add { _elementoSeleccionadoCombo += value; } remove { _elementoSeleccionadoCombo -= value; } }
        public event EventHandler AntesDeOrdenar { add { _antesDeOrdenar += value; } remove { _antesDeOrdenar -= value; } }
        public event EventHandler DespuesDeOrdenar { add { _despuesDeOrdenar += value; } remove { _despuesDeOrdenar -= value; } }
        public event EventHandler RenglonClic { add { _renglonClic += value; } remove { _renglonClic -= value; } }
        public event MouseButtonEventHandler RenglonDerechoClic { add { _renglonDerechoClic += value; } remove { _renglonDerechoClic -= value; } }
        public event EventHandler GridKeydown { add { _gridKeydown += value; } remove { _gridKeydown -= value; } }
        public event EventHandler CambioSeleccion { add { _cambioSeleccion += value; } remove { _cambioSeleccion -= value; } }
        public event EventHandler FinEdicionCelda { add { _finEdicionCelda += value; } remove { _finEdicionCelda -= value; } }
        public event EventHandler FinEdicionRenglon { add { _finEdicionRenglon += value; } remove { _finEdicionRenglon -= value; } }
        public event EventHandler AntesEliminarRegistro { add { _antesEliminarRegistro += value; } remove { _antesEliminarRegistro -= value; } }
        public event EventHandler DespuesEliminarRegistro { add { _despuesEliminarRegistro += value; } remove { _despuesEliminarRegistro -= value; } }
        public event KeyEventHandler EditorKeyDown { add { _editorKeyDown += value; } remove { _editorKeyDown -= value; } }
        public event EventHandler CeldaLostFocus { add { _celdaLostFocus += value; } remove { _celdaLostFocus -= value; } }
        public event EventHandler CeldaGotFocus { add { _celdaGotFocus += value; } remove { _celdaGotFocus -= value; } }
        public event EventHandler InicioEdicion { add { _inicioEdicion += value; } remove { _inicioEdicion -= value; } }
        public event EventHandler HipervinculoCeldaClic { add { _hipervinculoCeldaClic += value; } remove { _hipervinculoCeldaClic -= value; } }
        public event EventHandler ImagenCeldaClic { add { _imagenCeldaClic += value; } remove { _imagenCeldaClic -= value; } }
        public event EventHandler HipervinculoColumnaClic { add { _hipervinculoColumnaClic += value; } remove { _hipervinculoColumnaClic -= value; } }
        public event EventHandler CeldaCheckClic { add { _celdaCheckClic += value; } remove { _celdaCheckClic -= value; } }
        public event EventHandler TerminoEdicionRenglon { add { _terminoEdicionRenglon += value; } remove { _terminoEdicionRenglon -= value; } }

        public event EventHandler OnControlAtras { add { _onControlAtras += value; } remove { _onControlAtras -= value; } }
        public event EventHandler AntesDibujarCelda { add { _antesDibujarCelda += value; } remove { _antesDibujarCelda -= value; } }

        public event EventHandler MouseOverRow { add { _mouseOverRow += value; } remove { _mouseOverRow -= value; } }
        public event EventHandler MouseLeaveRow { add { _mouseLeaveRow += value; } remove { _mouseLeaveRow -= value; } }

        #endregion
    

        #region Metodos

        /// <summary>
        /// Runs when a cell editor sends Escape. The sender must expose an EsPrimerControlEditor
        /// property, because the reflection lookup is dereferenced without a check. Only the first
        /// editor control reacts: it ends the edit, and on row 1 it sends focus back to
        /// ControlAnterior.
        /// </summary>
        private void EscapeControl(object sender, EventArgs args)
        {
            UIElement control = (UIElement)sender;
            // The row index is read before TerminarEdicion runs, so the later row-1 check uses the
            // row that was selected when Escape arrived.
            Int32 indiceSeleccion = IndiceSeleccionado;
            if (control.GetType().GetProperty("EsPrimerControlEditor").GetValue(control, null) != null)
            {
                if ((Boolean)(control.GetType().GetProperty("EsPrimerControlEditor").GetValue(control, null)))
                {
                    TerminarEdicion(false);
                    if (indiceSeleccion > 1)
                    {
                        Int32 intervalo = 500;
                        Tools.TimerUnaSolaVez(intervalo, delegate(Object s, EventArgs a)
                        {
                        });
                    }
                    if (ControlAnterior != null)
                    {
                        if (indiceSeleccion.Equals(1))
                        {
                            EnviarFocoControlAnterior();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Envia el focus al control anterior del grid
        /// </summary>
        private void EnviarFocoControlAnterior()
        {
            if (ControlAnterior != null)
            {
                // ControlAnterior is reached only through reflection, so any control with a public
                // Foco method taking an int can take focus. Without that method, nothing happens
                // and the row stays selected.
                if (ControlAnterior.GetType().GetMethod("Foco") != null)
                {
                    DeSeleccionarRenglon(IndiceSeleccionado);
                    // The current row is deselected before focus leaves the grid, and Foco is
                    // called with 150 as its only argument.
                    ControlAnterior.GetType().GetMethod("Foco").Invoke(ControlAnterior, new object[]{150});
                }
            }
        }

        /// <summary>
        /// Mirrors EnviarFocoControlAnterior for ControlSiguiente. It also selects the TabItem that
        /// contains the target, if there is one, before calling Foco.
        /// </summary>
        private void EnviarFocoControlSiguiente()
        {
            if (ControlSiguiente != null)
            {
                if (ControlSiguiente.GetType().GetMethod("Foco") != null)
                {
                    DeSeleccionarRenglon(IndiceSeleccionado);

                    //Preguntando si el control siguiente esta dentro de un tabitem
                    TabItem item = (TabItem)AdministradorPersistencia.ObtenerPadre(typeof(TabItem), ControlSiguiente);
                    if (item != null)
                    {
                        //Marcando como selecioando
                        item.IsSelected = true;
                    }

                    //Enviando el focus al control
                    ControlSiguiente.GetType().GetMethod("Foco").Invoke(ControlSiguiente, new object[] { 150 });
                }
            }
        }

        //Finaliza la edición del renglon seleccionado
        public void FinalizarEdicionRenglon(Boolean lanzarEvento = true)
        {
            // Nothing happens unless ValidarUnicoTodosRegistros passes. In that case
            // CancelarEdicion is not reset either.
            if (ValidarUnicoTodosRegistros())
            {
                // The lost-focus check is turned off before the editor values are copied into the
                // record.
                _validarLostFocusControlEditor = false;
                AsignarValoresEditoresRgistro();
                IndiceRenglonInsertado = -1;
                if (_finEdicionRenglon != null && lanzarEvento)
                {
                    // Handlers get the 1-based selected row index as the sender.
                    _finEdicionRenglon(IndiceSeleccionado, new EventArgs());
                }
                if (!CancelarEdicion)
                {

                    _ultimoOrdenado = null;
                    LimpiarRenglonEditor();
                    // With 5 records and row 5 selected, the last row was edited, so IniciarGrid
                    // gets AgregaRenglonAutomatico as its first argument. For rows 1 to 4 it gets
                    // false.
                    if (IndiceSeleccionado.Equals(ObtenerTotalRegistros()))
                    {
                        EventHandler lanzar = delegate(object s, EventArgs a)
                        {
                            DespuesFinalizarEdicionRenglon();
                        };

                        // DespuesFinalizarEdicionRenglon is passed as the callback, so moving to
                        // the next row happens only after the grid has been rebuilt.
                        IniciarGrid(AgregaRenglonAutomatico, false, lanzar, false);
                    }
                    else
                    {
                        EventHandler lanzar = delegate(object s, EventArgs a)
                        {
                            DespuesFinalizarEdicionRenglon();
                        };
                        IniciarGrid(false, false, lanzar, false);
                    }
                }
                CancelarEdicion = false;
            }
        }

        /// <summary>
        /// Picks where editing goes after a row is finished. With automatic row adding it always
        /// moves to the next row. Otherwise, with 5 records and row 3 selected, it moves to row 4.
        /// On row 5, focus goes to the page's button bar, but only when this grid is marked as the
        /// last control.
        /// </summary>
        private void DespuesFinalizarEdicionRenglon()
        {
            if (AgregaRenglonAutomatico)
            {
                IniciarEdicion(IndiceSeleccionado + 1);
            }
            else if (IndiceSeleccionado < ObtenerTotalRegistros())
            {
                IniciarEdicion(IndiceSeleccionado + 1);
            }
            else
            {
                if (EsUltimoControl)
                {
                    if (Paginabase.ObtenerBarraBotones() != null)
                    {
                        Paginabase.ObtenerBarraBotones().EnviarFoco();
                    }
                }
            }
        }

        /// <summary>
        /// Finds a control's position among the editor's children, which is its column number. A
        /// control that is not found also gives 0, the same as the first column.
        /// </summary>
        private int ObtenerNumeroColumna(UIElement control)
        {
            int columna = 0;
            foreach (UIElement item in _editor.Children)
            {
                if (item.Equals(control))
                {
                    return columna;
                }
                columna++;
            }
            return 0;
        }

        #endregion

        #region Eventos

        private void _menu_ClickMenu(object sender, EventArgs e)
        {
            // The menu passes its item's name as the sender. The selected row minus one is the
            // list position used for insert and delete.
            switch (sender.ToString())
            {
                case "itemMenuinsertar":
                    InsertarRegistro(IndiceSeleccionado - 1);
                    break;
                case "itemMenueliminar":
                    EliminarRenglon(IndiceSeleccionado - 1);
                    break;
                case "itemMenucopiar":
                    // The copy is a clone, so editing the row after copying does not change what
                    // will be pasted. The menu entry at position 2 is switched on after a copy and
                    // off again after a paste.
                    _memoria = ItemSeleccionado != null ? Tools.Clonar(ItemSeleccionado) : null;
                    _menu.HabilitarMenu(2, true);
                    break;
                case "itemMenupegar":
                    if (_memoria != null)
                    {
                        // If the entity has an Id property it is set to 0, so the pasted row does
                        // not carry the copied record's Id. The buffer is cleared after pasting,
                        // so each copy can be pasted only once.
                        if (_memoria.GetType().GetProperty("Id") != null)
                        {
                            _memoria.GetType().GetProperty("Id").SetValue(_memoria, 0, null);
                        }
                        AgregarRenglon(IndiceSeleccionado - 1, false, _memoria);
                        IniciarGrid(false, true);
                        _memoria = null;
                        _menu.HabilitarMenu(2, false);
                    }
                    break;           
            }
        }


        private void check_Click(object sender, EventArgs e)
        {
            CajaCheck control = (CajaCheck)sender;
            String nombreControl = control.Name;
            // The Name holds the row and column in its second and third '_' segments. The row is
            // 1-based and has one subtracted here: a name whose segments are 3 and 2 gives list
            // row 2 and column 2.
            int indiceRegistro = Int32.Parse(nombreControl.Split('_')[1]) - 1;
            int indiceColumna = Int32.Parse(control.Name.Split('_')[2]);
            if (!String.IsNullOrEmpty(Columnas[indiceColumna].PropiedadMapeo))
            {
                if (FuenteDatos != null)
                {
                    // Writes the new checked state straight into the bound record's property named
                    // by PropiedadMapeo. The source is enumerated into a list once to get the item
                    // and again to pass it as the target.
                    FuenteDatos.Cast<Object>().ToList()[indiceRegistro].GetType().GetProperty(Columnas[indiceColumna].PropiedadMapeo).SetValue(FuenteDatos.Cast<Object>().ToList()[indiceRegistro], control.IsChecked, null);
                }
            }
            if (_celdaCheckClic != null)
            {
                // Handlers get an Object[] holding the row and the column as the sender.
                _celdaCheckClic(new Object[] { indiceRegistro, indiceColumna }, new EventArgs());
            }
        }

        private void eti_Hipervinculo_onClick(object sender, EventArgs e)
        {
            Etiqueta control = (Etiqueta)sender;
            String nombreControl = control.Name;
            // Here the row segment is passed on unchanged, with no subtraction.
            int indiceRegistro = Int32.Parse(nombreControl.Split('_')[1]);
            int indiceColumna = Int32.Parse(control.Name.Split('_')[2]);
            if (_hipervinculoCeldaClic != null)
            {
                _hipervinculoCeldaClic(new Object[] { indiceRegistro, indiceColumna }, new EventArgs());
            }
        }

        private void imagen_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image control = (System.Windows.Controls.Image)sender;
            String nombreControl = control.Name;
            int indiceRegistro = Int32.Parse(nombreControl.Split('_')[1]);
            int indiceColumna = Int32.Parse(control.Name.Split('_')[2]);
            if (_imagenCeldaClic != null)
            {
                _imagenCeldaClic(new Object[] { indiceRegistro, indiceColumna }, new EventArgs());
            }
        }

        private void edtr_GotFocus(object sender, RoutedEventArgs e)
        {
            FrameworkElement control = sender as FrameworkElement;
            // Scrolls the focused editor into view before raising CeldaGotFocus, whose sender is
            // the editor's column number.
            scroll.ScrollIntoView(control);
            if (_celdaGotFocus != null)
            {
                _celdaGotFocus(ObtenerNumeroColumna(control), new EventArgs());
            }
        }

        #endregion

        #region Metodos Públicos

        /// <summary>
        /// Inserts into FuenteDatos through a reflected Insert method, so the source must expose a
        /// public Insert taking an index and an item. When no object is given, a new
        /// TipoEntidadCaptura is created.
        /// </summary>
        public void InsertarRegistro(int indiceInsertar, bool proponerRegistro = true, Object objInsertar = null)
        {
            if (FuenteDatos != null)
            {
                FuenteDatos.GetType().GetMethod("Insert").Invoke(FuenteDatos,
                                                                 new[]
                                                                     {         
                                                                         indiceInsertar,
                                                                         objInsertar == null ? Activator.CreateInstance(TipoEntidadCaptura)
                                                                         :  objInsertar
                                                                     });
                if (indiceInsertar == 1)
                {
                    ProponerUltimoRenglon = false;
                }
                IniciarGrid(false, true);
                // List position n is grid row n + 1. Inserting at 2 starts editing row 3 and fills
                // the editor from the record at position 1, the row above. Inserting at 0 has no
                // row above, so nothing is filled in.
                IniciarEdicion(indiceInsertar + 1);
                if (indiceInsertar > 0)
                {
                    if (proponerRegistro)
                    {
                        AsignarValoresEditor(FuenteDatos.Cast<Object>().ToList()[indiceInsertar - 1]);
                    }
                }
                ProponerUltimoRenglon = true;
                EsRenglonInsertado = true;
                // Records the 1-based row of the new record. FinalizarEdicionRenglon clears it
                // back to -1.
                IndiceRenglonInsertado = indiceInsertar + 1;
            }
        }

        /// <summary>
        /// Expects _bdrMensaje to hold a Grid whose first child is a TextBlock. The text is changed
        /// only when the message is shown, and hiding it leaves the old text in place.
        /// </summary>
        public void MostrarMensaje(bool mostrar, string mensaje = "", SolidColorBrush color = null)
        {
            if (_bdrMensaje != null)
            {
                if (!mostrar)
                {
                    _bdrMensaje.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _bdrMensaje.Visibility = Visibility.Visible;
                    ((TextBlock)(((Grid)_bdrMensaje.Child)).Children[0]).Text = mensaje;
                    if (color != null)
                    {
                        _bdrMensaje.Background = color;
                    }
                    else
                    {
                        // When no colour is given, the background is reset to white, so a colour
                        // from an earlier call does not carry over.
                        _bdrMensaje.Background = new SolidColorBrush(Colors.White);
                    }
                }
            }
        }

        #endregion
    }
}
