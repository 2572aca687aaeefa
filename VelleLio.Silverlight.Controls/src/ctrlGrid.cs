/*
 * Sorts the bound records, builds the column headers and draws the data rows and cells of the
 * grid. Both sorting paths pick a key from the column (PropiedadMapeo, or Render when
 * OrdenarPorRender is set), order FuenteDatos by values read through ObtenerValorParaOrdenar, and
 * assign the result back to FuenteDatos. The header-click path keeps state across calls in
 * _ultimoOrdenado, _direccionOrdenado, _campoOrdenado and FuenteDatosOrdenado. DibujarColumnas
 * clears both grids, gives grdBase a zero-height row 0 and names each header element with its
 * column index. The click handler later parses that index back out of the name, and
 * DibujarRenglones places records from row 1 onward.
 */
namespace VelleLio.Silverlight.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using VelleLio.Silverlight.Base;
    using VelleLio.Silverlight.Controls.Core;

    public partial class ctrlGrid : UserControl
    {
        #region Metodos Publicos

        /// <summary>
        /// Metodo que se encarga de ordenar por columna
        /// </summary>
        /// <param name="numeroColumna">Numero de columna que se ordenara</param>
        /// <param name="orden">Ordenamiento que se va a aplicar</param>
        public void OrdenarPorColumna(int numeroColumna, ListSortDirection orden = ListSortDirection.Ascending)
        {
            // With no data source the method does nothing, and neither the before-sort nor the
            // after-sort handler is raised.
            if (this.FuenteDatos != null)
            {
                // In an editor grid that appends rows automatically, the record at position total
                // minus one is removed before sorting, so it is not ordered among the other
                // records.
                if (this.EsEditor && this.AgregaRenglonAutomatico)
                {
                    this.EliminarRenglon(this.ObtenerTotalRegistros() - 1, false, false, false);
                }

                // The before-sort handler runs after that removal but before any ordering, so it
                // sees the data without the last record.
                if (_antesDeOrdenar != null)
                {
                    _antesDeOrdenar(this, new EventArgs());
                }

                // The key defaults to the mapped property. If the column has a non-empty Render
                // and OrdenarPorRender is true, the Render name is used instead. For example,
                // PropiedadMapeo "Id" with Render "Nombre" sorts by "Nombre" only when the flag is
                // set.
                string ordenarPor = this.Columnas[numeroColumna].PropiedadMapeo;

                if (!String.IsNullOrEmpty(Columnas[numeroColumna].Render))
                {
                    if (this.Columnas[numeroColumna].OrdenarPorRender)
                    {
                        ordenarPor = this.Columnas[numeroColumna].Render;
                    }
                }

                // Ordering is deferred: OrderBy and ObtenerValorParaOrdenar run only when ToList
                // is called below, which happens before FuenteDatos is replaced.
                IEnumerable<object> lstFuente = FuenteDatos.Cast<object>();

                if (orden.Equals(ListSortDirection.Ascending))
                {
                    lstFuente = lstFuente.OrderBy(x => ObtenerValorParaOrdenar(x, ordenarPor));
                }
                else
                {
                    lstFuente = lstFuente.OrderByDescending(x => ObtenerValorParaOrdenar(x, ordenarPor));
                }


                // When a capture list type is configured, the sorted items are copied into a new
                // instance of that type. Otherwise FuenteDatos becomes a plain List<object>.
                if (this.TipoEntidadCapturaLista != null)
                {
                    this.FuenteDatos = (IEnumerable)this.ObtenerDatosCasteados(lstFuente.Cast<object>().ToList());
                }
                else
                {
                    this.FuenteDatos = lstFuente.Cast<object>().ToList();
                }

                // Storing the key lets the header-click path tell a click on the same column from
                // a click on a different one.
                _campoOrdenado = ordenarPor;
                CambiarImagenOrdenColumna(numeroColumna, _direccionOrdenado);

                if (_despuesDeOrdenar != null)
                {
                    _despuesDeOrdenar(this, new EventArgs());
                }
            }
        }
        
        /// <summary>
        /// Metodo que se encarga de ordenar cuando se da click en la columna
        /// </summary>
        /// <param name="sender">Object que disparo el evento</param>
        private void OrdenarPorColumna(object sender)
        {
            // This stays true except on the click that restores the saved original order. That
            // click assigns FuenteDatos directly and must skip the re-sort below.
            bool HacerOrdenamientoConsecutivo = true;

            if (this.FuenteDatos != null)
            {
                // The column index comes from the clicked element's Name. For example, "txt_3"
                // splits on '_' into "txt" and "3", giving column 3. The same works for
                // "imgOrd_3".
                int numColumna = int.Parse(Tools.ObtenerValorPropiedad("Name", sender).ToString().Split('_')[1]);

                // Only plain-text headers sort. Hyperlink headers built as Etiqueta in
                // DibujarColumnas raise their own click event instead.
                if (Columnas[numColumna].TipoEncabezado == enumTipoHeader.Ninguno)
                {
                    
                    // Pending edits are closed and the inserted row is removed before the source
                    // is read, so neither ends up in the ordered data.
                    if (EsEditor)
                    {
                        TerminarEdicion(true);
                    }
                    EliminarRenglonInsertado();

                    if (this.EsEditor && this.AgregaRenglonAutomatico)
                    {
                        this.EliminarRenglon(this.ObtenerTotalRegistros() - 1, false, false, false);
                    }

                    if (_antesDeOrdenar != null)
                    {
                        _antesDeOrdenar(this, new EventArgs());
                    }

                    string ordenarPor = this.Columnas[numColumna].PropiedadMapeo;

                    if (!String.IsNullOrEmpty(Columnas[numColumna].Render))
                    {
                        if (this.Columnas[numColumna].OrdenarPorRender)
                        {
                            ordenarPor = this.Columnas[numColumna].Render;
                        }
                    }

                    IEnumerable<object> lstFuente = FuenteDatos.Cast<object>();

                    // Clicking a header cycles three states: the first click on a column saves the
                    // original order if it is not saved yet and sorts descending, the second sorts
                    // ascending, the third restores the saved order and clears the state so the
                    // next click starts again.
                    if (_ultimoOrdenado == null || !String.Equals(_campoOrdenado, ordenarPor))
                    {
                        //guardamos el orden original
                        if (_ultimoOrdenado == null)
                        {
                            // The original order is saved only when no sort cycle is active. It is
                            // a JSON round trip into the source's own type, so the copy is not
                            // affected by later reassignments. Switching to another column
                            // mid-cycle keeps this first snapshot.
                            try
                            {
                                FuenteDatosOrdenado = (IEnumerable)JsonManager.ConvertJsonToObject(FuenteDatos.GetType(), JsonManager.ConvertObjectToJSON(FuenteDatos));
                            }
                            catch
                            {
                                // If the JSON conversion throws, the snapshot falls back to the
                                // cast view over the current FuenteDatos object rather than a
                                // copy.
                                FuenteDatosOrdenado = lstFuente;
                            }
                        }

                        // A new column, or a fresh cycle, always starts descending.
                        lstFuente = lstFuente.OrderByDescending(x => ObtenerValorParaOrdenar(x, ordenarPor));

                        _direccionOrdenado = ListSortDirection.Descending;
                        _ultimoOrdenado = _direccionOrdenado;
                    }
                    else
                    {
                        // An ascending state on the same column means this is the third click in
                        // the cycle.
                        if (_direccionOrdenado.Equals(ListSortDirection.Ascending))
                        {
                            // The saved order is restored and the snapshot is cleared, so the next
                            // click on any column saves a new one.
                            this.FuenteDatos = this.FuenteDatosOrdenado;
                            this.FuenteDatosOrdenado = null;

                            HacerOrdenamientoConsecutivo = false;

                            _ultimoOrdenado = null;
                        }
                        else
                        {
                            // The second click on the same column sorts ascending.
                            lstFuente = lstFuente.OrderBy(x => ObtenerValorParaOrdenar(x, ordenarPor));

                            _direccionOrdenado = ListSortDirection.Ascending;
                            _ultimoOrdenado = _direccionOrdenado;
                        }
                    }

                    if (HacerOrdenamientoConsecutivo)
                    {
                        if (this.TipoEntidadCapturaLista != null)
                        {
                            this.FuenteDatos = (IEnumerable)this.ObtenerDatosCasteados(lstFuente.Cast<object>().ToList());
                        }
                        else
                        {
                            this.FuenteDatos = lstFuente.Cast<object>().ToList();
                        }
                    }

                    _campoOrdenado = ordenarPor;
                    // _ultimoOrdenado is null after a restore, so the icon call receives no
                    // direction in that case.
                    CambiarImagenOrdenColumna(numColumna, _ultimoOrdenado);

                    if (_despuesDeOrdenar != null)
                    {
                        _despuesDeOrdenar(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Metodo que se encarga de eliminar de la coleccion de registros el items en edicion que se encuentra hasta que inserta
        /// un nuevo rengon
        /// </summary>
        public void EliminarRenglonInsertado()
        {
            // IndiceRenglonInsertado is one greater than the list position. A value of 3 removes
            // the third item, at position 2. Remove is found by reflection, so FuenteDatos must
            // expose a public method with that name. The index is reset to -1 so a second call
            // does nothing.
            if (IndiceRenglonInsertado >= 0)
            {
                this.FuenteDatos.GetType()
                                .GetMethod("Remove")
                                .Invoke(this.FuenteDatos, new object[] { this.FuenteDatos.Cast<object>().ToList()[IndiceRenglonInsertado - 1] });

                IndiceRenglonInsertado = -1;
            }
        }

        /// <summary>
        /// Metodo que se encarga de poner el foco en el grid.
        /// </summary>
        /// <param name="milisegundos">Milisegundos para colocar el foco</param>
        public void Foco(int milisegundos = 150)
        {
            // Focus navigation is suppressed for a fixed 150 ms, whatever delay is requested for
            // the selection.
            _noNavegarFoco = true;

            Tools.TimerUnaSolaVez(150, (s, a) =>
            {
                _noNavegarFoco = false;
            });

            // After the requested delay, the first row is selected when there is data; otherwise
            // the help message is shown through AsignarAyuda.
            Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
            {
                if (this.FuenteDatos != null)
                {
                    SeleccionarRenglon(1);
                }
                else
                {
                    AsignarAyuda();
                }
            });
        }

        /// <summary>
        /// Metodo que se encarga de castear un objeto anonimo al tipo de entidad de captura configurado.
        /// </summary>
        /// <param name="lista">Objeto anonimo con los datos provenientes de la coleccion de registros</param>
        /// <returns>Objeto a castear</returns>
        public object ObtenerDatosCasteados(IList<object> lista)
        {
            // TipoEntidadCapturaLista must have a public parameterless constructor and an Add
            // method. Items are added in the order given, so the sorted order is kept. An empty
            // list yields an empty instance.
            object datosCasteados = Activator.CreateInstance(this.TipoEntidadCapturaLista);

            foreach (object objeto in lista)
            {
                datosCasteados.GetType().GetMethod("Add").Invoke(datosCasteados, new object[] { objeto });
            }

            return datosCasteados;
        }

        /// <summary>
        /// ExpandoObject records are read as a dictionary by key, and other records by reflected
        /// property. A missing key throws KeyNotFoundException. A missing property makes
        /// GetProperty return null, so GetValue throws.
        /// </summary>
        private static object ObtenerValorParaOrdenar(object registro, string propiedad)
        {
            if (registro.GetType().ToString().Equals("System.Dynamic.ExpandoObject"))
            {
                return ((IDictionary<string, object>)registro)[propiedad];
            }

            return registro.GetType().GetProperty(propiedad).GetValue(registro, null);
        }

        #endregion Metodos Publicos

        #region Encabezado
                
        /// <summary>
        /// Metodo que se encarga de dibujar las columnas y los campos de cada una de las columnas
        /// </summary>
        private void DibujarColumnas()
        {
            // Every redraw starts from empty grids, so column and row definitions are never
            // appended to stale ones.
            LimpiarGrid();

            this.grdEncabezados.ColumnDefinitions.Clear();
            this.grdEncabezados.RowDefinitions.Clear();

            this.grdBase.ColumnDefinitions.Clear();
            this.grdBase.RowDefinitions.Clear();

            Boolean renglonUnico = true;

            if (this.Columnas != null)
            {
                if (this.Columnas.Count > 0)
                {
                    // The stored column configuration is loaded before the loop, so the column
                    // values read below are the ones in effect after loading.
                    ObtenerConfiguracionColumnasIsolatedStorage();

                    //Recorrido de las columnas
                    int NumeroColumna = 0;
                    foreach (ColumnaGrid columna in this.Columnas)
                    {
                        UIElement header = null;

                        ctrlSeparadorGrid separador = new ctrlSeparadorGrid();

                        Border borderColumna = new Border();
                        borderColumna.Name = String.Format("bdr_encabezado_{0}", NumeroColumna);
                        borderColumna.BorderBrush = new SolidColorBrush(Tools.ObtenerColorPorHexa("#AFBCCA"));
                        borderColumna.Background = ColorEncabezado;
                        // Every header gets a one-pixel right border except the last. With 4
                        // columns, index 3 gets 0.
                        borderColumna.BorderThickness = new Thickness(0, 0, NumeroColumna.Equals(this.Columnas.Count - 1) ? 0 : 1, 0);
                        borderColumna.SetValue(Grid.RowProperty, 0);
                        borderColumna.SetValue(Grid.ColumnProperty, NumeroColumna);
                        Canvas.SetZIndex(borderColumna, 0);

                        if (this.OcultarEncabezados)
                        {
                            borderColumna.Height = 0;
                            borderColumna.Visibility = Visibility.Collapsed;
                        }

                        this.grdEncabezados.Children.Add(borderColumna);

                        // Header and base rows are added only on the first column. grdBase gets a
                        // zero-height row 0, which is why data rows are numbered from 1.
                        if (renglonUnico)
                        {
                            this.grdBase.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0) });
                            this.grdEncabezados.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(this.AltoEncabezado) });

                            renglonUnico = false;
                        }

                        // Each column gets matching definitions in the header grid and the body
                        // grid, so header and cells line up at the same width.
                        this.grdEncabezados.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(columna.Width), MinWidth = 0 });
                        this.grdBase.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(columna.Width) });

                        // Text headers are 8 pixels narrower than the column, which leaves room
                        // for the 8-pixel sort image. Columns narrower than 8 keep their full
                        // width.
                        if (columna.TipoEncabezado.Equals(enumTipoHeader.Ninguno))
                        {
                            //se crea el texto para mostrar el header del grid
                            header = new TextBlock()
                            {
                                Width = columna.Width >= 8 ? columna.Width - 8 : columna.Width, 
                                TextAlignment = columna.AlineacionEncabezado,
                                Foreground = new SolidColorBrush(Colors.Black),
                                Margin = new Thickness(5, 0, -5, 0),
                                Name = "txt_" + NumeroColumna,
                                Cursor = Cursors.Hand,
                                Text = columna.Encabezado,
                                Height = AltoEncabezado,
                                FontFamily = new FontFamily("Tahoma"),
                                FontSize = 11
                            };

                            // When the grid is disabled, text headers are drawn gray with the
                            // arrow cursor.
                            if (!Habilitar)
                            {
                                ((TextBlock)header).Foreground = new SolidColorBrush(Colors.Gray);
                                ((TextBlock)header).Cursor = Cursors.Arrow;
                            }
                        }
                        else
                        {
                            // A zero width becomes 8 so that Width - 8 below is not negative. This
                            // changes the column object itself, but the column definitions above
                            // were already added with width 0.
                            if (columna.Width == 0)
                            {
                                columna.Width = 8;
                            }

                            header = new Etiqueta()
                            {
                                Habilitar = this.Habilitar,
                                Margin = new Thickness(5, 0, -5, 0),
                                Name = "txt_" + NumeroColumna,
                                Height = AltoEncabezado,
                                TextAlignment = columna.AlineacionEncabezado,
                                Text = columna.Encabezado,
                                EsHipervinculo = true,
                                Width = columna.Width - 8
                            };

                            ((Etiqueta)header).Hipervinculo_onClick += new EventHandler(ctrlGrid_Hipervinculo_onClick);
                        }

                        // Both header kinds share the click and hover handlers. The click handler
                        // parses the "txt_N" name set above.
                        header.MouseLeftButtonUp += new MouseButtonEventHandler(tbencabezado_MouseLeftButtonUp);
                        header.MouseEnter += new MouseEventHandler(bdr_EncabezadoMouseEnter);
                        header.MouseLeave += new MouseEventHandler(bdr_EncabezadoMouseLeave);

                        if (this.OcultarEncabezados)
                        {
                            header.Visibility = Visibility.Collapsed;
                        }

                        //se agrega stackPanel para la imagen y para el texto
                        StackPanel sp = new StackPanel();
                        // The panel spans the column width and holds the header followed by the
                        // sort image, in that order.
                        sp.Width = columna.Width;
                        sp.Orientation = Orientation.Horizontal;
                        sp.SetValue(Grid.RowProperty, 0);
                        sp.SetValue(Grid.ColumnProperty, NumeroColumna);
                        sp.Children.Add(header);

                        BitmapImage bi = new BitmapImage(new Uri("/VelleLio.Silverlight.Controls;component/Content/imagenes/Grid/sort_clean.png", UriKind.Relative));

                        //se agrega imagen para indicar el orden de las columnas
                        Image sort_clean = new Image()
                        {
                            Height = this.AltoEncabezado,
                            Name = String.Format("imgOrd_{0}", NumeroColumna),
                            Width = 8,
                            Source = bi
                        };
                        // The sort image is named "imgOrd_N", so a handler can recover the column
                        // index the same way the header click does.
                        sort_clean.MouseLeftButtonDown += new MouseButtonEventHandler(imagenOrden_MouseLeftButtonDown);
                        sort_clean.MouseLeftButtonUp += new MouseButtonEventHandler(imagenOrden_MouseLeftButtonUp);
                        sp.Children.Add(sort_clean);

                        //se agrega el splitter
                        separador.IsEnabled = Habilitar;
                        separador.SetValue(Grid.RowProperty, 0);
                        separador.SetValue(Grid.ColumnProperty, NumeroColumna);
                        separador.Height = AltoEncabezado;
                        separador.Width = 10;
                        separador.Background = new SolidColorBrush(Colors.Transparent);
                        separador.ShowsPreview = true;
                        separador.Name = String.Format("spliter_{0}", NumeroColumna);
                        separador.HorizontalAlignment = HorizontalAlignment.Right;
                        separador.VerticalAlignment = VerticalAlignment.Stretch;
                        // Marking the press as handled keeps it from reaching the header elements
                        // underneath the splitter.
                        separador.MouseLeftButtonDown += new MouseButtonEventHandler(delegate(object s, MouseButtonEventArgs a) { a.Handled = true; });
                        separador.MouseLeftButtonUp += new MouseButtonEventHandler(splitter_MouseLeftButtonUp);
                        // The splitter is raised far above the border (z-index 0), so it takes
                        // mouse input at the right edge of the cell.
                        Canvas.SetZIndex(separador, 66666);

                        // The splitter and the panel share the same row and column. The splitter
                        // is aligned right with a width of 10.
                        this.grdEncabezados.Children.Add(separador);
                        this.grdEncabezados.Children.Add(sp);
                                            
                        NumeroColumna++;
                    }

                    // The layout is updated after all headers are added, before the header grid
                    // width is matched to the control width.
                    this.grdEncabezados.UpdateLayout();
                    this.UpdateLayout();

                    this.grdEncabezados.Width = this.Width;

                    //se crea el mensaje de ayuda del grid
                    Grid grdContenedor = new Grid()
                    {
                        Margin = new Thickness(4, 0, 4, 0),
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    };

                    // The message text starts empty. The border is created collapsed and kept in
                    // _bdrMensaje so other code can show it.
                    grdContenedor.Children.Add(new TextBlock() { Text = "", TextAlignment = TextAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center });

                    Border bdrBordeMensajeEncabezado = new Border()
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Background = new SolidColorBrush(Colors.White),
                        BorderBrush = new SolidColorBrush(Colors.Black),
                        BorderThickness = new Thickness(2),
                        CornerRadius = new CornerRadius(3)
                    };

                    bdrBordeMensajeEncabezado.Child = grdContenedor;
                    this.grdEncabezados.Children.Add(bdrBordeMensajeEncabezado);

                    // The message border spans every column so it can center over the whole
                    // header.
                    bdrBordeMensajeEncabezado.SetValue(Grid.ColumnSpanProperty, this.Columnas.Count);
                    this._bdrMensaje = bdrBordeMensajeEncabezado;

                    this._bdrMensaje.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Metodo que se encarga de dibujar los renglones del grid
        /// </summary>
        private void DibujarRenglones(EventHandler callback = null, bool esUltimoRenglon = false)
        {
            // The dependency property is read directly. With no data, only the layout, scroll
            // sizing, editor row and callback steps below run.
            if (this.GetValue(_fuenteDatos) != null)
            {
                IEnumerable<object> lstRegistros = ((IEnumerable)this.GetValue(_fuenteDatos)).Cast<object>();

                // Row numbers start at 1 to match the zero-height row 0. Backgrounds alternate:
                // the first record gets Color1, the second Color2, the third Color1, and so on.
                int renglon = 1;
                bool renglon1 = true;

                foreach (object registro in lstRegistros)
                {
                    Border bdr = new Border();

                    bdr.Name = String.Format("renglon_{0}", renglon);

                    bdr.BorderBrush = new SolidColorBrush(Colors.LightGray);
                    bdr.Background = new SolidColorBrush(Colors.Transparent);
                    bdr.BorderThickness = new Thickness(0, 0, 1, 1);
                    bdr.SetValue(Grid.RowProperty, renglon);
                    bdr.SetValue(Grid.ColumnSpanProperty, Columnas.Count);

                    if (renglon1)
                    {
                        bdr.Background = new SolidColorBrush(this.Color1);
                        renglon1 = false;
                    }
                    else
                    {
                        bdr.Background = new SolidColorBrush(this.Color2);
                        renglon1 = true;
                    }

                    this.grdBase.Children.Add(bdr);

                    // Cells are added for this record before its 18-pixel row definition is
                    // appended.
                    this.DibujarCeldas(renglon, registro);

                    //se le agrega el renglon al grid
                    this.grdBase.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });

                    renglon++;
                }
            }

            this.grdBase.UpdateLayout();

            // The scroll area is 29 pixels shorter than the control. For example, an ActualHeight
            // of 229 gives 200. Below 29 the height is left unchanged.
            if (this.ActualHeight >= 29)
            {
                this.scroll.Height = this.ActualHeight - 29;
            }

            this.UpdateLayout();

            // The editor row is created only after all data rows exist. The callback runs last,
            // with a null sender.
            CrearRenglonEditor();

            if (callback != null)
            {
                callback(null, new EventArgs());
            }
        }

        /// <summary>
        /// Metodo que unicamente dibuja el ultimo renglon del grid.
        /// </summary>
        /// <param name="renglon">Renglon actual</param>
        /// <param name="registro">Registro actual</param>
        /// <param name="callback">Evento que se ejecutara despues de terminar de dibujar el renglon</param>
        private void DibujarUltimoRenglon(int renglon, object registro, EventHandler callback = null)
        {
            // The caller supplies the row number, which should be the next free row after those
            // already drawn.
            if (this.GetValue(_fuenteDatos) != null)
            {
                // The flag is created true here, so the single row drawn always gets Color1,
                // whatever its position.
                Boolean renglon1 = true;

                Border bdr = new Border();

                bdr.Name = String.Format("renglon_{0}", renglon);

                bdr.BorderBrush = new SolidColorBrush(Colors.LightGray);
                bdr.Background = new SolidColorBrush(Colors.Transparent);
                bdr.BorderThickness = new Thickness(0, 0, 1, 1);
                bdr.SetValue(Grid.RowProperty, renglon);
                bdr.SetValue(Grid.ColumnSpanProperty, Columnas.Count);

                if (renglon1)
                {
                    bdr.Background = new SolidColorBrush(this.Color1);
                    renglon1 = false;
                }
                else
                {
                    bdr.Background = new SolidColorBrush(this.Color2);
                    renglon1 = true;
                }

                this.grdBase.Children.Add(bdr);

                DibujarCeldas(renglon, registro);                

                this.grdBase.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(18) });
            }

            this.grdBase.UpdateLayout();

            if (this.ActualHeight >= 29)
            {
                this.scroll.Height = this.ActualHeight - 29;
            }

            this.UpdateLayout();

            // As in DibujarRenglones, the editor row and then the callback follow the layout
            // update.
            CrearRenglonEditor();

            if (callback != null)
            {
                callback(null, new EventArgs());
            }
        }

        /// <summary>
        /// Metodo que se encarga de dibujar cada una de las celdas del grid.
        /// </summary>
        /// <param name="renglon">Numero que indica el renglon actual</param>
        /// <param name="registro">Objeto que representa al registro del renglon actual.</param>
        private void DibujarCeldas(int renglon, object registro)
        {
            int NumeroColumna = 0;

            foreach (ColumnaGrid columna in this.Columnas)
            {
                object valorActual = null;
                // ExpandoObject records are read by Render, or by PropiedadMapeo when Render is
                // empty. A missing key throws KeyNotFoundException.
                if (registro.GetType().ToString().Equals("System.Dynamic.ExpandoObject"))
                {
                    string render = columna.Render;
                    if (String.IsNullOrEmpty(render))
                    {
                        render = columna.PropiedadMapeo;
                    }

                    IDictionary<string, object> objExpandoRecord = (IDictionary<string, object>)registro;
                    valorActual = objExpandoRecord[render];
                }
                else
                {
                    // Other records use the same choice of name, Render first, read through
                    // Tools.ObtenerValorPropiedad.
                    valorActual = Tools.ObtenerValorPropiedad(String.IsNullOrEmpty(columna.Render) ? columna.PropiedadMapeo : columna.Render, registro);
                }

                switch (columna.TipoColumna)
                {
                    case enumTipoColumna.Texto:
                        CrearCeldaTexto(renglon, NumeroColumna, columna, valorActual, registro);
                        break;

                    case enumTipoColumna.Imagen:
                        // A null value skips the image cell entirely, leaving that cell empty.
                        if (valorActual != null)
                        {
                            CrearCeldaImagen(renglon, NumeroColumna, valorActual, columna.TipoRutaImagen);
                        }
                        break;

                    case enumTipoColumna.Check:
                        // Check columns always re-read PropiedadMapeo, ignoring Render. The value
                        // is unboxed to Boolean, so a null value throws NullReferenceException and
                        // a non-boolean value throws InvalidCastException.
                        valorActual = Tools.ObtenerValorPropiedad(columna.PropiedadMapeo, registro);
                        CrearCeldaCheckBox(renglon, NumeroColumna, (Boolean)valorActual, columna.PropiedadMapeo, columna.HabilitarColumnaCheck);
                        break;

                    case enumTipoColumna.Hipervinculo:
                        CrearCeldaHipervinculo(renglon, NumeroColumna, columna, valorActual, registro);
                        break;
                }

                // The column index advances for every column, including image columns that drew
                // nothing, so it stays aligned with the column definitions built by
                // DibujarColumnas.
                NumeroColumna++;
            }
        }
        #endregion Encabezado
    }
}
