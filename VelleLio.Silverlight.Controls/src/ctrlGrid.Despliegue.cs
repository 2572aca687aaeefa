/*
 * Keeps the grid's column widths, row selection, sort icons, unique-value checks and edited data
 * in step with what the user does. When a splitter is dragged, the new width is copied from the
 * header grid to the body grid, the header label, each cell and the column model. The widths are
 * then saved to isolated storage as "index,width" pairs joined by '|', and
 * ObtenerConfiguracionColumnasIsolatedStorage reads them back. Row clicks go through
 * SeleccionarRenglon, which repaints the old and new row borders and moves focus out of the grid
 * when the index is 0 or past the last record. Editor values are written back to the selected item
 * by reflection, matching each editor child to a column by its position.
 */
using System;
using System.Reflection;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Interactivity;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    /// <summary>
    /// Control de uso múltiple, para ser utilizado como grid editable o como control maestro-detalle
    /// </summary>    
    public partial class ctrlGrid : System.Windows.Controls.UserControl
    {
        #region Métodos

        /// <summary>
        /// Asigna el ancho definitivo a la columna maestra y a la columna de detalle
        /// </summary>
        /// <param name="sender"></param>
        void ActualizarAnchoColumnaSplitter(object sender)
        {
            if (EsEdicion)
            {
                // Ends any edit in progress before the column widths change under the editor row.
                TerminarEdicion(false);
            }

            #region AnchoDefinitivo

            //Obtener el índice de la columna del splitter
            Int32 col = Int32.Parse(((GridSplitter)sender).Name.Split('_')[1]);
            // The splitter lives in grdEncabezados, so that grid already has the dragged width. It
            // is copied to the same column in grdBase so headers and body stay aligned; for a
            // splitter named "spl_3", col is 3.
            grdBase.ColumnDefinitions[col].Width = grdEncabezados.ColumnDefinitions[col].Width;

            #endregion

            #region ActualizarAnchoEncabezado

            // The header label may be a TextBlock or an Etiqueta. Both need their Width set
            // explicitly, or the text would keep its old width inside the resized column.
            if (grdEncabezados.FindName("txt_" + col) != null)
            {
                //Si es un textblock asignarle el ancho definitivo al textblock de nombres de columnas
                if (grdEncabezados.FindName("txt_" + col).GetType().Equals(typeof(TextBlock)))
                {
                    ((TextBlock)grdEncabezados.FindName("txt_" + col)).Width = grdEncabezados.ColumnDefinitions[col].Width.Value;
                    ((TextBlock)grdEncabezados.FindName("txt_" + col)).UpdateLayout();
                }
                else
                {
                    ((Etiqueta)grdEncabezados.FindName("txt_" + col)).Width = grdEncabezados.ColumnDefinitions[col].Width.Value;
                    ((Etiqueta)grdEncabezados.FindName("txt_" + col)).UpdateLayout();
                }

                // Storing the width in the column model is what lets
                // GrabarConfiguracionColumnasIsolatedStorage persist it and lets later rebuilds
                // reuse it.
                Columnas[col].Width = grdEncabezados.ColumnDefinitions[col].Width.Value;
            }
        
            #endregion
                                
            #region ActualizarAnchoCeldas

            // Ajustar el ancho de los TextBlock de los renglones
            for (int renglon = 0; renglon < grdBase.RowDefinitions.Count; renglon++)
            {
                // Cell TextBlocks are named "txtCelda_{row}_{col}". Rows with no cell in this
                // column return null from FindName and are skipped.
                if (grdBase.FindName(String.Format("txtCelda_{0}_{1}", renglon, col)) != null)
                {
                    ((TextBlock)grdBase.FindName(String.Format("txtCelda_{0}_{1}", renglon, col))).Width = grdEncabezados.ColumnDefinitions[col].Width.Value;
                }
            }
            #endregion

            // Persists the widths of all columns, not only the one that was resized.
            GrabarConfiguracionColumnasIsolatedStorage();
            
            // Drops the current editor row so CrearRenglonEditor builds a new one whose controls
            // match the new column widths.
            _editor = null;

            CrearRenglonEditor();                        

            grdBase.UpdateLayout();

        }

        /// <summary>
        /// Obtiene el ancho guardado en isolatedstorage por el nombre del control
        /// </summary>
        private void ObtenerConfiguracionColumnasIsolatedStorage()
        {
            // Skipped in the designer, where isolated storage has nothing to load.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                if (GrabarConfiguracion)
                {
                    string configuracion = string.Empty;
                    // The control's Name is the storage key. An unnamed grid has no key, so
                    // nothing is loaded for it.
                    string nombre = this.Name;

                    if (!string.IsNullOrEmpty(nombre))
                    {
                        //Verificar si existe la configuracion
                        nombre = nombre.Replace("/", "").Replace("|", "");

                        // '/' and '|' are stripped from the key first. '|' is also the separator
                        // inside the saved text.
                        configuracion = IsolatedStorage.LeerArchivo(nombre);

                        // An empty or missing file leaves the widths the columns already have.
                        if (!string.IsNullOrEmpty(configuracion))
                        {
                            //Asignar la configuracion
                            string[] columnas = configuracion.Split('|');
                            int c = 0;

                            // Saved widths are applied only when the saved count matches the
                            // current column count, so a grid whose columns changed ignores the
                            // old layout. For "0,100|1,80" and two columns, column 0 gets 100 and
                            // column 1 gets 80. The index before the comma is ignored; the
                            // position in the list decides the column.
                            if (columnas.Length.Equals(Columnas.Count))
                            {
                                foreach (string col in columnas)
                                {
                                    Columnas[c].Width = double.Parse(col.Split(',')[1]);
                                    c++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Graba la configuracion de las columnas
        /// En caso de que la cadena venga vacía, borra la configuración del archivo
        /// </summary>
        private void GrabarConfiguracionColumnasIsolatedStorage()
        {
            // Does nothing unless GrabarConfiguracion is on, the same switch the read path checks.
            if (GrabarConfiguracion)
            {
                string nombre = this.Name;
                string configuracion = string.Empty;
                int c = 0;

                if (!string.IsNullOrEmpty(nombre))
                {
                    foreach (ColumnaGrid col in Columnas)
                    {
                        // Builds one "index,width|" entry per column. Widths 100 and 80 give
                        // "0,100|1,80|" before the trailing pipe is removed.
                        configuracion += String.Format("{0},{1}|", c, col.Width);
                        c++;
                    }

                    // With zero columns the text stays empty and no Substring is attempted.
                    if (!string.IsNullOrEmpty(configuracion))
                    {
                        //Quitar ultimo pipe
                        configuracion = configuracion.Substring(0, configuracion.Length - 1);
                    }

                    // The old file is removed before the new text is written under the sanitized
                    // name.
                    IsolatedStorage.BorrarArchivo(nombre);

                    nombre = nombre.Replace("/", "").Replace("|", "");

                    IsolatedStorage.GrabarArchivo(configuracion, nombre);
                }
            }
        }

        /// <summary>
        /// Returns the text of the second child of the header Grid on the selected tab of
        /// "tabPanelPrincipal", or an empty string when there is no Principal.
        /// </summary>
        private string ObtenerNombrePantalla()
        {
            if (Principal != null)
            {
                TabControl tab = (TabControl)Principal.FindName("tabPanelPrincipal");

                Grid encabezado = (Grid)((TabItem)tab.SelectedItem).Header;

                string nombre = ((TextBlock)encabezado.Children[1]).Text;

                return nombre;
            }
            else
            {
                return string.Empty;
            }

        }

        #region Cambiar estado

        private void HabilitarControl(bool habilitar)
        {
            // Reinitializes the grid with fixed arguments; the habilitar value is not passed on.
            IniciarGrid(false, true, null, false);
        }
        #endregion
        #endregion
        #region Validaciones

        /// <summary>
        /// Checks uniqueness using the editor control of every column and stops at the first column
        /// that fails.
        /// </summary>
        private bool ValidarUnicoTodosRegistros()
        {
            bool valido = true;

            for (int numCol = 0; numCol < Columnas.Count; numCol++)
            {
                if (!ValidarUnico(this.ObtenerControlColumna(numCol)))
                {
                    return false;
                }
            }

            return valido;
        }
        #region Valida Unico
        /// <summary>
        /// Returns false only when the value in the given editor control already exists in another
        /// row and the grid is editing. In every other case it returns true.
        /// </summary>
        private bool ValidarUnico(UIElement col)
        {
            if (col != null)
            {
                // If the previous check had already raised a uniqueness error, this call clears
                // the flag and passes without checking again. This keeps one failed value from
                // blocking the next validation in a loop.
                if (!_hayErrorCampoUnico)
                {
                    // The count includes the trailing blank row, which the inner check skips.
                    int TotalRegistros = ObtenerTotalRegistros();
                    string cadena = string.Empty;

                    
                    // Only CajaTexto and ComboText supply a value to compare. Other controls
                    // compare as an empty string. A combo is compared by its SelectedId, not its
                    // text.
                    if (col.GetType().Equals(typeof(CajaTexto)))
                    {
                        cadena = ((CajaTexto)col).Text;
                    }
                    else if (col.GetType().Equals(typeof(ComboText)))
                    {
                        cadena = ((ComboText)col).SelectedId.ToString();
                    }

                    //Si el nombre del campo de la base de datos es diferente de vacío
                    if (!string.IsNullOrEmpty(Columnas[ObtenerNumeroColumna(col)].PropiedadMapeo))
                    {
                        //Si el campo de la base de datos es único
                        if (Columnas[ObtenerNumeroColumna(col)].Unico)
                        {
                            //recorrer cada registro
                            for (int r = 0; r < TotalRegistros; r++)
                            {
                                //Si el registro del renglon es diferente al renglon que se está validando
                                if (r != (IndiceSeleccionado - 1))
                                {
                                    //Validar que el registro no sea el último debido a que el último seguramente estará vacío

                                    if (r < (TotalRegistros - 1))
                                    {
                                        //Obtener el objeto a comparar
                                        object objetoRenglon = FuenteDatos.Cast<object>().ToList()[r];

                                        //Si el valor de memoria que se extrajo del renglon es diferente a nulo
                                        if (Tools.ObtenerValorPropiedad(Columnas[ObtenerNumeroColumna(col)].PropiedadMapeo, objetoRenglon, false) != null)
                                        {
                                            //Si el valor de memoria es igual al campo de la caja de texto / combo, entonces que regrese falso
                                            if (Tools.ObtenerValorPropiedad(Columnas[ObtenerNumeroColumna(col)].PropiedadMapeo, objetoRenglon, false).ToString().ToLower().TrimStart(new char[] { }).TrimEnd(new char[] { }).Equals(cadena.ToLower().TrimStart(new char[] { }).TrimEnd(new char[] { })))
                                            {
                                                // A duplicate is reported only while editing;
                                                // outside edit mode the loop goes on and the method
                                                // returns true.
                                                if (this.EsEdicion)
                                                {
                                                    // Set so the next validation call clears it and
                                                    // passes, as handled at the top of this method.
                                                    _hayErrorCampoUnico = true;

                                                    // The alert is shown once per grid; this method
                                                    // never resets _existeMensajeCampoExistente.
                                                    if (!_existeMensajeCampoExistente)
                                                    {
                                                        _existeMensajeCampoExistente = true;

                                                        // Empty-text and empty-array TrimStart/TrimEnd trim
                                                        // whitespace, so " ABC" and "abc" count as equal
                                                        // values.
                                                        CajaAlerta.Mostrar
                                                        (
                                                            string.Format("El campo {0} ya existe", Columnas[ObtenerNumeroColumna(col)].Encabezado),
                                                            enumTipoAlerta.info,
                                                            enumTipoSecuenciaBotones.Aceptar,
                                                            delegate { }
                                                        );
                                                    }

                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                else
                {
                    // Second half of the one-shot error flag: after a reported duplicate, the next
                    // call resets it and passes.
                    _hayErrorCampoUnico = false;
                }
            }
            
            //Si el flujo llegó hasta aquí entonces el ítem fue validado correctamente
            return true;

        }

        #endregion
        #endregion
        #region Métodos de despliegue

        /// <summary>
        /// Pone la imagen apropiada al encabezado (ascendente, descendente)
        /// </summary>
        /// <param name="col"></param>
        /// <param name="orden"></param>
        private void CambiarImagenOrdenColumna(int col, ListSortDirection? orden)
        {
            // Resets every column's sort image first, so at most one column shows a direction.
            OcultarImagenesOrden();


            Image img = ObtenerImagenOrdenado(col);

            if (img != null)
            {
                // A null direction collapses the image for this column. The other columns keep the
                // neutral image set just above.
                if (orden.HasValue)
                {
                    img.Visibility = Visibility.Visible;

                    if (orden.Equals(ListSortDirection.Ascending))
                    {
                        img.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/imagenes/Grid/sort_asc.png", UriKind.Relative));
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/imagenes/Grid/sort_desc.png", UriKind.Relative));
                    }
                }
                else
                {
                    img.Visibility = Visibility.Collapsed;
                }
            }

        }

        /// <summary>
        /// Se pone la imagen de no-ordenado a todas las columnas
        /// </summary>
        private void OcultarImagenesOrden()
        {
            // Assumes each column has an image named "imgOrd_{c}" in grdBase.
            for (int c = 0; c < Columnas.Count; c++)
            {
                ObtenerImagenOrdenado(c).Source = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/imagenes/Grid/sort_clean.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Obtiene el controle tipo imagen del control grid
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        private Image ObtenerImagenOrdenado(int col)
        {
            return (Image)grdBase.FindName(String.Format("imgOrd_{0}", col));
        }

        #endregion

        #region Datos

        /// <summary>
        /// Convierte los datos a la entidad usada
        /// y quita el registro vacío
        /// </summary>
        /// <returns></returns>
        public object ObtenerListaDatos()
        {
            // In editor mode FuenteDatos is cloned so that removing the blank row does not change
            // the list the grid is showing.
            if (EsEditor)
            {
                //Para evitar errores por colecciones enumeradas (foreach)
                dynamic lista = Tools.Clonar<object>(FuenteDatos);

                // With automatic row adding, the last item is the blank entry row. RemoveAt is
                // called by reflection on the clone's runtime type. With three real rows plus the
                // blank one, the total is 4 and index 3 is removed.
                if (AgregaRenglonAutomatico)
                {
                    // Esto se puede hacer por reflection, debido a que la lista ya está casteada
                    lista.GetType().GetMethod("RemoveAt").Invoke(lista, new object[] { (ObtenerTotalRegistros() - 1) });
                }

                return lista;
            }
            else
            {
                // Si pasan la lista ya casteada

                if (this.FuenteDatos != null)
                {
                    // A generic List<T> source is first flattened to List<object> and then
                    // converted by ObtenerDatosCasteados. Any other source type is returned as it
                    // is.
                    if (FuenteDatos.GetType().Name == "List`1")
                    {
                        return ObtenerDatosCasteados(FuenteDatos.Cast<object>().ToList());
                    }
                    else
                    {
                        return FuenteDatos;
                    }
                }
                else
                {
                    // With no data source, a new empty instance of TipoEntidadCapturaLista is
                    // returned, or null if that type is not set.
                    if (TipoEntidadCapturaLista != null)
                    {
                        return Activator.CreateInstance(TipoEntidadCapturaLista);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Asigna los valores de los editores al objeto de la fila actual
        /// </summary>
        private void AsignarValoresEditoresRgistro()
        {
            // Does nothing when no row is selected.
            if (ItemSeleccionado != null)
            {
                // col counts the editor's children in order, so the children must line up
                // one-to-one with Columnas. An Etiqueta writes nothing but still moves col
                // forward.
                int col = 0;

                foreach (UIElement item in _editor.Children)
                {
                    if (item.GetType().Equals(typeof(Etiqueta)))
                    {
                    }
                    else if (item.GetType().Equals(typeof(CajaTexto)))
                    {
                        CajaTexto caja = (CajaTexto)item;

                        if (!string.IsNullOrEmpty(Columnas[col].PropiedadMapeo))
                        {
                            // Text editors go through Tools.SetearValorPropiedad, which takes the
                            // text and the mapping path. Dates and checks are set directly on a
                            // top-level property.
                            Tools.SetearValorPropiedad(Columnas[col].PropiedadMapeo, ItemSeleccionado, caja.Text);
                        }
                    }
                    else if (item.GetType().Equals(typeof(ctrlFecha)))
                    {
                        ctrlFecha caja = (ctrlFecha)item;

                        if (!string.IsNullOrEmpty(Columnas[col].PropiedadMapeo))
                        {
                            ItemSeleccionado.GetType().GetProperty(Columnas[col].PropiedadMapeo).SetValue(ItemSeleccionado, caja.Fecha, null);
                        }
                    }
                    else if (item.GetType().Equals(typeof(ComboText)))
                    {
                        ComboText caja = (ComboText)item;

                        if (!string.IsNullOrEmpty(Columnas[col].PropiedadMapeo))
                        {
                            // A SelectedId of 0 or less means nothing is picked. The first segment
                            // of the path is then set to null, so "Cliente.Id" clears Cliente
                            // rather than setting Id.
                            if (caja.SelectedId > 0)
                            {
                                Tools.SetearValorPropiedad(Columnas[col].PropiedadMapeo, ItemSeleccionado, caja.SelectedId.ToString());
                            }
                            else
                            {
                                ItemSeleccionado.GetType().GetProperty(Columnas[col].PropiedadMapeo.Split('.')[0]).SetValue(ItemSeleccionado, null, null);
                            }
                        }
                    }
                    else if (item.GetType().Equals(typeof(CajaCheck)))
                    {
                        CajaCheck caja = (CajaCheck)item;

                        // Like the other editors, this branch checks for an empty
                        // PropiedadMapeo first.
                        if (!string.IsNullOrEmpty(Columnas[col].PropiedadMapeo))
                        {
                            ItemSeleccionado.GetType().GetProperty(Columnas[col].PropiedadMapeo).SetValue(ItemSeleccionado, caja.IsChecked, null);
                        }
                    }

                    // Advances for every child, including types not handled above.
                    col++;
                }
            }
        }
        #endregion

        #region Eventos

        //Clic en el textblock (para seleccionar la fila actual)
        void ClicRenglonGrid(object sender, MouseButtonEventArgs e)
        {
            // Row TextBlocks are named "{prefix}_{row}", so the number after the first '_' is the
            // 1-based row.
            TextBlock txt = (TextBlock)sender;

            Int32 numRenglon = Int32.Parse(txt.Name.Split('_')[1]);

            //Seleccionar el renglon
            SeleccionarRenglon(numRenglon);

            // The row is selected before the double-click check, so both single and double clicks
            // update the selection first.
            if (MouseButtonHelper.IsDoubleClick(sender, e))
            {
                // Subscribers receive 2 as the sender for a double click and 1 for a single click,
                // not the clicked control.
                if (_renglonClic != null)
                {
                    _renglonClic(2, new EventArgs());
                }

                // Enter navigation is turned off only while IniciarEdicion runs and turned back on
                // right after.
                AplicaNavegacionEnter = false;
                IniciarEdicion(IndiceSeleccionado);
                AplicaNavegacionEnter = true;
            }
            else
            {
                if (_renglonClic != null)
                {
                    _renglonClic(1, new EventArgs());
                }
            }
        }

        //Clic derecho en el textblock (para seleccionar la fila actual y abrir MenuClickDerecho control)
        void ClicDerechoRenglonGrid(object sender, MouseButtonEventArgs e)
        {
            // Parses the row number the same way as the left click, and selects the row before
            // showing the menu.
            TextBlock txt = (TextBlock)sender;

            Int32 numRenglon = Int32.Parse(txt.Name.Split('_')[1]);

            //Seleccionar el renglon
            SeleccionarRenglon(numRenglon);

            MostrarMenu(e);

            if (_renglonDerechoClic != null)
            {
                // Unlike the left click, subscribers get the row number and the mouse arguments.
                _renglonDerechoClic(numRenglon, e);
            }
        }

        private void MostrarMenu(MouseButtonEventArgs e)
        {
            if (ManejaContextMenu)
            {
                // The menu is built on first use and reused. The ClickMenu handler is attached
                // only once.
                if (_menu == null)
                {
                    _menu = new MenuClickDerecho();
                    _menu.Visibility = Visibility.Visible;
                    
                    //Elegir fondo personalizado (null es el el default)
                    _menu.Fondo = null;
                    _menu.FocoItem = null;

                    _menu.Items.Add(new ClickDerechoItem { Nombre = "copiar", Texto = "Copiar", Icono = new Image { Source = new BitmapImage(new Uri("../Content/imagenes/copiar.png", UriKind.RelativeOrAbsolute)) } });
                    _menu.Items.Add(new ClickDerechoItem { Nombre = "pegar", Habilitado = false, Texto = "Pegar", Icono = new Image { Source = new BitmapImage(new Uri("../Content/imagenes/pegar.png", UriKind.RelativeOrAbsolute)) } });
                    _menu.Items.Add(new ClickDerechoItem { Nombre = "insertar", Texto = "Insertar", Icono = new Image { Source = new BitmapImage(new Uri("../Content/imagenes/insertar_renglon.png", UriKind.RelativeOrAbsolute)) } });

                    _menu.Items.Add(new ClickDerechoItem { Nombre = "eliminar", Texto = "Eliminar", Icono = new Image { Source = new BitmapImage(new Uri("../Content/imagenes/borrar_renglon.png", UriKind.RelativeOrAbsolute)) } });

                    _menu.ClickMenu += new EventHandler(_menu_ClickMenu);
                }

                // When the selected row equals the record count, which is the last row, menu entry
                // 1 is disabled; otherwise it is enabled.
                if (IndiceSeleccionado.Equals(ObtenerTotalRegistros()))
                {
                    _menu.HabilitarMenu(1, false);
                }
                else
                {
                    _menu.HabilitarMenu(1, true);
                }

                // Positions the menu at the mouse position relative to the root visual.
                _menu.PosicionarXY(e.GetPosition(null).X, e.GetPosition(null).Y);
                
                // si no está en edición, abrir el menú
                if (!EsEdicion)
                {
                    _menu.Mostrar(true);
                }
            }
        }
        #region SelectorRenglon
        /// <summary>
        /// Selecciona el renglón indicado
        /// </summary>
        /// <param name="numRenglon"></param>
        public void SeleccionarRenglon(int numRenglon)
        {
            // A disabled grid ignores selection requests entirely, including the focus moves at
            // rows 0 and past the end.
            if (!Habilitar)
            {
                return;
            }

            AsignarAyuda();

            // Any open context menu is closed before selection changes.
            if (_menu != null)
            {
                _menu.Mostrar(false);
            }

            // Subscribers get an array of the new index and the old index, raised before the old
            // row is repainted.
            if (numRenglon != this.IndiceSeleccionado)
            {
                if (_cambioSeleccion != null)
                {
                    _cambioSeleccion(new object[] { numRenglon, IndiceSeleccionado }, new EventArgs());
                }
            }

            // Ends any edit on the previous row before the highlight moves.
            TerminarEdicion(false);

            // Rows are Borders named "renglon_{n}". Indices with no border, such as 0 or one past
            // the end, skip the repaint but still reach the focus handling below.
            Border border = (Border)grdBase.FindName("renglon_" + numRenglon);

            if (border != null)
            {
                DeSeleccionarRenglon(IndiceSeleccionado);

                //Sí no es el primer renglon, ponerle el top border
                if (numRenglon == 1)
                {
                    // Both branches currently give a 1-pixel border on all four sides.
                    border.BorderThickness = new Thickness(1);
                }
                else
                {
                    border.BorderThickness = new Thickness(1, 1, 1, 1);
                }

                                
                border.BorderBrush = new SolidColorBrush(Colors.Red);
                border.Background = new SolidColorBrush(Tools.ObtenerColorPorHexa("#A3E1FF"));
                // Scrolls the newly selected row into view before focus and the index are updated.
                scroll.ScrollIntoView(border);

                this.Focus();

                this.IndiceSeleccionado = numRenglon;

                AsignarAyuda();
            }

            // Row 0 means the user moved above the first row. Focus goes to the previous control,
            // or, for the first control, the parent popup is closed or the page moves to the
            // previous tab. Then _onControlAtras is raised.
            if (numRenglon.Equals(0))
            {
                if (!EsPrimerControl)
                {
                    EnviarFocoControlAnterior();
                }
                else
                {
                    // The nearest Popup ancestor is looked up from Parent.
                    Popup padre = AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), Parent, "") as Popup;

                    if (padre != null)
                    {
                        padre.Close();
                    }
                    else
                    {
                        if (Paginabase != null)
                        {
                            Paginabase.NavegarTabAnterior();
                        }
                    }
                }

                if (_onControlAtras != null)
                {
                    _onControlAtras(this, new EventArgs());
                }
            }

            // An index past the record count means the user moved beyond the last row, and focus
            // leaves the grid forward.
            if (numRenglon > ObtenerTotalRegistros())
            {
                if (EsUltimoControl)
                {
                    // For the last control, the page's button bar gets focus, or the button bar of
                    // the enclosing popup when there is no page.
                    if (Paginabase != null)
                    {
                        if (Paginabase.ObtenerBarraBotones() != null)
                        {
                            Paginabase.ObtenerBarraBotones().EnviarFoco();
                        }
                    }
                    else
                    {
                        Popup padre = AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), Parent, "") as Popup;

                        if (padre != null)
                        {
                            if (padre.ObtenerBarraBotones() != null)
                            {
                                padre.ObtenerBarraBotones().EnviarFoco();
                                Tools.TimerUnaSolaVez(150, delegate
                                {
                                    padre.ObtenerBarraBotones().EnviarFoco();
                                });
                            }
                        }
                    }
                }
                else
                {
                    EnviarFocoControlSiguiente();
                }
            }
        }

        /// <summary>
        /// Shows TextoAyuda in the main help block when Principal exists, otherwise in
        /// "txtAyudaPopup" inside the nearest DockPanel named "dpPopup", if one is found.
        /// </summary>
        private void AsignarAyuda()
        {
            if (Principal != null)
            {
                ((ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = TextoAyuda;
            }
            else
            {
                DockPanel dp = AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup") as DockPanel;

                if (dp != null)
                {
                    if (dp.FindName("txtAyudaPopup") != null)
                    {
                        ((ctrlBloqueTexto)dp.FindName("txtAyudaPopup")).Text = TextoAyuda; 
                    }
                }
            }
        }

        /// <summary>
        /// Restores a row to its unselected look. Negative indices are ignored, and indices with no
        /// border do nothing.
        /// </summary>
        public void DeSeleccionarRenglon(int numRenglon)
        {
            if (numRenglon < 0)
            {
                return;
            }

            Border border = (Border)grdBase.FindName("renglon_" + numRenglon);

            if (border != null)
            {
                // Top thickness 0 lets adjacent rows share one line instead of doubling it.
                border.BorderThickness = new Thickness(1, 0, 1, 1);
                border.BorderBrush = new SolidColorBrush(Colors.LightGray);

                // Alternating backgrounds: odd rows such as 1 and 3 use Color1, even rows use
                // Color2.
                if (numRenglon % 2 != 0)
                {
                    border.Background = new SolidColorBrush(this.Color1);
                }
                else
                {
                    border.Background = new SolidColorBrush(this.Color2);
                }
            }
        }

        #endregion
        #endregion
    }
}
