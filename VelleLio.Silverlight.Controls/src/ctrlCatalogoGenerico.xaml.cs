#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;

#endregion

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlCatalogoGenerico
    {
        private ComboText _comboRecargar;
        private ListaColumnaGrid _columnas;
        private Type _tipoEntidad;
        private Type _tipoEntidadLista;
        private string _textoAyuda;
        private string _campoOrdenar;

        private string _direccionOrdenado = "ASC";
        private string _filtro = String.Empty;
        private string _tituloReporte = String.Empty;
        private string _etiquetaClave = String.Empty;
        private string _etiquetaTotales = String.Empty;
        private bool _ordenarPorClave = true;

        private string _tituloInicial = String.Empty;
        private bool _guardando = false;
        private string _nombreArchivoExportar = String.Empty;
        private bool _colocarOrdenadoNumerico = true;

        private string _ayudaGrid = string.Empty;

        private string _select = string.Empty;
        private bool _mostrarFiltroDatos = true;
        private string _agruparPor = String.Empty;

        public ctrlCatalogoGenerico(ComboText comboRecargar = null)
        {
            InitializeComponent();

            //Establecer propiedades del control
            _comboRecargar = comboRecargar;
            // This is the fixed starting size of the pop-up.
            Height = 330;
            Width = 580;

            //Asociar componentes locales
            grid.ControlAnterior = txtBusqueda;

            //Manejo de eventos
            Loaded += ctrlCatalogoGenerico_Loaded;
            Closed += ctrlCatalogoGenerico_Closed;
            txtBusqueda.OnControlAtras += txtBusqueda_OnControlAtras;
            grid.AntesEliminarRegistro += grid_EliminarRegistro;
            txtBusqueda.GotFocus += txtBusqueda_GotFocus;

            //Barra de botones
            barra.btnEliminar_onClick += barra_btnEliminar_onClick;
            barra.btnSalir_onClick += barra_btnSalir_onClick;
            barra.btnNuevo_onClickNormal += barra_btnNuevo_onClick;
            barra.btnImprimir_onClick += barra_btnImprimir_onClick;
            // Every button is hidden first, then only delete, exit and the two kinds of new are
            // shown. Print stays hidden.
            barra.MostrarBoton(enumTipoBoton.Ninguno, false);
            barra.MostrarBoton(enumTipoBoton.Eliminar);
            barra.MostrarBoton(enumTipoBoton.Imprimir, false);
            barra.MostrarBoton(enumTipoBoton.Salir);
            barra.MostrarBoton(enumTipoBoton.NuevoSinDatos);
            barra.MostrarBoton(enumTipoBoton.NuevoConDatos);

            //Configuracion iniciar de diferentes controles
            barra.btnSalir.Tooltip = "Salir y Grabar";
            barra.btnNuevoSinDatos.Tooltip = "Nuevo registro";
        }

        public String NombreArchivoExportar
        {
            get { return _nombreArchivoExportar; }
            set { _nombreArchivoExportar = value; }
        }

        public bool ColocarOrdenadoNumerico
        {
            get { return _colocarOrdenadoNumerico; }
            set { _colocarOrdenadoNumerico = value; }
        }

        public string AyudaGrid
        {
            get { return _ayudaGrid; }
            set { _ayudaGrid = value; }
        }

        /// <summary>
        /// Evento lanzado cuando se termina de cargar la lista de entidades en el control
        /// </summary>
        public event EventHandler AntesCargarEntidades;

        /// <summary>
        /// Evento que se lanza al terminar la captura de un campo
        /// </summary>
        public event EventHandler TerminoEdicionCelda;

        /// <summary>
        /// Evento que se lanza al terminar la captura de un renglon
        /// </summary>
        public event EventHandler TerminoEdicionRenglon;

        /// <summary>
        /// Evento que se lanza antes de grabar un grupo de registros
        /// </summary>
        public event EventHandler AntesGrabarRegistros;

        [Category("Propiedades VELLELIO")]
        [Browsable(false)]
        public string Select
        {
            get { return _select; }
            set { _select = value; }
        }

        public bool MostrarFiltroDatos
        {
            get { return _mostrarFiltroDatos; }
            set { _mostrarFiltroDatos = value; }
        }

        [Browsable(false)]
        public string AgruparPor
        {
            get { return _agruparPor; }
            set { _agruparPor = value; }
        }


        [Browsable(false)]
        public ctrlGrid GridCaptura
        {
            get { return grid; }
        }

        [Category("Propiedades VELLELIO")]
        public ListaColumnaGrid Columnas
        {
            get { return _columnas; }
            set
            {
                _columnas = value;
                if (grid.Columnas != null)
                {
                    grid.Columnas.Clear();
                }
                else
                {
                    grid.Columnas = new ListaColumnaGrid();
                }
                // Any columns the grid already had are cleared and replaced with this list, and
                // every header is centred.
                foreach (ColumnaGrid c in _columnas)
                {
                    c.AlineacionEncabezado = TextAlignment.Center;
                    grid.Columnas.Add(c);
                }
            }
        }

        [Category("Propiedades VELLELIO")]
        public Type TipoEntidad
        {
            get { return _tipoEntidad; }
            set
            {
                _tipoEntidad = value;
                // The entity types are passed straight on to the grid, so they must be set before
                // the grid creates or serialises rows.
                grid.TipoEntidadCaptura = _tipoEntidad;
            }
        }

        [Category("Propiedades VELLELIO")]
        public Type TipoEntidadLista
        {
            get { return _tipoEntidadLista; }
            set
            {
                _tipoEntidadLista = value;
                grid.TipoEntidadCapturaLista = _tipoEntidadLista;
            }
        }

        [Category("Propiedades VELLELIO")]
        public string TextoAyuda
        {
            get { return _textoAyuda; }
            set { _textoAyuda = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string CampoOrdenar
        {
            get { return _campoOrdenar; }
            set { _campoOrdenar = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string DireccionOrdenado
        {
            get { return _direccionOrdenado; }
            set { _direccionOrdenado = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string Filtro
        {
            get { return _filtro; }
            set { _filtro = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string TituloReporte
        {
            get { return _tituloReporte; }
            set { _tituloReporte = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string EtiquetaClave
        {
            get { return _etiquetaClave; }
            set { _etiquetaClave = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string EtiquetaTotales
        {
            get { return _etiquetaTotales; }
            set { _etiquetaTotales = value; }
        }

        [Category("Propiedades VELLELIO")]
        public bool OrdenarPorClave
        {
            get { return _ordenarPorClave; }
            set { _ordenarPorClave = value; }
        }

        /// <summary>
        /// Evento que se ejecuta cuando el usuario esta en el control de busqueda
        /// se presiona el boton del teclado atrás
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBusqueda_OnControlAtras(object sender, EventArgs e)
        {
            //Mostrar mensaje de "Desea guardar cambios?"
            if (barra.EsGuardar)
            {
                // The prompt appears only while the bar is in save mode. Otherwise going back just
                // closes the window. "Si" saves and then closes through RecargarCombo, and
                // "Cancelar" keeps the window open with focus on the search box.
                CajaAlerta.Mostrar("¿Desea guardar el registro(s)?",
                    enumTipoAlerta.question,
                    enumTipoSecuenciaBotones.SiNoCancelar, (s, a) =>
                    {
                        switch ((enumTipoBotonAlerta) s)
                        {
                            case enumTipoBotonAlerta.Si:
                                //Guardar registros y cerrar ventana
                                Guardar();
                                break;

                            case enumTipoBotonAlerta.No:
                                Close();
                                break;

                            case enumTipoBotonAlerta.Cancelar:
                                txtBusqueda.Foco(0);
                                break;

                            default:
                                break;
                        }
                    });
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// El usuario va a la parte de busqueda, ocultar textboxs del control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBusqueda_GotFocus(object sender, RoutedEventArgs e)
        {
            if (grid.EsEdicion)
            {
                grid.TerminarEdicion(false);
            }
        }

        /// <summary>
        /// Evento que se encarga de cargar la lista de busqueda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlCatalogoGenerico_Loaded(object sender, RoutedEventArgs e)
        {
            //Validar si hay algun texto para mostrar el titulo señalado
            if (String.IsNullOrEmpty(_tituloInicial)) _tituloInicial = Titulo;

            // The grid's help text is replaced only when AyudaGrid has a value, so an empty value
            // leaves the grid's own text in place.
            if (!string.IsNullOrEmpty(AyudaGrid))
            {
                grid.TextoAyuda = AyudaGrid;
            }

            //Cargar la lista de entidades
            CargasEntidades();

            //Manejo de eventos
            btnExportar.Click += (s, a) => grid.Exportar(NombreArchivoExportar, TipoExportar.XML);
            grid.FinEdicionCelda += grid_FinEdicionCelda;
            grid.FinEdicionRenglon += grid_FinEdicionRenglon;
        }

        /// <summary>
        /// El usuario termino de capturar un renglon, lanzar evento de termino renglon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_FinEdicionRenglon(object sender, EventArgs e)
        {
            //Detener evento por default del control
            grid.CancelarEdicion = true;

            bool esValido = true;

            ColumnaGrid col = null;
            int numeroColumna = 0;
            // This looks for the column mapped to "Clave". If there is none, col stays null,
            // numeroColumna ends at the column count, and ValidarColumnaClave returns the flag
            // unchanged, so the row is accepted.
            foreach (ColumnaGrid c in grid.Columnas)
            {
                if (c.PropiedadMapeo.Equals("Clave"))
                {
                    col = c;
                    break;
                }
                numeroColumna++;
            }

            //Validar que tenga una clave
            esValido = this.ValidarColumnaClave(esValido, numeroColumna, col);

            //Lanzar evento si la clave es valida
            if (esValido)
            {
                grid.CancelarEdicion = false;

                if (TerminoEdicionRenglon != null)
                {
                    TerminoEdicionRenglon(sender, e);
                }
            }
        }

        private void grid_FinEdicionCelda(object sender, EventArgs e)
        {
            bool esValido = true;

            //Obtener primero la columna donde se indica la clave
            int numeroColumna = int.Parse(((Object[])sender)[1].ToString());
            ColumnaGrid col = grid.Columnas[numeroColumna];

            //Validar que tenga una clave
            esValido = this.ValidarColumnaClave(esValido, numeroColumna, col);

            //Lanzar evento si la clave es valida
            if (esValido)
            {
                if (TerminoEdicionCelda != null)
                {
                    TerminoEdicionCelda(sender, e);
                }
            }
        }

        /// <summary>
        /// Metodo para detectar si el usuario presiono la tecla Enter para realiza la busqueda
        /// Metodo para detectar si el usuario presiona la tecla abajo para ir al listado de resultados
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBusqueda_CajaTexto_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Enter))
            {
                FiltarDatos(sender.ToString());
            }
            else if (e.Key.Equals(System.Windows.Input.Key.Down))
            {
                if (grid.ObtenerTotalRegistros() > 0)
                {
                    grid.SeleccionarRenglon(1);
                }
            }
        }

        /// <summary>
        /// El usuario presiona boton buscar
        /// Ir al grid de busqueda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            FiltarDatos(txtBusqueda.Text);
        }

        /// <summary>
        /// El usuario presionar eliminar registro
        /// </summary>
        /// <returns></returns>
        private void barra_btnEliminar_onClick(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected.
            if (grid.IndiceSeleccionado >= 0)
            {
                //Si este elimina bien, se ejecuta el evento grid_EliminarRegistro donde se realiza todo el proceso de sacar el id y eliminarlo
                grid.EliminarRenglon(grid.IndiceSeleccionado - 1, true, true, true);
            }
            else
            {
                //Mensaje de error!!
                CajaAlerta.Mostrar("Debe seleccionar un registro.", enumTipoAlerta.info, enumTipoSecuenciaBotones.Aceptar);
            }
        }

        /// <summary>
        /// El usuario quiere salir del mantenimiento
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barra_btnSalir_onClick(object sender, EventArgs e)
        {
            //Mandar grabar registros
            Guardar();
        }

        /// <summary>
        /// El usuario quiere eliminar el registro del grid, en la capa de datos
        /// </summary>
        private void grid_EliminarRegistro(object sender, EventArgs e)
        {
            //Obtener id de la entidad que se desea eliminar
            if (grid.ItemSeleccionado != null)
            {
                //En este punto borrar el registro
                var id = grid.ItemSeleccionado.GetType().GetProperty("Id").GetValue(grid.ItemSeleccionado, null);

                // An id of "0" has not been stored on the server, so nothing is sent. The server
                // call and the list reload only happen for rows that already have an id.
                if (id.ToString() != "0")
                {
                    //Mandar a eliminar de la BD
                    var ajax = new AjaxRequest
                    {
                        Uri = "Control/EliminarEntidad",
                        Params = new Dictionary<string, object>
                        {
                            {"entidad", TipoEntidad.Name},
                            {"id", id.ToString()}
                        },
                        AjaxResponse = (s, a) =>
                        {
                            //Terminó de eliminar, recargar lista de catalogo
                            CargasEntidades();
                        }
                    };
                    // After a server delete the whole list is reloaded, so the grid reflects the
                    // server and not only the local removal.
                    ajax.Request(busyIndicator);
                }
            }
        }

        /// <summary>
        /// El usuario presenta el boton nuevo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barra_btnNuevo_onClick(object sender, EventArgs e)
        {
            // The bar passes a bool as sender: true means a new empty row, false means a new row
            // copied from the selected one.
            if ((bool) sender)
            {
                //Sin datos
                grid.ProponerUltimoRenglon = false;
                // Only an index above 0 inserts before the selection, at index - 1. With the first
                // row or nothing selected (-1), editing starts at the position equal to the
                // current row count.
                if (grid.IndiceSeleccionado > 0)
                {
                    grid.InsertarRegistro(grid.IndiceSeleccionado - 1, false);
                }
                else
                {
                    grid.IniciarEdicion(grid.ObtenerTotalRegistros());
                }
                grid.ProponerUltimoRenglon = true;
            }
            else
            {
                //Con datos que copiar
                grid.ProponerUltimoRenglon = true;
                if (grid.IndiceSeleccionado > 0)
                {
                    grid.InsertarRegistro(grid.IndiceSeleccionado - 1, true);
                }
                else
                {
                    grid.IniciarEdicion(grid.ObtenerTotalRegistros());
                }
            }
        }

        /// <summary>
        /// El usuario selecciona la opcion de imprimir
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barra_btnImprimir_onClick(object sender, EventArgs e)
        {
            // The catalogue is saved before the print window opens, so the report reads data that
            // matches the grid. The report gets the same filter, select, grouping and ordering
            // settings as this window.
            Guardar((s, a) =>
            {
                //Presentar ventana de catalogo generico con datos
                var impresion = new ctrlImpresionCatalogoGenerico(TituloReporte, TituloReporte, txtBusqueda);
                impresion.EtiquetaClave = EtiquetaClave;
                impresion.EtiquetaTotales = EtiquetaTotales;
                impresion.ColocarOrdenadoNumerico = ColocarOrdenadoNumerico;
                impresion.AgruparPor = AgruparPor;
                impresion.MostrarFiltroDatos = MostrarFiltroDatos;
                impresion.Select = Select;
                impresion.Filtro = Filtro;
                impresion.OrdenarPorClave = OrdenarPorClave;
                impresion.TipoEntidad = TipoEntidad;
                impresion.Show();
            });
        }

        /// <summary>
        /// Evento que se lanza al cerrar la ventana del catalogo generico
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlCatalogoGenerico_Closed(object sender, EventArgs e)
        {
            if (_comboRecargar != null)
            {
                //Dar foco al combo medio segundo despues, para dar tiempo a que se cierre la ventana
                _comboRecargar.Foco(500);
            }
        }

        /// <summary>
        /// Metodo encargado de grabar o actualizar los registros en base de datos
        /// Previo a mandar a grabar se debe de validar que no exista claves repetidas
        /// </summary>
        private void Guardar(EventHandler callback = null)
        {
            // This flag blocks a second save from starting while one is in flight, for example a
            // double click on Salir. It is cleared in both branches before the callback runs, so
            // the callback may itself call Guardar.
            if (!_guardando)
            {
                _guardando = true;

                //Lanzar evento del usuario antes de grabar el registro, para que realice diferentes validaciones
                if (AntesGrabarRegistros != null)
                {
                    // Subscribers receive the grid as sender and run before the capture row is
                    // removed and before the count check.
                    AntesGrabarRegistros(grid, new EventArgs());
                }

                //Eliminar renglon insertado donde captura datos
                grid.EliminarRenglonInsertado();

                //Mandar solo grabar si hay algun registro
                if (grid.FuenteDatos.Cast<object>().ToList().Count > 0)
                {
                    //Ajax que se encarga de llamar a metodo en servidor (GuardarActualizarCatalogo) para grabar o atualizar el catalogo
                    var ajax = new AjaxRequest
                    {
                        Uri = "Control/GuardarActualizarCatalogoSL",
                        Params = new Dictionary<string, object>
                        {
                            {"entidadLista", TipoEntidadLista.Name},
                            {"entidad", TipoEntidad.Name},
                            {"filtro", Filtro},
                            {"jsonEntidades", JsonManager.ConvertObjectToJSON(grid.ObtenerListaDatos())}
                        },
                        AjaxResponse = (s, a) =>
                        {
                            //Guardado OK, ver si se utiliza en caso en que se pose en un combo el recargar
                            _guardando = false;

                            //Si viene el callback llamarlo, si no, actualizar el combotext que el usuario resibe por parametro
                            if (callback != null)
                            {
                                callback(this, new EventArgs());
                            }
                            else
                            {
                                RecargarCombo();
                            }
                        }
                    };
                    ajax.Request(busyIndicator);
                }
                else
                {
                    _guardando = false;

                    if (callback != null)
                    {
                        callback(this, new EventArgs());
                    }
                    else
                    {
                        RecargarCombo();
                    }
                }
            }
        }

        /// <summary>
        /// Returns lanzarEvento unchanged unless col is the "Clave" column and its text box is
        /// empty or numerically zero. In that case it returns false and shows the warning.
        /// </summary>
        private bool ValidarColumnaClave(bool lanzarEvento, int numeroColumna, ColumnaGrid col)
        {
            if (col != null)
            {
                if (col.PropiedadMapeo.Equals("Clave"))
                {
                    var texto = (CajaTexto) grid.ObtenerControlColumna(numeroColumna);
                    // An empty key is always rejected, whatever the column's data type.
                    if (String.IsNullOrEmpty(texto.Text))
                    {
                        lanzarEvento = false;
                        EnviarMensajeClaveInvalida(texto);
                    }
                    else
                    {
                        if (col.TipoDato.Equals(enumTipoDato.Numerico))
                        {
                            // Dots are stripped before parsing, so "1.000" reads as 1000 and "0.0"
                            // reads as "00", which is 0 and is rejected. Only a numeric key is
                            // checked for zero. A text key only has to be non-empty.
                            if (int.Parse((texto.Text.Replace(".", ""))).Equals(0))
                            {
                                lanzarEvento = false;
                                EnviarMensajeClaveInvalida(texto);
                            }
                        }
                    }
                }
            }

            return lanzarEvento;
        }

        private void EnviarMensajeClaveInvalida(CajaTexto ctrl)
        {
            //Mandar mensaje de que debe de capturar un registro
            CajaAlerta.Mostrar("Debe de indicar una clave valida",
                enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) =>
                {
                    // After the warning, focus goes back to the offending key box so the user can
                    // correct it.
                    ctrl.Foco(0);
                });
        }

        /// <summary>
        /// Metodo invocado cuando se cierra la ventana de mantenimiento
        /// Recargar combo del catalogo
        /// </summary>
        private void RecargarCombo()
        {
            if (_comboRecargar != null)
            {
                // Close is passed as the reload callback, so the window closes only after the
                // combo has been refreshed.
                _comboRecargar.Recargar(_comboRecargar.FiltroHQL, (ss, aa) => Close(), null,
                    _comboRecargar.PropiedadesExtras);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Metodo que lanza la busqueda de las entidades en la BD
        /// </summary>
        private void CargasEntidades()
        {
            //Mandar a traer las claves desde la bd
            var ajax = new AjaxRequest
            {
                Uri = "Control/BusquedaGenericaSL",
                Params = new Dictionary<string, object>
                {
                    {"empresa", 0},
                    {"sucursal", 0},
                    {"start", 0},
                    {"limit", 1000},
                    {"fields", ""},
                    {"entidad", TipoEntidad.Name},
                    {"orden", CampoOrdenar},
                    {"dirSort", DireccionOrdenado},
                    {"filtro", Filtro}
                },
                AjaxResponse = (s, a) =>
                {
                    // The payload is escaped before it is parsed. Backslashes are doubled first,
                    // and only then are "/Date" and ")/" given their escaping backslash, so
                    // "/Date(123)/" becomes "\/Date(123)\/". The order matters: if the backslashes
                    // were doubled afterwards, the new escapes would be doubled too and the date
                    // form would be lost.
                    var resutl = (ServerResult) JsonManager.ConvertJsonToObject(typeof (ServerResult), a.Result);
                    var entidades =
                        (IList)
                            JsonManager.ConvertJsonToObject(TipoEntidadLista,
                                resutl.message.Replace("\\", "\\\\").Replace("/Date", "\\/Date").Replace(")/", ")\\/"));

                    //Actualizar numero de registros
                    ActualizarNumeroRegistros(entidades.Count);

                    //Lenar lista en grid
                    grid.FuenteDatos = entidades;

                    //Evento terminó de cargar las entidades
                    if (AntesCargarEntidades != null)
                    {
                        // This event fires only after the initial load, not after a filtered
                        // search, and after the grid already holds the new list.
                        AntesCargarEntidades(this, new EventArgs());
                    }

                    //Poner titulo original
                    Titulo = _tituloInicial;
                    // Focus returns to the search box after a delay, once the new data source is
                    // in place.
                    txtBusqueda.Foco(500);
                }
            };
            ajax.Request(busyIndicator);
        }

        private void ActualizarNumeroRegistros(int total)
        {
            lblTotalRegistros.Text = "Registros: " + total;
        }

        private void FiltarDatos(string filtro = "")
        {
            // Pending edits are saved before searching, because the search replaces the grid's
            // data source and unsaved rows would otherwise be dropped.
            Guardar((ss, aa) => { this.BuscarFiltros(filtro); });
        }

        /// <summary>
        /// Metodo que lanza la busqueda de las entidades en la BD, aplicando un filtro
        /// </summary>
        private void BuscarFiltros(string filtro)
        {
            //Mandar a traer las claves desde la bd
            var ajax = new AjaxRequest
            {
                Uri = "Control/BusquedaGenericaSL",
                Params = new Dictionary<string, object>
                {
                    {"empresa", 0},
                    {"sucursal", 0},
                    {"query", filtro},
                    {"start", 0},
                    {"limit", 10000},
                    {"fields", Tools.ConvertirArregloAString(ObtenerCamposPropiedades())},
                    {"entidad", TipoEntidad.Name},
                    {"sort", CampoOrdenar},
                    {"dirSort", DireccionOrdenado},
                    {"filtro", Filtro}
                },
                AjaxResponse = (s, a) =>
                {
                    // Same escaping as in the initial load. Backslashes are doubled first, then
                    // the "/Date(...)/" markers are escaped, and the order must stay this way for
                    // the same reason.
                    var resutl = (ServerResult) JsonManager.ConvertJsonToObject(typeof (ServerResult), a.Result);
                    var entidades =
                        (IList)
                            JsonManager.ConvertJsonToObject(TipoEntidadLista,
                                resutl.message.Replace("\\", "\\\\").Replace("/Date", "\\/Date").Replace(")/", ")\\/"));

                    //Actualizar numero de registros
                    ActualizarNumeroRegistros(entidades.Count);

                    //Lenar lista en grid
                    grid.FuenteDatos = entidades;

                    txtBusqueda.Foco(500);
                }
            };
            ajax.Request(busyIndicator);
        }

        private string[] ObtenerCamposPropiedades()
        {
            // The array length counts every column with Buscar set. Entries are filled in column
            // order, one per searchable column.
            var arreglo = new string[ObtenerTotalColumnasParaFiltro()];
            int i = 0;
            foreach (ColumnaGrid c in Columnas)
            {
                if (c.Buscar && !String.IsNullOrEmpty(c.PropiedadMapeo))
                {
                    var tipo = "string";
                    switch (c.TipoDato)
                    {
                        case enumTipoDato.Numerico:
                            tipo = "int";
                            break;
                        case enumTipoDato.Fecha:
                            tipo = "date";
                            break;
                    }
                    // Each field is sent as "property,type," with an empty third part. For
                    // example, a numeric column mapped to "Clave" gives "Clave,int,". Any data
                    // type other than Numerico or Fecha is sent as "string".
                    arreglo.SetValue(String.Format("{0},{1},{2}", c.PropiedadMapeo, tipo, ""), i);
                    i++;
                }
            }
            return arreglo;
        }

        private int ObtenerTotalColumnasParaFiltro()
        {
            var total = 0;
            foreach (ColumnaGrid c in Columnas)
            {
                if (c.Buscar)
                {
                    total++;
                }
            }
            return total;
        }
    }
}
