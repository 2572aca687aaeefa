/*
 * Defines a DataGrid column that builds its display and editing cell templates at run time as XAML
 * text and parses them with XamlReader. Its properties only store values, and a few also push them
 * to the base column (Width, IsReadOnly, Header). The constructor defers template creation to a
 * callback, so values assigned after construction, such as those set from XAML, are already in
 * place when the templates are built. CrearRender always supplies the display template.
 * CrearEditor supplies the editing template and sort path only when PropiedadMapeo is set, and
 * TipoEditor chooses the editor control.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Text;
using VelleLio.Silverlight.Base;

namespace VelleLio.Silverlight.Controls
{
    public partial class CajaGridEditorTexto : DataGridTemplateColumn
    {
        private string _encabezado;
        private bool _soloLectura;
        private string _propiedadMapeo;
        private string _render;
        private enumTipoDato _tipoDato;
        private double _anchoColumna;
        private int _longitud;
        /// <summary>
        /// Vacio is passed on to the combo editor as EsObligatorio, and Buscar starts as true.
        /// </summary>
        private bool vacio = false;
        private bool unico = false;
        private bool buscar = true;
        private string _elementName;
        private string _rutaMapeo;
        private string _textoAyudaEditor;

        public CajaGridEditorTexto()
        {
            InitializeComponent();
            // Evita que el control se cargue antes que el DataGrid
            Tools.TimerUnaSolaVez(150, (s, a) =>
            {
                // The display template is built even without a mapped property, since it can show
                // the Render path instead.
                this.CellTemplate = CrearRender();
                // Without PropiedadMapeo the column has no editing template and no sort path.
                if (!string.IsNullOrEmpty(PropiedadMapeo))
                {
                    this.CellEditingTemplate = CrearEditor(this.TipoEditor);
                    this.SortMemberPath = PropiedadMapeo;
                }

                // CanUserSort is set even when SortMemberPath stays unset.
                this.CanUserSort = true;
            });
        }

        /// <summary>
        /// Stored only; no shown code reads it.
        /// </summary>
        public string RutaMapeo
        {
            get { return _rutaMapeo; }
            set { _rutaMapeo = value; }
        }

        [Browsable(false)]
        public string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }

        [Category("Propiedades VELLELIO")]
        public double AnchoColumna
        {
            get { return _anchoColumna; }
            // Keeps the base column Width in step, in pixels, so AnchoColumna = 120 gives
            // DataGridLength(120, Pixel). CrearEditor later reads this Width for the combo editor.
            set
            {
                _anchoColumna = value;
                this.Width = new DataGridLength(_anchoColumna, DataGridLengthUnitType.Pixel);
            }
        }

        [Category("Propiedades VELLELIO")]
        public int Longitud
        {
            get { return _longitud; }
            set { _longitud = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string PropiedadMapeo
        {
            get { return _propiedadMapeo; }
            set { _propiedadMapeo = value; }
        }

        [Category("Propiedades VELLELIO")]
        public string Render
        {
            get { return _render; }
            set { _render = value; }
        }

        [Category("Propiedades VELLELIO")]
        public bool SoloLectura
        {
            get { return _soloLectura; }
            // Mirrors the value onto the base IsReadOnly. The getter returns the stored field, so
            // setting IsReadOnly directly is not reflected here.
            set
            {
                _soloLectura = value;
                this.IsReadOnly = _soloLectura;
            }
        }

        [Category("Propiedades VELLELIO")]
        public string Encabezado
        {
            get { return _encabezado; }
            // Mirrors the value onto the base Header. Later direct changes to Header are not read
            // back by the getter.
            set
            {
                _encabezado = value;
                this.Header = _encabezado;
            }
        }

        [Category("Propiedades VELLELIO")]
        public enumTipoDato TipoDato
        {
            get { return _tipoDato; }
            set { _tipoDato = value; }
        }

        [Category("Propiedades VELLELIO")]
        public bool Vacio
        {
            get { return vacio; }
            set { vacio = value; }
        }

        [Category("Propiedades VELLELIO")]
        public bool Unico
        {
            get { return unico; }
            set { unico = value; }
        }

        [Category("Propiedades VELLELIO")]
        public bool Buscar
        {
            get { return buscar; }
            set { buscar = value; }
        }

        /// <summary>
        /// The editor defaults to a text box when TipoEditor is never assigned.
        /// </summary>
        private TipoEditor _tipoEditor = TipoEditor.Texto;
        [Category("Propiedades VELLELIO")]
        public string TextoAyudaEditor
        {
            get { return _textoAyudaEditor; }
            set { _textoAyudaEditor = value; }
        }

        [Category("Propiedades VELLELIO")]
        public TipoEditor TipoEditor
        {
            get { return _tipoEditor; }
            set { _tipoEditor = value; }
        }

        
        private string _entidad = string.Empty;
        [Category("Propiedades VELLELIO")]
        public string Entidad
        {
            get { return _entidad; }
            set { _entidad = value; }
        }

        private int _numeroDigitoClave;
        [Category("Propiedades VELLELIO")]
        public int NumeroDigitoClave
        {
            get { return _numeroDigitoClave; }
            set { _numeroDigitoClave = value; }
        }

        /// <summary>
        /// Passed to the combo editor as WidthLista, 200 unless changed.
        /// </summary>
        private double _widthLista = 200;
        [Category("Propiedades VELLELIO")]
        public double WidthLista
        {
            get { return _widthLista; }
            set { _widthLista = value; }
        }

        /// <summary>
        /// Builds a DataTemplate holding one editor, with property values written into it as
        /// attribute strings. A null value concatenates as an empty attribute. A TipoEditor value
        /// outside the three cases yields an empty DataTemplate.
        /// </summary>
        private DataTemplate CrearEditor(TipoEditor tipo = TipoEditor.Texto)
        {
            StringBuilder sbEditor = new StringBuilder();
            sbEditor.Append("<DataTemplate ");
            sbEditor.Append("   xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"");
            sbEditor.Append("   xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"");
            sbEditor.Append("   xmlns:ehc=\"clr-namespace:VelleLio.Silverlight.Controls;assembly=VelleLio.Silverlight.Controls\"");
            sbEditor.Append("   xmlns:editores=\"clr-namespace:VelleLio.Silverlight.Controls.CajaGridEditores;assembly=VelleLio.Silverlight.Controls\">");
            switch (tipo)
            {
                case TipoEditor.Texto:
                    // The text editor gets the length limit, data type and help text, and
                    // WidthEtiqueta 0 so no label width is reserved inside the cell.
                    sbEditor.Append("<ehc:CajaTexto PropiedadMapeo=\"" + PropiedadMapeo + "\" Longitud=\"" + Longitud + "\" TipoDato=\"" + TipoDato.ToString() + "\" TextoAyuda=\"" + TextoAyudaEditor + "\" WidthEtiqueta=\"0\" />");
                    break;
                case TipoEditor.Fecha:
                    sbEditor.Append("<ehc:ctrlFecha WidthEtiqueta=\"0\" PropiedadMapeo=\"" + PropiedadMapeo + "\" TextoAyuda=\"" + TextoAyudaEditor + "\"  />");
                    break;
                case TipoEditor.Combo:
                    // Width is added only when the column width is absolute, and it is the column
                    // width minus 10. For example, AnchoColumna = 120 writes Width="110".
                    // Otherwise the attribute is left out.
                    sbEditor.Append("<ehc:ComboText WidthEtiquetaDerecha=\"0\" NumeroDigitoClave=\"" + NumeroDigitoClave + "\" PropiedadMapeo=\"" + PropiedadMapeo + "\" NombreEntidad=\"" + Entidad + "\" AutoCargar=\"True\" EsObligatorio=\"" + Vacio.ToString() + "\" CampoMostrarPropiedad=\"Clave\"  TextoAyuda=\"" + TextoAyudaEditor + "\" WidthEtiqueta=\"0\" Longitud=\"" + Longitud + "\" WidthLista=\"" + WidthLista + "\"" + (this.Width.IsAbsolute ? " Width=\"" + (this.Width.Value - 10).ToString() + "\"" : "") + "/>");
                    break;
            }
            sbEditor.Append("</DataTemplate>");
            return XamlReader.Load(sbEditor.ToString()) as DataTemplate; 
        }

        /// <summary>
        /// Builds the display template: one Etiqueta with a fixed left margin of 7 and a text
        /// alignment that depends on TipoDato.
        /// </summary>
        private DataTemplate CrearRender()
        {
            StringBuilder sbRender = new StringBuilder();
            sbRender.Append("<DataTemplate ");
            sbRender.Append("   xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"");
            sbRender.Append("   xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"");
            sbRender.Append("   xmlns:ehc=\"clr-namespace:VelleLio.Silverlight.Controls;assembly=VelleLio.Silverlight.Controls\"");
            sbRender.Append("   xmlns:data=\"clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls.Data\">");

            string alinea = "Left";
            // Numeric columns are right-aligned; every other data type keeps Left.
            if (TipoDato == enumTipoDato.Numerico)
            {
                alinea = "Right";
            }

            // A non-empty Render replaces PropiedadMapeo as the path shown, so the displayed value
            // can differ from the edited and sorted one.
            if (string.IsNullOrEmpty(Render))
            {
                sbRender.Append("<ehc:Etiqueta Margin = \"7 0 0 0\" PropiedadMapeo=\"" + PropiedadMapeo + "\" TextAlignment=\"" + alinea + "\" />");
            }
            else
            {
                sbRender.Append("<ehc:Etiqueta Margin = \"7 0 0 0\" PropiedadMapeo=\"" + Render + "\" TextAlignment=\"" + alinea + "\" />");
            }
            sbRender.Append("</DataTemplate>");
            return XamlReader.Load(sbRender.ToString()) as DataTemplate; 
        }
    }
}
