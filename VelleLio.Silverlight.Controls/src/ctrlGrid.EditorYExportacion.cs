/*
 * Builds the grid's inline editing row and exports the grid's data source to a spreadsheet XML
 * file. CrearRenglonEditor creates one editor control for each column. It links the editable
 * controls into a focus chain through ControlSiguiente and flags the first and last of them.
 * LimpiarRenglonEditor and AsignarValoresEditor then clear or fill that same row, pairing child i
 * with Columnas[i]. Exportar walks Columnas and FuenteDatos, turns each value into a cell with
 * FormatField, groups the cells into rows with BuildStringOfRow, wraps them in a SpreadsheetML
 * workbook and writes it through a save dialog. The row lives in the shared _editor field, so it
 * must be built before it is cleared or filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlGrid : UserControl
    {
        #region Inicio Grid

        /// <summary>
        /// Builds the row only when _editor is still null and the grid is in editor mode. Later
        /// calls skip the building and only re-run the first and last flagging at the end. Each
        /// editor kind handled by the switch adds exactly one child, in column order.
        /// </summary>
        private void CrearRenglonEditor()
        {
            if (_editor == null && EsEditor)
            {
                // Holds the last editable control added so far. The next editable control receives
                // it as ControlAnterior and becomes its ControlSiguiente, so focus moves back and
                // forth only across editable columns.
                UIElement controlAnterior = null;

                _editor = new StackPanel
                              {
                                  Background = ObtenerColorFondoEditor(),
                                  Orientation = Orientation.Horizontal
                              };

                if (Columnas != null)
                {
                    // Agregar controles ha elementos de edición
                    var numEditor = 0;

                    // numEditor is incremented for every column, including those without an
                    // editor, so it always equals the column's index; the level editor receives it
                    // as NumeroEditorGrid.
                    foreach (ColumnaGrid col in Columnas)
                    {
                        // Columns whose TipoEditor is Ninguno set this to false, so their
                        // placeholder label stays out of the focus chain.
                        var agregarControl = true;


                        #region componentes editores y columna no visible

                        switch (col.TipoEditor)
                        {
                            case enumTipoEditor.Nivel:
                                // Unlike the other editors, the level control gets no
                                // ControlAnterior here. Its cell edit ends when it reports losing
                                // focus from its last level.
                                var nivel = new ctrlNivel
                                                {
                                                    TipoNivel = col.TipoNivel,
                                                    TipoNivelCargar = col.TipoControl,
                                                    Width = col.Width,
                                                    Filtro = col.FiltroHqlControlNivel,
                                                    NumeroEditorGrid = numEditor,
                                                    GridPadre = this
                                                };
                                // The lambda ignores the event's own sender and arguments and
                                // passes the level control itself to FinalizarEdicionCelda.
                                nivel.PerdioFocoUltimoNivel += (sss, aaa) => FinalizarEdicionCelda(nivel, new EventArgs());
                                nivel.OnControlAtras += EscapeControl;
                                nivel.GotFocus += edtr_GotFocus;
                                _editor.Children.Add(nivel);
                                break;

                            case enumTipoEditor.Texto:

                                var txt = new CajaTexto
                                              {
                                                  TextoAyuda = col.TextoAyuda,
                                                  MostrarCero = true,
                                                  TextoObligatorio = col.TextoObligatorio,
                                                  EsObligatorio = col.EsObligatorio,
                                                  ControlAnterior = (Control)controlAnterior,
                                                  MensajeFoco = col.MensajeFoco,
                                                  EsPrimerControl = false,
                                                  Longitud = col.Longitud,
                                                  TipoDato = col.TipoDato,
                                                  WidthEtiqueta = 0,
                                                  Width = col.Width,
                                              };

                                // PropiedadMapeo must not be null here, since ToLower is called on
                                // it. A column mapped to "clave", in any letter case, refuses zero
                                // as a value.
                                if (col.PropiedadMapeo.ToLower() == "clave")
                                {
                                    txt.AceptaNegativos = false;
                                    txt.AceptaValorCero = false;
                                }

                                txt.AceptaNegativos = col.AceptaNegativos;

                                // Numeric text boxes are right-aligned so that digits line up
                                // across rows.
                                if (col.TipoDato.Equals(enumTipoDato.Numerico))
                                {
                                    txt.TextAligment = TextAlignment.Right;
                                }

                                txt.LostFocus += edtr_LostFocus;
                                txt.GotFocus += edtr_GotFocus;
                                txt.OnControlAdelante += FinalizarEdicionCelda;
                                txt.CajaTexto_KeyDown += EditoresKeyDown;
                                txt.OnControlAtras += EscapeControl;
                                // When a capture format is given, Longitud is raised to 100,
                                // replacing the column's Longitud set in the initializer above.
                                if (!string.IsNullOrEmpty(col.FormatoCaptura))
                                {
                                    txt.FormatoCaptura = col.FormatoCaptura;
                                    txt.Longitud = 100;
                                }
                                _editor.Children.Add(txt);
                                break;

                            case enumTipoEditor.Check:
                                var check = new CajaCheck
                                                {
                                                    TextoAyuda = col.TextoAyuda,
                                                    ControlAnterior = (Control)controlAnterior,
                                                    Etiqueta = "",
                                                    Separador = "",
                                                    Width = col.Width,
                                                    WidthEtiqueta = 0,
                                                    Posicion = enumEtiquetaCheck.Izquierdo,
                                                    HorizontalAlignment = HorizontalAlignment.Center,
                                                    HorizontalContentAlignment = HorizontalAlignment.Center
                                                };
                                check.GotFocus += edtr_GotFocus;
                                check.OnControlAdelante += FinalizarEdicionCelda;
                                check.OnControlAtras += EscapeControl;
                                _editor.Children.Add(check);
                                break;

                            case enumTipoEditor.Combo:

                                // A column Longitud of 0 is treated as 100 for combos.
                                var combo = new ComboText
                                                {
                                                    TextoAyuda = col.TextoAyuda,
                                                    AutoCargar = col.AutoCargarCombo,
                                                    NumeroDigitoClave = col.NumeroDigitosClave,
                                                    PropiedadesExtras = col.PropiedadesExtras,
                                                    WidthLista = col.WidthLista,
                                                    FiltroHQL = col.Filtro,
                                                    TextoObligatorio = col.TextoObligatorio,
                                                    EsObligatorio = col.EsObligatorio,
                                                    ControlAnterior = (Control)controlAnterior,
                                                    MensajeFoco = col.MensajeFoco,
                                                    EsPrimerControl = false,
                                                    NombreEntidad = col.Entidad,
                                                    Longitud = col.Longitud.Equals(0) ? 100 : col.Longitud,
                                                    TipoDato = col.TipoDato,
                                                    WidthEtiqueta = 0,
                                                    WidthEtiquetaDerecha = 0,
                                                    Width = col.Width
                                                };

                                // The display fields are only overridden when the column supplies
                                // them; otherwise the combo keeps its own defaults.
                                if (!string.IsNullOrEmpty(col.CampoMostrarLista))
                                {
                                    combo.CampoMostrarLista = col.CampoMostrarLista;
                                }
                                
                                if (!string.IsNullOrEmpty(col.CamporMostrarPropiedad))
                                {
                                    combo.CampoMostrarPropiedad = col.CamporMostrarPropiedad;
                                }

                                // Runs after the display fields are set. A fixed list from
                                // ValoresCombo therefore replaces both fields with "Nombre".
                                AsignarValoresCombo(col, combo);

                                combo.GotFocus += edtr_GotFocus;
                                combo.OnControlAdelante += FinalizarEdicionCelda;
                                combo.ComboText_KeyDown += EditoresKeyDown;
                                combo.ElementoSeleccionado += cbo_ElementoSeleccionado;
                                combo.OnControlAtras += EscapeControl;

                                _editor.Children.Add(combo);
                                break;

                            case enumTipoEditor.Fecha:

                                var fec = new ctrlFecha
                                              {
                                                  TextoAyuda = col.TextoAyuda,
                                                  TextoObligatorio = col.TextoObligatorio,
                                                  EsObligatorio = col.EsObligatorio,
                                                  ControlAnterior = (Control)controlAnterior,
                                                  WidthEtiqueta = 0,
                                                  MensajeFoco = col.MensajeFoco,
                                                  EsPrimerControl = false,
                                                  Width = col.Width
                                              };
                                fec.GotFocus += edtr_GotFocus;
                                fec.OnControlAdelante += FinalizarEdicionCelda;
                                fec.ctrlFecha_KeyDown += EditoresKeyDown;
                                fec.OnControlAtras += EscapeControl;

                                _editor.Children.Add(fec);
                                break;
                            // A blank, wrapping label with the column's width and alignment keeps
                            // the row lined up with the grid's columns while taking no input.
                            case enumTipoEditor.Ninguno:

                                agregarControl = false;

                                _editor.Children.Add(new Etiqueta
                                                         {
                                                             Text = "",
                                                             TextAlignment = col.Alineacion,
                                                             Width = col.Width,
                                                             TextWrapping = TextWrapping.Wrap
                                                         });
                                break;
                        }
                        // The property is set through reflection, so every editable control type
                        // must expose a public ControlSiguiente property. If one does not,
                        // GetProperty returns null and SetValue throws. The last child is always
                        // the control just added by the switch.
                        if (agregarControl)
                        {
                            if (controlAnterior != null)
                            {
                                controlAnterior.GetType().
                                    GetProperty("ControlSiguiente").SetValue(controlAnterior, _editor.Children[_editor.Children.Count - 1], null);
                            }
                            controlAnterior = _editor.Children[_editor.Children.Count - 1];
                        }
                        numEditor++;

                        #endregion
                    }
                }
                // Agregar el renglon de edición al grid, luego borrarlo esto es para poder asignar evento focus
                grdBase.Children.Add(_editor);
                Focus();
                // Once removed, the row is detached from grdBase but stays in _editor for reuse by
                // the methods below.
                grdBase.Children.Remove(_editor);
            }
            // These two calls sit outside the creation block, so they run on every call. They only
            // ever set the flags to true and never clear them.
            AsignarPrimerControl();

            AsignarUltimoControl();
        }

        /// <summary>
        /// Fills a combo with a fixed list when ValoresCombo holds pipe-separated text. For
        /// example, "Alta|Baja" gives items Id 1 / Clave "1" / Nombre "Alta" and Id 2 / Clave "2" /
        /// Nombre "Baja". Empty pieces are kept, so "A||B" yields three items, the second with an
        /// empty Nombre.
        /// </summary>
        private static void AsignarValoresCombo(ColumnaGrid col, ComboText cbo)
        {
            if (!string.IsNullOrEmpty(col.ValoresCombo))
            {
                var itemsCombo = new ListaConsultaGenerica();
                var valoresByCombo = col.ValoresCombo.Split('|');
                var numeroOpcion = 1;
                foreach (var valorCombo in valoresByCombo)
                {
                    var opcionCombo = new ConsultaGenerica
                                          {
                                              Id = numeroOpcion,
                                              Clave = numeroOpcion.ToString(),
                                              Nombre = valorCombo
                                          };
                    itemsCombo.Add(opcionCombo);
                    numeroOpcion++;
                }
                // Both the list and the selected text show Nombre, while Id and Clave carry the
                // 1-based position of the option.
                cbo.Longitud = 100;
                cbo.CampoMostrarPropiedad = "Nombre";
                cbo.CampoMostrarLista = "Nombre";
                cbo.ItemsSource = itemsCombo;
            }
        }

        /// <summary>
        /// Walks the children from the end and flags the first one that is not exactly an Etiqueta.
        /// A subclass of Etiqueta would count as editable. If every child is a label, nothing is
        /// flagged. The flagged control must have an EsUltimoControlEditor property, or SetValue
        /// throws.
        /// </summary>
        private void AsignarUltimoControl()
        {
            if (EsEditor)
            {
                // Marcar el último control editable del renglón
                for (var indice = _editor.Children.Count - 1; indice >= 0; indice--)
                {
                    var control = _editor.Children[indice];
                    if (!control.GetType().Equals(typeof(Etiqueta)))
                    {
                        control.GetType().GetProperty("EsUltimoControlEditor").SetValue(control, true, null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AsignarUltimoControl from the front, flagging the first child that is not
        /// exactly an Etiqueta through its EsPrimerControlEditor property.
        /// </summary>
        private void AsignarPrimerControl()
        {
            if (EsEditor)
            {
                // Marcar el primer control editable del renglón
                foreach (UIElement control in _editor.Children)
                {
                    if (!control.GetType().Equals(typeof(Etiqueta)))
                    {
                        control.GetType().GetProperty("EsPrimerControlEditor").SetValue(control, true, null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Needs _editor to have been built by CrearRenglonEditor; with a null row, the loop
        /// throws. Type checks are exact matches, so subclasses of these controls only get the Text
        /// reset.
        /// </summary>
        public void LimpiarRenglonEditor()
        {
            // Poner los controles en 0 o vacios
            foreach (UIElement element in _editor.Children)
            {
                if (!element.GetType().Equals(typeof(CajaCheck)))
                {
                    if (element.GetType().Equals(typeof(ComboText)))
                    {
                        // A combo is reset twice: its SelectedId goes to 0 here, and its Text is
                        // emptied below.
                        element.GetType().GetProperty("SelectedId").SetValue(element, 0, null);
                    }

                    if (element.GetType().Equals(typeof(ctrlNivel)))
                    {
                        ((ctrlNivel)element).LimpiarCombosDesdeNivel(0, true);
                    }

                    // Runs for every child except check boxes. This includes labels, and also
                    // combos and level controls after their own specific reset.
                    Tools.SetearValorPropiedad("Text", element, "");
                }
                else
                {
                    element.GetType().GetProperty("IsChecked").SetValue(element, false, null);
                }

            }
        }

        /// <summary>
        /// Loads the row from the given item, or from the selected item when none is given. With
        /// neither, the row is left unchanged.
        /// </summary>
        public void AsignarValoresEditor(object item = null)
        {
            // Enviarle en objeto item para obtener un objeto diferente al seleccionado
            object objeto = null;
            if (item != null)
            {
                objeto = item;
            }
            else
            {
                objeto = ItemSeleccionado;
            }

            if (objeto != null)
            {
                // Index into Columnas, advanced together with the children. It relies on the row
                // holding exactly one child per column, in column order, as CrearRenglonEditor
                // builds it.
                var editor = 0;

                foreach (var element in _editor.Children)
                {
                    object valor = Tools.ObtenerValorPropiedad(Columnas[editor].PropiedadMapeo, objeto, false);

                    if (valor != null)
                    {
                        // Decimals are shown without trailing zeros and with at most six decimal
                        // places. For example, 12.500m becomes "12.5", 3.0m becomes "3", and
                        // 1.23456789m is rounded to "1.234568".
                        if (valor.GetType().Equals(typeof(decimal)))
                        {
                            valor = ((decimal)valor).ToString("0.######");
                        }
                    }

                    #region ComboTex

                    // For a combo, the value's text is parsed as an int id, so a non-numeric value
                    // throws. A null or empty value leaves the current selection as it is.
                    if (element.GetType().Equals(typeof(ComboText)))
                    {
                        if (valor != null)
                        {
                            if (!string.IsNullOrEmpty(valor.ToString()))
                            {
                                ((ComboText)element).SelectedId = int.Parse(valor.ToString());
                            }
                        }
                    }
                    #endregion

                    #region CajaFecha
                    else if (element.GetType().Equals(typeof(ctrlFecha)))
                    {
                        // The literal compared here is the text of DateTime's default value (1
                        // January 0001) in a day/month/year, a.m./p.m. format; that value is shown
                        // as an empty date.
                        if (valor != null)
                        {
                            ((ctrlFecha)element).Text = valor.ToString().Equals("01/01/0001 12:00:00 a.m.") ? "" : valor.ToString();
                            ((ctrlFecha)element).ValorAnterior = ((ctrlFecha)element).Text;
                            // The text is split on '/' and read as day/month/year. For example,
                            // "15/03/2020" gives DateTime(2020, 3, 15). Empty text clears Fecha.
                            // ValorAnterior holds the same text that is displayed.
                            if (!string.IsNullOrEmpty(((ctrlFecha)element).Text))
                            {
                                var valoresFecha = ((ctrlFecha)element).Text.Split('/');
                                ((ctrlFecha)element).Fecha = new DateTime(int.Parse(valoresFecha[2]), int.Parse(valoresFecha[1]), int.Parse(valoresFecha[0]));
                            }
                            else
                            {
                                ((ctrlFecha)element).Fecha = null;
                            }
                        }
                    }
                    #endregion

                    #region CajaTexto
                    else if (element.GetType().Equals(typeof(CajaTexto)))
                    {
                        ((CajaTexto)element).Text = valor == null ? "" : valor.ToString().Replace("\r", " ").Replace("\n", " ");
                    }
                    #endregion

                    #region CheckBox
                    else if (element.GetType().Equals(typeof(CajaCheck)))
                    {
                        ((CajaCheck)element).IsChecked = (bool)valor;
                    }
                    #endregion

                    #region TextBlock
                    else if (element.GetType().Equals(typeof(Etiqueta)))
                    {
                        // A null value leaves the label's previous text in place. Otherwise line
                        // breaks become spaces, so "a\r\nb" shows as "a  b".
                        if (valor != null)
                        {
                            ((Etiqueta)element).Text = valor == null ? "" : valor.ToString().Replace("\r", " ").Replace("\n", " ");
                        }
                    }
                    #endregion

                    #region Nivel
                    else if (element.GetType().Equals(typeof(ctrlNivel)))
                    {
                        // The value is unboxed straight to int, so the mapped property must be an
                        // int. Zero or a negative id leaves the level control untouched.
                        if (valor != null)
                        {
                            if (!string.IsNullOrEmpty(valor.ToString()))
                            {
                                if ((int)valor > 0)
                                {
                                    ((ctrlNivel)element).ObtenerLineaPorId((int)valor);
                                }
                            }
                        }
                    } 
                    #endregion
                    // Advances the column index in step with the child being filled.
                    editor++;

                }
            }
        }

        #endregion

        // varialbles de clases

        #region Fuente de datos y Propiedades

        public static readonly DependencyProperty _fuenteDatos = DependencyProperty.Register(
            "FuenteDatos", typeof(IEnumerable), typeof(ctrlGrid), new PropertyMetadata(null, FuenteDatos_PropertyChangedCallback));

        #endregion

        #region Controles

        #endregion

        #region Evento

        /// <summary>
        /// Matches the RoutedEventHandler signature so that it can be wired to routed events. It
        /// hides the popup menu only if one has been created.
        /// </summary>
        private void OcultarMenu(object s, RoutedEventArgs a)
        {
            if (_menu != null)
            {
                _menu.Mostrar(false);
            }
        }

        #endregion

        #region Exportar

        /// <summary>
        /// Exports every item of FuenteDatos as a single-sheet spreadsheet XML file. The user picks
        /// the save location, and the content is fully built before the dialog is shown.
        /// </summary>
        public void Exportar(string nombreArchivo = "", TipoExportar tipoExportacion = TipoExportar.XML)
        {
            // Each character outside letters, digits and the listed punctuation becomes a space.
            // For example, "Ventas/Enero" becomes "Ventas Enero", and accented letters also turn
            // into spaces.
            nombreArchivo = System.Text.RegularExpressions.Regex.Replace(nombreArchivo, @"[^a-zA-Z0-9!@$%^&*()_+=[\]{}';,.-]", " ");
            ctrlGrid csgr = this;
            // Without a data source, nothing is built and no dialog is shown.
            if (csgr.FuenteDatos == null)
            {
                return;
            }
            // The suggested name is the cleaned name plus ".xml", or "Exportar.xml" when the name
            // is empty.
            var sfd = new SaveFileDialog
                          {
                              DefaultExt = "xml",
                              Filter = "Excel XML|*.xml|All files (*.*)|*.*",
                              FilterIndex = 1,
                              DefaultFileName = (string.IsNullOrEmpty(nombreArchivo) ? "Exportar" : nombreArchivo) + ".xml"
                          };

            // The format is fixed to "XML", so FormatField and BuildStringOfRow always take their
            // XML branch in this method.
            string format = "XML";

            var sb = new StringBuilder();
            // Holds the data-cell style, which is inserted into the Styles block after
            // sEncabezado. Every StyleID used by a cell must match an ID defined there.
            var estilosAdcionales = new StringBuilder();

            estilosAdcionales.Append(" <Style ss:ID=\"sIntercalado\">");
            estilosAdcionales.Append("   <Font ss:FontName=\"Arial\" x:Family=\"Swiss\" ss:Size=\"8\" ss:Color=\"#000000\" />");
            estilosAdcionales.Append(" </Style>");

            // Headers
            var lstFields = new List<string>();

            // Columns whose header text is "Id" are skipped both here and in each data row, which
            // keeps cells aligned under their headers. Encabezado must not be null, since ToString
            // is called on it.
            foreach (ColumnaGrid col in csgr.Columnas)
            {
                if (col.Encabezado.ToString() != "Id")
                {
                    lstFields.Add(FormatField(col.Encabezado.ToString(), format, "sEncabezado"));

                }
            }
            // The header row is a plain Row; its look comes from the sEncabezado style on each
            // cell.
            BuildStringOfRow(sb, lstFields, format);
            // One spreadsheet row is written per item. lstFields is reused and cleared for each
            // item.
            foreach (var item in csgr.FuenteDatos)
            {
                lstFields.Clear();
                foreach (ColumnaGrid col in csgr.Columnas)
                {
                    if (col.Encabezado.ToString() != "Id")
                    {
                        var cellStyle = "";

                        // cellStyle always starts empty, so every data cell gets sIntercalado.
                        if (string.IsNullOrEmpty(cellStyle))
                        {
                            cellStyle = "sIntercalado";
                        }

                        var text = string.Empty;
                        object valor = "";
                        // A Render property path takes precedence over PropiedadMapeo. If the
                        // column has neither, valor stays "" and the cell is empty. A null value
                        // also yields an empty cell.
                        if (!string.IsNullOrEmpty(col.Render))
                        {
                            valor = Tools.ObtenerValorPropiedad(col.Render, item, false);
                        }
                        else if (!string.IsNullOrEmpty(col.PropiedadMapeo))
                        {
                            valor = Tools.ObtenerValorPropiedad(col.PropiedadMapeo, item, false);
                        }

                        text = string.Empty;

                        if (valor != null)
                        {
                            text = valor.ToString();
                        }

                        lstFields.Add(FormatField(text, format, cellStyle));
                    }
                }
                BuildStringOfRow(sb, lstFields, format, false);
            }

            // Assembles the workbook in order: the XML declaration, the mso-application
            // instruction that marks the file as a spreadsheet, document properties, window
            // settings, styles, then one worksheet whose table holds the rows built in sb.
            var sb2 = new StringBuilder();
            sb2.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb2.Append("<?mso-application progid=\"Excel.Sheet\"?>");
            sb2.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:x=\"urn:schemas-microsoft-com:office:excel\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            sb2.Append("<DocumentProperties xmlns=\"urn:schemas-microsoft-com:office:office\">");
            sb2.Append("<Author>VELLELIO</Author>");
            // Created and LastSaved are written as the current culture's long date text.
            sb2.Append("<Created>" + DateTime.Now.ToLocalTime().ToLongDateString() + "</Created>");
            sb2.Append("<LastSaved>" + DateTime.Now.ToLocalTime().ToLongDateString() + "</LastSaved>");
            sb2.Append("<Company>VELLELIO SuperSISTEMAS</Company>");
            sb2.Append("<Version>12.00</Version>");
            sb2.Append("</DocumentProperties>");
            sb2.Append("<ExcelWorkbook xmlns=\"urn:schemas-microsoft-com:office:excel\">");
            sb2.Append("<WindowHeight>12585</WindowHeight>");
            sb2.Append("<WindowWidth>28515</WindowWidth>");
            sb2.Append("<WindowTopX>120</WindowTopX>");
            sb2.Append("<WindowTopY>90</WindowTopY>");
            sb2.Append("<ProtectStructure>False</ProtectStructure>");
            sb2.Append("<ProtectWindows>False</ProtectWindows>");
            sb2.Append("</ExcelWorkbook>");
            //Estilos unicamente para los encabezados SOLO estilos NO Intercalados (El resto de los estilos se añaden en estilosAdcionales)
            sb2.Append("<Styles>");
            sb2.Append(" <Style ss:ID=\"sEncabezado\">");
            sb2.Append("   <Font ss:FontName=\"Arial\" ss:Bold=\"1\" x:Family=\"Swiss\" ss:Size=\"8\" ss:Color=\"#190707\"/>");
            sb2.Append("   <Interior ss:Color=\"#E0E6E7\" ss:Pattern=\"Solid\"/>");
            sb2.Append(" </Style>");
            // Adds the data-cell style after the header style, inside the same Styles element.
            sb2.Append(estilosAdcionales);
            sb2.Append("</Styles>");
            sb2.Append("<Worksheet ss:Name=\"VELLELIO\">");
            sb2.Append("<Table>");
            sb2.Append(sb);
            sb2.Append("</Table>");
            sb2.Append("</Worksheet>");
            sb2.Append("</Workbook>");
            // ShowDialog returns a nullable bool. Only true writes the file; on cancel, the built
            // text is discarded.
            var result = sfd.ShowDialog();
            if (result == true)
            {
                // A UTF8Encoding built with the parameterless constructor writes no byte-order
                // mark; the declaration above already states utf-8.
                var encoding = new UTF8Encoding();
                var bytes = encoding.GetBytes(sb2.ToString());
                // The using block disposes the stream even if Write throws; the explicit Close is
                // redundant.
                using (var stream = sfd.OpenFile())
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Appends one row to strBuilder. In XML, the Row tag, the cells joined by CRLF and the
        /// closing tag each go on their own line; intercalar adds a row-level sIntercalado style,
        /// but Exportar always passes false. In CSV, the fields form one comma-separated line. Any
        /// other format appends nothing.
        /// </summary>
        private static void BuildStringOfRow(StringBuilder strBuilder, IEnumerable<string> lstFields, string strFormat, bool intercalar = false)
        {
            switch (strFormat)
            {

                case "XML":
                    if (intercalar)
                        strBuilder.AppendLine("<Row ss:StyleID=\"sIntercalado\">");
                    else
                        strBuilder.AppendLine("<Row>");
                    strBuilder.AppendLine(string.Join("\r\n", lstFields.ToArray()));
                    strBuilder.AppendLine("</Row>");
                    break;

                case "CSV":
                    strBuilder.AppendLine(string.Join(",", lstFields.ToArray()));
                    break;
            }
        }

        /// <summary>
        /// In XML, '&amp;' is escaped before '&lt;' and '&gt;', so "a&lt;b &amp; c" becomes
        /// "a&amp;lt;b &amp;amp; c". The reverse order would turn "&amp;lt;" into "&amp;amp;lt;".
        /// Every cell is typed String, so numbers land as text, and null gives an empty cell.
        /// </summary>
        private static string FormatField(string data, string format, string idEstilo)
        {
            switch (format)
            {
                case "XML":
                    var dataXml = data == null ? "" : data.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
                    return string.Format("<Cell ss:StyleID=\"" + idEstilo + "\"><Data ss:Type=\"String\">{0}</Data></Cell>", dataXml);
                // Wraps the value in quotes, doubles any inner quotes and drops line breaks. For
                // example, He said "hi" becomes "He said ""hi""". Unlike the XML branch, a null
                // value throws here.
                case "CSV":
                    return string.Format("\"{0}\"", data.Replace("\"", "\"\"").Replace("\n", "").Replace("\r", ""));
                // Any other format returns the value unchanged.
                default:
                    return data;
            }
        }
        #endregion
    }
}
