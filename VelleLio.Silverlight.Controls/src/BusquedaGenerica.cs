/*
 * A search popup fills a paged grid from column definitions and opens the entity the user picks.
 * Columns come either from comma-separated strings in Campos or, when Campos is empty, from the
 * ColumnaBusqueda objects in Columnas. On Loaded the grid columns are built once, and the field
 * and sort arrays are derived and passed to paginadorGrid. A search runs either at load time or
 * when Enter is pressed in the text box. Picking a row reads its Id property by reflection, hands
 * it to the persistence manager and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Controls.Core;
using System.Collections.ObjectModel;
using System.Windows.Markup;
using System.Text;


namespace VelleLio.Silverlight.Controls
{
    public partial class BusquedaGenerica : Popup
    {
        #region Propiedades Globales

        /// <summary>
        /// Only assigned when the constructor receives a non-null manager; while it is null,
        /// loading, searching and selecting all do nothing.
        /// </summary>
        private AdministradorPersistencia _ap;
      
        /// <summary>
        /// When true, Loaded runs a search with the current text box contents instead of just
        /// focusing the text box.
        /// </summary>
        bool _buscarAlCargar = false;
        public bool BuscarAlCargar
        {
            get { return _buscarAlCargar; }
            set { _buscarAlCargar = value; }
        }

        /// <summary>
        /// Passed unchanged to paginadorGrid.ObtenerDatos on every search.
        /// </summary>
        string _filtroTipo = string.Empty;
        public string FiltroTipo 
        {
            get { return _filtroTipo; }
            set { _filtroTipo = value; }
        }

        /// <summary>
        /// Each entry is "property,render,alignment,header[,width[,type]]"; GenerarColumnas needs
        /// at least the first four parts or indexing throws.
        /// </summary>
        string[] _campos = null;
        [CategoryAttribute("Propiedades VELLELIO")]
        public string[] Campos
        {
            // Returns an empty array rather than null, so callers can test Length without a null
            // check; an empty array means the Columnas objects are used.
            get 
            {
                if (_campos == null)
                {
                    return new string[0];
                }
                return _campos;
            }
            set { _campos = value; }
        }

        /// <summary>
        /// Set to 400 in the constructor; it caps column widths from Campos and replaces a width of
        /// zero.
        /// </summary>
        int _maxWidthColumn;
        string _nombreArchivoExcel;
        public string NombreArchivoExcel
        {
            get { return _nombreArchivoExcel; }
            set { _nombreArchivoExcel = value; }
        }

        /// <summary>
        /// Both default to 0 and are forwarded to paginadorGrid.ObtenerDatos on every search.
        /// </summary>
        int _idEmpresa = 0, _idSucursal=0;

        public int IdEmpresa     
        {
            get { return _idEmpresa; }
            set { _idEmpresa = value; }
        }

        public int IdSucursal
        {
            get { return _idSucursal; }
            set { _idSucursal = value; }            
        }

        /// <summary>
        /// Used only when Campos is empty; in that case it must be set, because Loaded and
        /// btnBuscar_Click read Columnas.Count.
        /// </summary>
        ListaColumnaBusqueda _columnas;

        public ListaColumnaBusqueda Columnas
        {
            get { return _columnas; }
            set { _columnas = value; }
        }
        #endregion

        /// <summary>
        /// The pager is wired to the grid, the persistence manager and the text box it refocuses,
        /// before any event can fire.
        /// </summary>
        public BusquedaGenerica(AdministradorPersistencia ap=null)
        {           
            InitializeComponent();

            if (ap != null) _ap = ap;

            // Receives _ap even when it is null, so the pager and this popup share the same
            // manager reference.
            paginadorGrid.Ap = _ap;
            paginadorGrid.ControlFoco = cajaTexto1;
            _maxWidthColumn = 400;
            _nombreArchivoExcel = "";
            paginadorGrid.GridDatos = gridBusqueda;

            this.Loaded += new RoutedEventHandler(BusquedaGenerica_Loaded);
            gridBusqueda.RenglonClic += new EventHandler(gridBusqueda_RenglonClic);
            btnExcel.Click += new RoutedEventHandler(btnExcel_Click);
            gridBusqueda.GridKeydown += new EventHandler(gridBusqueda_GridKeydown);
        }

        /// <summary>
        /// The grid passes the pressed Key as sender; on Enter with a selected row, the row's Id
        /// property is read by reflection, so every row type must expose a public Id.
        /// </summary>
        void gridBusqueda_GridKeydown(object sender, EventArgs e)
        {
            if (((Key)sender).Equals(Key.Enter))
            {
                if(gridBusqueda.ItemSeleccionado!=null)
                {
                    if (_ap != null)
                    {
                        _ap.BuscarEntidadPorId(
                            gridBusqueda.ItemSeleccionado.GetType().GetProperty("Id").GetValue(gridBusqueda.ItemSeleccionado, null)
                            , true);
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The grid passes an int as sender; only the value 2 selects the row.
        /// </summary>
        void gridBusqueda_RenglonClic(object sender, EventArgs e)
        {
            if (((int)sender).Equals (2))
            {
                SeleccionarElementoGrid();
            }
        }

        /// <summary>
        /// Writes the grid contents in XML format under the file name in NombreArchivoExcel, which
        /// defaults to an empty string.
        /// </summary>
        void btnExcel_Click(object sender, RoutedEventArgs e)
        {                       
            gridBusqueda.Exportar(NombreArchivoExcel, TipoExportar.XML);
        }

        private void gridBusqueda_CajaGrid_KeyDown(object sender, EventArgs e)
        {
            if (((Key)sender).Equals(Key.Enter))
            {
                SeleccionarElementoGrid();
            }
        }

        /// <summary>
        /// The whole setup is skipped when no persistence manager was given.
        /// </summary>
        void BusquedaGenerica_Loaded(object sender, RoutedEventArgs e)
        {
            if (_ap != null)
            {
                // Columns are generated before IniciarGrid runs, so the grid is initialised with
                // its column list already in place.
                GenerarColumnas();                
                gridBusqueda.IniciarGrid();

                // One slot per Campos entry, or per Columnas item when Campos is empty; for
                // example, three Campos entries give two arrays of length 3.
                string[] campo = new string[Campos.Length > 0 ? Campos.Length : Columnas.Count];
                string[] orden = new string[Campos.Length > 0 ? Campos.Length : Columnas.Count];
                
                ObtenerCamposyOrden(campo, orden);

                paginadorGrid.Orden = orden;

                if (BuscarAlCargar)
                {
                    btnBuscar_Click(sender, new RoutedEventArgs());
                }
                else
                {
                    cajaTexto1.Foco(1);
                }
            }
        }

        //privada
        void _ap_ResultadoBusquedaGenerica(object sender, EventArgs e)
        {
            // The result callback may arrive off the UI thread, so the grid update is marshalled
            // through the Dispatcher; the sender is the result list, and the busy indicator is
            // cleared only after the grid has its data.
            Dispatcher.BeginInvoke(delegate()
            {
                gridBusqueda.FuenteDatos = (IList)sender;
                busy_busqueda_generica.IsBusy = false;
                cajaTexto1.Foco(1);
            });
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            if (_ap != null)
            {
                // The busy indicator is also passed to ObtenerDatos below.
                busy_busqueda_generica.IsBusy = true;
                string[] campo = new string[Campos.Length > 0 ? Campos.Length : Columnas.Count ];
                string[] orden = new string[ Campos.Length > 0 ? Campos.Length : Columnas.Count ];

                ObtenerCamposyOrden(campo, orden);

                // Does nothing once the grid already has columns, so it only matters if the search
                // runs before Loaded has built them.
                GenerarColumnas();
                                
                // A string sender is treated as the search text itself; any other sender, such as
                // the text box or the button, makes the search use cajaTexto1.Text.
                if (sender.GetType().Equals(typeof(string))) paginadorGrid.ObtenerDatos(
                    sender.ToString() 
                    , campo
                    , busy_busqueda_generica
                    , true                    
                    , orden, FiltroTipo, IdEmpresa,IdSucursal);                
                else paginadorGrid.ObtenerDatos(cajaTexto1.Text
                    , campo
                    , busy_busqueda_generica
                    , true                    
                    , orden
                    , FiltroTipo, IdEmpresa, IdSucursal);

                cajaTexto1.Foco(1);
            }
        }

        /// <summary>
        /// Fills the caller's arrays in place. For the entry "Nombre,,3,Cliente,150,string",
        /// campo[i] becomes "Nombre,string," and orden[i] becomes "Nombre"; with only four or five
        /// parts, the type defaults to "string" and orden[i] stays null.
        /// </summary>
        void ObtenerCamposyOrden(string[] campo, string[] orden)
        {
            if (Campos.Length > 0)
            {
                for (int i = 0; i < Campos.Length; i++)
                {
                    string[] campos = Campos.GetValue(i).ToString().Split(',');
                    string tipoPasado = "string";
                    if (campos.Length == 6)
                    {
                        tipoPasado = campos[5];
                    }
                    campo.SetValue(string.Format("{0},{1},{2}", campos[0], tipoPasado, ""), i);

                    // Only entries with a sixth part are sortable; the sort key is the property
                    // name.
                    if (campos.Length >= 6)//ESTE INDICA QUE LLEVE ORDENAMIENTO
                    {
                        orden.SetValue(campos[0], i);
                    }

                }
            }
            else
            {
                // In this branch orden is never written, so every sort slot stays null.
                int j = 0;

                foreach (ColumnaBusqueda item in Columnas)
                {
                    // Properties whose name contains "render" in any case are skipped, but j still
                    // advances, so their campo slot stays null and positions keep matching
                    // Columnas.
                    if (item.PropiedadMapeo.ToLower().IndexOf("render") == -1)
                    {
                        // The enum name is lower-cased, for example String becomes "string",
                        // matching the default type used in the Campos branch.
                        string tipoPasado = item.TipoDato.ToString().ToLower();
                        campo.SetValue(string.Format("{0},{1},{2}", item.PropiedadMapeo, tipoPasado, ""), j);
                    }
                    j++;
                }
            }
        }

        /// <summary>
        /// Builds the grid columns only while gridBusqueda.Columnas is null; later changes to
        /// Campos or Columnas have no effect once columns exist.
        /// </summary>
        void GenerarColumnas()
        {
            string[] campos = this.Campos;
            
            if(gridBusqueda.Columnas==null)
            {
                gridBusqueda.Columnas = new Core.ListaColumnaGrid();

                if (campos.Length > 0)
                {
                    for (int i = 0; i < campos.Length; i++)
                    {
                        TextAlignment alineacion = TextAlignment.Left;//1:Izq, 2:Centrar, 3:Derecha            
                        string[] valores = campos.GetValue(i).ToString().Split(',');
                        string propiedad = valores[0];
                        string render = valores[1];
                        string alineacionInicial = valores[2];
                        string encabezado = valores[3];

                        int width=0;

                        // The alignment part must be empty or an integer, or int.Parse throws;
                        // integers other than 1, 2 and 3 keep Left.
                        if (!string.IsNullOrEmpty(alineacionInicial))
                        {
                            switch (int.Parse(alineacionInicial))
                            {
                                case 1:
                                    alineacion = TextAlignment.Left;                                        
                                    break;
                                case 2:
                                    alineacion = TextAlignment.Center;
                                    break;
                                case 3:
                                    alineacion = TextAlignment.Right;
                                    break;
                            }                           
                        }

                        // Width example: "Total,,3,Total,650" gives 650, which is capped to 400; a
                        // four-part entry gives 0, which also becomes 400.
                        if (valores.Length >= 5)
                        {
                            width = int.Parse(valores[4]);
                        }
                        
                        if (width > _maxWidthColumn)
                        {
                            width = _maxWidthColumn;
                        }

                        if (width.Equals(0))
                        {
                            width = _maxWidthColumn;
                            
                        }

                        // The Id property is never shown as a column, although it stays in the
                        // campo array sent to the search.
                        if (!propiedad.Equals("Id"))
                        {
                            
                            ColumnaGrid columnas=new ColumnaGrid();
                            columnas.Encabezado = encabezado;
                            columnas.ColocarToolTipAutomatico = true;
                            columnas.Alineacion = alineacion;
                            
                            columnas.PropiedadMapeo = propiedad;
                            
                            if (!string.IsNullOrEmpty(render))
                            {
                                //RENDERIZAR DESDE CODIGO, CON RENDERIZAR EL TEXTBLOCK NO TIENE TIP TOOL
                                columnas.Render = render;
                            }

                            columnas.Width = width;
                            gridBusqueda.Columnas.Add(columnas);
                        }    
                    }
                }                
                else//MANEJA POR OBJETO
                {
                    // Object-based columns take their width as given, with no cap and no
                    // replacement for zero.
                    foreach(ColumnaBusqueda item in this.Columnas)
                    {
                        if (!item.PropiedadMapeo.Equals("Id"))
                        {
                            ColumnaGrid col = new ColumnaGrid();
                            col.Encabezado = item.Encabezado;
                            col.ColocarToolTipAutomatico = true;
                            col.Alineacion = item.Alineacion;
                            
                            col.PropiedadMapeo = item.PropiedadMapeo;
                            
                            if (!string.IsNullOrEmpty(item.Render))
                            {
                                col.Render = item.Render;
                            }

                            col.Width = item.Ancho;
                            gridBusqueda.Columnas.Add(col);
                        }
                    }

                }
            }
            
        }

        /// <summary>
        /// Builds a DataTemplate whose TextBlock binds to the given path, by parsing generated XAML
        /// with XamlReader.Load; the as cast returns null if the parsed root is not a DataTemplate.
        /// </summary>
        private DataTemplate CrearRender(string render)
        {            
            StringBuilder s1 = new StringBuilder();
            
            s1.Append("<DataTemplate ");
            s1.Append("   xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"");
            s1.Append("   xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"");
            s1.Append("   xmlns:data=\"clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls.Data\">");
            s1.Append("<TextBlock Margin = \"7 2 2 2\" Text=\"{Binding " + render + "}\"/>");
            s1.Append("</DataTemplate>");
                        
            return System.Windows.Markup.XamlReader.Load(s1.ToString()) as DataTemplate;
            
        }

        private void cajaTexto1_KeyDown(object sender, KeyEventArgs e)
        {
            // Down moves focus into the grid only once a search has supplied data.
            if (e.Key.Equals(Key.Down))
            {
                if (gridBusqueda.FuenteDatos != null)
                {
                    gridBusqueda.Foco(150);
                }
            }
            else if (e.Key.Equals(Key.Enter))
            {
                // The text box is passed as sender, so the search uses its current text.
                btnBuscar_Click(sender, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// The selected row's Id is read by reflection and the popup closes only after
        /// BuscarEntidadPorId has been called; with no selection or no manager, the popup stays
        /// open.
        /// </summary>
        private void SeleccionarElementoGrid()
        {
            if (gridBusqueda.ItemSeleccionado != null)
            {
                if (_ap != null)
                {
                    _ap.BuscarEntidadPorId(
                        gridBusqueda.ItemSeleccionado.GetType().GetProperty("Id").GetValue(gridBusqueda.ItemSeleccionado, null)
                        , true);
                    this.Close();
                }
            }
        }
    }

/// <summary>
/// Describes one column for searches defined by objects rather than Campos strings.
/// </summary>
public class ColumnaBusqueda
{
    string _encabezado;

    public string Encabezado
    {
        get { return _encabezado; }
        set { _encabezado = value; }
    }
    TextAlignment _alineacion;

    public TextAlignment Alineacion
    {
        get { return _alineacion; }
        set { _alineacion = value; }
    }

    /// <summary>
    /// Defaults to String, which ObtenerCamposyOrden sends as the type "string".
    /// </summary>
    enumTipoDatoColumna _tipoDato=enumTipoDatoColumna.String;

    public enumTipoDatoColumna TipoDato
    {
        get { return _tipoDato; }
        set { _tipoDato = value; }
    }
    string _propiedadMapeo;

    public string PropiedadMapeo
    {
        get { return _propiedadMapeo; }
        set { _propiedadMapeo = value; }
    }
    string _render;

    public string Render
    {
        get { return _render; }
        set { _render = value; }
    }
    int _ancho;

    public int Ancho
    {
        get { return _ancho; }
        set { _ancho = value; }
    }

    
}

/// <summary>
/// Collection type behind the Columnas property; it adds nothing to ObservableCollection.
/// </summary>
public class ListaColumnaBusqueda : ObservableCollection<ColumnaBusqueda>
{ }
}
