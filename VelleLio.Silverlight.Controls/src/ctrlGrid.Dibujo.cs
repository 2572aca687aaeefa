using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls {
    // The members of ctrlGrid that its other pieces call and that none of them holds.
    public partial class ctrlGrid : UserControl {

        #region Eventos

        // Respaldo de los eventos de ctrlGrid.Eventos.cs, en su orden.
        private EventHandler _elementoSeleccionadoCombo, _antesDeOrdenar, _despuesDeOrdenar, _renglonClic, _gridKeydown, _cambioSeleccion, _finEdicionCelda, _finEdicionRenglon, _antesEliminarRegistro, _despuesEliminarRegistro, _celdaLostFocus, _celdaGotFocus, _inicioEdicion, _hipervinculoCeldaClic, _imagenCeldaClic, _hipervinculoColumnaClic, _celdaCheckClic, _terminoEdicionRenglon, _onControlAtras, _antesDibujarCelda, _mouseOverRow, _mouseLeaveRow;
        private MouseButtonEventHandler _renglonDerechoClic;
        private KeyEventHandler _editorKeyDown;

        #endregion

        #region Dibujo

        /// <summary>
        /// Dibuja el grid con FuenteDatos. En modo editor agregarRenglon añade al final un registro vacío de
        /// TipoEntidadCaptura (el renglón automático de captura); dibujarColumnas vuelve a dibujar también los
        /// encabezados (si no, sólo los renglones); restaurarSeleccion vuelve a marcar el renglón seleccionado.
        /// </summary>
        public void IniciarGrid(bool agregarRenglon = true, bool dibujarColumnas = true, EventHandler callback = null, bool restaurarSeleccion = true)
        {
            TerminarEdicion(false);
            if (Columnas == null || Columnas.Count == 0)
            {
                return;
            }
            if (agregarRenglon && EsEditor && FuenteDatos is IList && TipoEntidadCaptura != null)
            {
                ((IList)FuenteDatos).Add(Activator.CreateInstance(TipoEntidadCaptura));
            }
            if (dibujarColumnas || grdBase.RowDefinitions.Count == 0)
            {
                DibujarColumnas();
            }
            else
            {
                grdBase.Children.Clear();
                while (grdBase.RowDefinitions.Count > 1)
                {
                    grdBase.RowDefinitions.RemoveAt(grdBase.RowDefinitions.Count - 1);
                }
            }
            DibujarRenglones((s, a) =>
            {
                if (restaurarSeleccion && IndiceSeleccionado > 0 && IndiceSeleccionado <= ObtenerTotalRegistros())
                {
                    SeleccionarRenglon(IndiceSeleccionado);
                }
                if (callback != null)
                {
                    callback(this, new EventArgs());
                }
            });
        }

        /// <summary>
        /// Quita encabezados, celdas y el renglón de edición, que se vuelve a crear con las columnas que haya.
        /// </summary>
        private void LimpiarGrid()
        {
            TerminarEdicion(true);
            _editor = null;
            grdBase.Children.Clear();
            grdEncabezados.Children.Clear();
        }

        private void CrearCeldaTexto(int renglon, int numeroColumna, ColumnaGrid columna, object valor, object registro)
        {
            TextBlock celda = new TextBlock
            {
                Name = String.Format("txtCelda_{0}_{1}", renglon, numeroColumna),
                Text = TextoCelda(valor, columna.Formato),
                TextAlignment = columna.Alineacion,
                Width = columna.Width,
                Margin = new Thickness(3, 0, 3, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new SolidColorBrush(Habilitar ? Colors.Black : Colors.Gray)
            };
            if (columna.ColocarToolTipAutomatico)
            {
                ToolTipService.SetToolTip(celda, celda.Text);
            }
            celda.MouseLeftButtonUp += tbCelda_MouseLeftButtonUp;
            celda.MouseRightButtonUp += tbCelda_MouseRightButtonUp;
            celda.MouseEnter += row_MouseEnter;
            celda.MouseLeave += row_MouseLeave;
            AgregarCelda(celda, renglon, numeroColumna, columna, registro);
        }

        private void CrearCeldaImagen(int renglon, int numeroColumna, object valor, enumRutasImagen tipoRuta)
        {
            // La ruta de una imagen del servidor es relativa a la dirección del servidor; la del cliente, al paquete.
            Uri ruta = tipoRuta == enumRutasImagen.Servidor ? new Uri(Tools.ServerUri() + valor) : new Uri(valor.ToString(), UriKind.RelativeOrAbsolute);
            Image imagen = new Image
            {
                Name = String.Format("imagen_{0}_{1}", renglon, numeroColumna),
                Source = new BitmapImage(ruta),
                Height = 16,
                Cursor = Cursors.Hand
            };
            if (!String.IsNullOrEmpty(Columnas[numeroColumna].ToolTipImagen))
            {
                ToolTipService.SetToolTip(imagen, Columnas[numeroColumna].ToolTipImagen);
            }
            imagen.MouseLeftButtonUp += imagen_MouseLeftButtonUp;
            AgregarCelda(imagen, renglon, numeroColumna, null, null);
        }

        private void CrearCeldaCheckBox(int renglon, int numeroColumna, bool valor, string propiedadMapeo, bool habilitarColumna)
        {
            CajaCheck check = new CajaCheck
            {
                Name = String.Format("check_{0}_{1}", renglon, numeroColumna),
                PropiedadMapeo = "",
                Etiqueta = "",
                Separador = "",
                WidthEtiqueta = 0,
                IsChecked = valor,
                IsEnabled = habilitarColumna && Habilitar,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            check.Click += check_Click;
            AgregarCelda(check, renglon, numeroColumna, null, null);
        }

        private void CrearCeldaHipervinculo(int renglon, int numeroColumna, ColumnaGrid columna, object valor, object registro)
        {
            Etiqueta etiqueta = new Etiqueta
            {
                Name = String.Format("eti_{0}_{1}", renglon, numeroColumna),
                Text = TextoCelda(valor, columna.Formato),
                TextAlignment = columna.Alineacion,
                Width = columna.Width,
                Margin = new Thickness(3, 0, 3, 0),
                EsHipervinculo = true,
                Habilitar = Habilitar
            };
            etiqueta.Hipervinculo_onClick += eti_Hipervinculo_onClick;
            AgregarCelda(etiqueta, renglon, numeroColumna, columna, registro);
        }

        /// <summary>
        /// Coloca la celda en su renglón y columna. Antes avisa con AntesDibujarCelda (registro, renglón y
        /// columna) para que quien escuche decida si una columna Combinar abarca NumeroColumnasCombinar columnas.
        /// </summary>
        private void AgregarCelda(FrameworkElement celda, int renglon, int numeroColumna, ColumnaGrid columna, object registro)
        {
            celda.SetValue(Grid.RowProperty, renglon);
            celda.SetValue(Grid.ColumnProperty, numeroColumna);
            if (columna != null && _antesDibujarCelda != null)
            {
                CumpleCondicionCombinarCelda = false;
                _antesDibujarCelda(new object[] { registro, renglon, numeroColumna }, new EventArgs());
                if (columna.Combinar && CumpleCondicionCombinarCelda && NumeroColumnasCombinar > 1)
                {
                    celda.SetValue(Grid.ColumnSpanProperty, NumeroColumnasCombinar);
                }
            }
            grdBase.Children.Add(celda);
        }

        private static string TextoCelda(object valor, string formato)
        {
            if (valor == null)
            {
                return "";
            }
            if (!String.IsNullOrEmpty(formato) && valor is IFormattable)
            {
                return ((IFormattable)valor).ToString(formato, null);
            }
            return valor.ToString();
        }

        #endregion

        #region Renglones y edición

        /// <summary>
        /// Registros de FuenteDatos, contando el renglón automático de captura.
        /// </summary>
        public int ObtenerTotalRegistros()
        {
            return FuenteDatos == null ? 0 : FuenteDatos.Cast<object>().Count();
        }

        /// <summary>
        /// Inserta el registro (o uno nuevo de TipoEntidadCaptura) en la posición indice (base 0) de FuenteDatos,
        /// al final si indice queda fuera; redibujar vuelve a dibujar el grid.
        /// </summary>
        public void AgregarRenglon(int indice, bool redibujar = true, object registro = null)
        {
            IList lista = FuenteDatos as IList;
            if (lista == null)
            {
                return;
            }
            object nuevo = registro ?? Activator.CreateInstance(TipoEntidadCaptura);
            if (indice < 0 || indice >= lista.Count)
            {
                lista.Add(nuevo);
            }
            else
            {
                lista.Insert(indice, nuevo);
            }
            if (redibujar)
            {
                IniciarGrid(false, true);
            }
        }

        /// <summary>
        /// Quita el registro de la posición indice (base 0). confirmar pregunta antes al usuario (y respeta
        /// PuedeEliminarRenglon); lanzarEventos avisa con AntesEliminarRegistro, con el renglón aún seleccionado,
        /// y DespuesEliminarRegistro; redibujar vuelve a dibujar el grid.
        /// </summary>
        public void EliminarRenglon(int indice, bool confirmar = true, bool lanzarEventos = true, bool redibujar = true)
        {
            IList lista = FuenteDatos as IList;
            if (lista == null || indice < 0 || indice >= lista.Count)
            {
                return;
            }
            if (confirmar)
            {
                if (PuedeEliminarRenglon)
                {
                    CajaAlerta.Mostrar(Etiquetas.Eliminar, enumTipoAlerta.question, enumTipoSecuenciaBotones.SiNo, (s, a) =>
                    {
                        if ((enumTipoBotonAlerta)s == enumTipoBotonAlerta.Si)
                        {
                            EliminarRenglon(indice, false, lanzarEventos, redibujar);
                        }
                    });
                }
                return;
            }
            TerminarEdicion(true);
            if (lanzarEventos && _antesEliminarRegistro != null)
            {
                _antesEliminarRegistro(indice, new EventArgs());
            }
            lista.RemoveAt(indice);
            if (IndiceSeleccionado > lista.Count)
            {
                IndiceSeleccionado = lista.Count;
            }
            if (redibujar)
            {
                IniciarGrid(false, false);
            }
            if (lanzarEventos && _despuesEliminarRegistro != null)
            {
                _despuesEliminarRegistro(indice, new EventArgs());
            }
        }

        /// <summary>
        /// Abre el renglón de edición sobre el renglón numRenglon (base 1) con los valores de su registro; el
        /// último renglón, si ProponerUltimoRenglon, propone los del registro anterior.
        /// </summary>
        public void IniciarEdicion(int numRenglon)
        {
            if (!EsEditor || !Habilitar || Columnas == null || numRenglon < 1 || numRenglon > ObtenerTotalRegistros())
            {
                return;
            }
            SeleccionarRenglon(numRenglon);
            CrearRenglonEditor();
            _editor.SetValue(Grid.RowProperty, numRenglon);
            _editor.SetValue(Grid.ColumnSpanProperty, Columnas.Count);
            Canvas.SetZIndex(_editor, 1);
            if (!grdBase.Children.Contains(_editor))
            {
                grdBase.Children.Add(_editor);
            }
            EsEdicion = true;
            LimpiarRenglonEditor();
            if (ProponerUltimoRenglon && numRenglon > 1 && numRenglon == ObtenerTotalRegistros())
            {
                AsignarValoresEditor(FuenteDatos.Cast<object>().ToList()[numRenglon - 2]);
            }
            else
            {
                AsignarValoresEditor();
            }
            if (_inicioEdicion != null)
            {
                _inicioEdicion(numRenglon, new EventArgs());
            }
            UIElement primero = ObtenerControlColumna(IndiceColumnaPrimerEditor);
            if (primero == null || primero is Etiqueta)
            {
                primero = _editor.Children.Cast<UIElement>().FirstOrDefault(c => !(c is Etiqueta));
            }
            if (primero != null)
            {
                ((dynamic)primero).Foco(150);
            }
        }

        /// <summary>
        /// Cierra el renglón de edición sin pasar sus valores al registro; sin Cancelar avisa con
        /// TerminoEdicionRenglon.
        /// </summary>
        public void TerminarEdicion(bool Cancelar = false)
        {
            if (!EsEdicion)
            {
                return;
            }
            EsEdicion = false;
            if (_editor != null)
            {
                grdBase.Children.Remove(_editor);
            }
            if (!Cancelar && _terminoEdicionRenglon != null)
            {
                _terminoEdicionRenglon(IndiceSeleccionado, new EventArgs());
            }
        }

        /// <summary>
        /// El editor de la columna numColumna en el renglón de edición, o null.
        /// </summary>
        public UIElement ObtenerControlColumna(int numColumna)
        {
            if (_editor == null || numColumna < 0 || numColumna >= _editor.Children.Count)
            {
                return null;
            }
            return _editor.Children[numColumna];
        }

        /// <summary>
        /// Un editor obligatorio sin valor no pasa: se avisa con su TextoObligatorio.
        /// </summary>
        private bool ValidarControl(Control control)
        {
            ControlBase editor = control as ControlBase;
            return editor == null || !editor.EsObligatorio || editor.ValidarObligatorio();
        }

        private Brush ObtenerColorFondoEditor()
        {
            return new SolidColorBrush(Tools.ObtenerColorPorHexa("#FBFBBF"));
        }

        #endregion
    }    
}
