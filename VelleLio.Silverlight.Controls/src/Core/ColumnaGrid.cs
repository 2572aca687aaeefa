/*
 * Describes one grid column's settings as a plain set of read/write properties, each backed by a
 * private field with a starting value. ListaColumnaGrid collects these descriptors in an
 * ObservableCollection, so adding, removing or replacing a column raises change notifications. No
 * property computes, converts or validates anything: every setter stores the value as given and
 * every getter returns the field unchanged. A column built without setting anything therefore
 * carries only the defaults written beside each field, and nothing in the class depends on the
 * order in which properties are set.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelleLio.Silverlight.Controls.Core
{
    /// <summary>
    /// Representa la estructura base de una columna de un grid.
    /// </summary>
    public class ColumnaGrid
    {
        /// <summary>
        /// Width starts at 50 and WidthLista at 100. Neither setter rejects zero or negative
        /// values.
        /// </summary>
        private double _width = 50;
        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Text properties such as Encabezado, PropiedadMapeo, Render and Filtro start as empty
        /// strings rather than null, so reading one before assignment gives "" unless a caller
        /// stores null.
        /// </summary>
        private string _encabezado = string.Empty;
        public string Encabezado
        {
            get { return _encabezado; }
            set { _encabezado = value; }
        }

        private string _propiedadMapeo = string.Empty;
        public string PropiedadMapeo
        {
            get { return _propiedadMapeo; }
            set { _propiedadMapeo = value; }
        }

        private bool _esObligatorio = false;
        public bool EsObligatorio
        {
            get { return _esObligatorio; }
            set { _esObligatorio = value; }
        }

        /// <summary>
        /// Buscar, EsOrdenable, AceptaNegativos and HabilitarColumnaCheck start true, while
        /// EsObligatorio and ColocarToolTipAutomatico start false.
        /// </summary>
        private bool _buscar = true;
        public bool Buscar
        {
            get { return _buscar; }
            set { _buscar = value; }
        }

        private string _render = string.Empty;
        public string Render
        {
            get { return _render; }
            set { _render = value; }
        }

        private bool _esOrdenable = true;
        public bool EsOrdenable
        {
            get { return _esOrdenable; }
            set { _esOrdenable = value; }
        }

        /// <summary>
        /// PropiedadesExtras starts as the text "0", not as an empty string. It is kept as text and
        /// nothing here parses it.
        /// </summary>
        private string _propiedadesExtras = "0";
        public string PropiedadesExtras
        {
            get { return _propiedadesExtras; }
            set { _propiedadesExtras = value; }
        }

        private double _widthLista = 100;
        public double WidthLista
        {
            get { return _widthLista; }
            set { _widthLista = value; }
        }

        private bool _aceptaNegativos = true;
        public bool AceptaNegativos
        {
            get { return _aceptaNegativos; }
            set { _aceptaNegativos = value; }
        }

        /// <summary>
        /// TextoAyuda starts as "Ayuda." rather than empty, so a column always has some help text
        /// unless a caller replaces it.
        /// </summary>
        private string _textoAyuda = "Ayuda.";
        public string TextoAyuda
        {
            get { return _textoAyuda; }
            set { _textoAyuda = value; }
        }

        private string _filtro = string.Empty;
        public string Filtro
        {
            get { return _filtro; }
            set { _filtro = value; }
        }

        /// <summary>
        /// Enum-typed settings start at named members: TipoEncabezado, TipoEditor and TipoNivel at
        /// Ninguno, TipoColumna at Texto, and TipoRutaImagen at Servidor.
        /// </summary>
        private enumTipoHeader _tipoEncabezado = enumTipoHeader.Ninguno;
        public enumTipoHeader TipoEncabezado
        {
            get { return _tipoEncabezado; }
            set { _tipoEncabezado = value; }
        }

        /// <summary>
        /// This field has no initializer, so ToolTipImagen is null until set, unlike the string
        /// fields above that start empty.
        /// </summary>
        private string _toolTipImagen;
        public string ToolTipImagen
        {
            get { return _toolTipImagen; }
            set { _toolTipImagen = value; }
        }

        private enumTipoColumna _tipoColumna = enumTipoColumna.Texto;
        public enumTipoColumna TipoColumna
        {
            get { return _tipoColumna; }
            set { _tipoColumna = value; }
        }

        private bool _habilitarColumnaCheck = true;
        public bool HabilitarColumnaCheck
        {
            get { return _habilitarColumnaCheck; }
            set { _habilitarColumnaCheck = value; }
        }

        private enumRutasImagen _tipoRutaImagen = enumRutasImagen.Servidor;
        public enumRutasImagen TipoRutaImagen
        {
            get { return _tipoRutaImagen; }
            set { _tipoRutaImagen = value; }
        }

        /// <summary>
        /// The header text starts centered, while cell content (Alineacion) starts left-aligned.
        /// </summary>
        private TextAlignment _alineacionEncabezado = TextAlignment.Center;
        public TextAlignment AlineacionEncabezado
        {
            get { return _alineacionEncabezado; }
            set { _alineacionEncabezado = value; }
        }

        private TextAlignment _alineacion = TextAlignment.Left;
        public TextAlignment Alineacion
        {
            get { return _alineacion; }
            set { _alineacion = value; }
        }

        private bool _colocarToolTipAutomatico = false;
        public bool ColocarToolTipAutomatico
        {
            get { return _colocarToolTipAutomatico; }
            set { _colocarToolTipAutomatico = value; }
        }

        private string _mensajeFoco = string.Empty;
        /// <summary>
        /// Mensaje que se mostrara en la pantalla cuando la columna reciba el foco.
        /// </summary>
        public string MensajeFoco
        {
            get { return _mensajeFoco; }
            set { _mensajeFoco = value; }
        }

        private enumTipoEditor _tipoEditor = enumTipoEditor.Ninguno;
        public enumTipoEditor TipoEditor
        {
            get { return _tipoEditor; }
            set { _tipoEditor = value; }
        }
        /// <summary>
        /// TipoEditor1 reads and writes the same _tipoEditor field as TipoEditor. A value set
        /// through either property is returned by both, so the two can never hold different values.
        /// </summary>
        public enumTipoEditor TipoEditor1
        {
            get { return _tipoEditor; }
            set { _tipoEditor = value; }
        }

        private enumTipoNivelControlControl _tipoNivel = enumTipoNivelControlControl.Ninguno;
        public enumTipoNivelControlControl TipoNivel
        {
            get { return _tipoNivel; }
            set { _tipoNivel = value; }
        }

        private string _valoresCombo = string.Empty;
        public string ValoresCombo
        {
            get { return _valoresCombo; }
            set { _valoresCombo = value; }
        }
        /// <summary>
        /// NumeroDigitosClave starts at 0 and accepts any int, including negatives.
        /// </summary>
        private int _numeroDigitosClave = 0;
        public int NumeroDigitosClave
        {
            get { return _numeroDigitosClave; }
            set { _numeroDigitosClave = value; }
        }
        private string _filtroHqlControlNivel = string.Empty;
        public string FiltroHqlControlNivel
        {
            get { return _filtroHqlControlNivel; }
            set { _filtroHqlControlNivel = value; }
        }
        /// <summary>
        /// This is the default message for TextoObligatorio, whose property is declared at the end
        /// of the class rather than next to this field.
        /// </summary>
        private string _textoObligatorio = "Este campo es obligatorio.";

        private string _formato = string.Empty;
        /// <summary>
        /// Apariencia con la que se mostrará el texto en el editor.
        /// </summary>
        public string Formato
        {
            get { return _formato; }
            set { _formato = value; }
        }

        private bool _autoCargarCombo = true;
        public bool AutoCargarCombo
        {
            get { return _autoCargarCombo; }
            set { _autoCargarCombo = value; }
        }

        private bool _combinar = false;
        public bool Combinar
        {
            get { return _combinar; }
            set { _combinar = value; }
        }

        private bool _ordenarPorRender = false;
        public bool OrdenarPorRender
        {
            get { return _ordenarPorRender; }
            set { _ordenarPorRender = value; }
        }
        /// <summary>
        /// TipoControl and Editor start null. The class only stores the Type and UIElement
        /// references handed to it and never creates either one.
        /// </summary>
        private System.Type _tipoControl = null;
        public System.Type TipoControl
        {
            get { return _tipoControl; }
            set { _tipoControl = value; }
        }

        private UIElement _editor;
        public UIElement Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        /// <summary>
        /// From here down, the fields have no initializer and take the language defaults.
        /// FormatoCaptura, Entidad, CampoMostrarLista and CamporMostrarPropiedad start null, Unico
        /// starts false, Longitud starts at 0, and TipoDato starts at the zero value of
        /// enumTipoDato.
        /// </summary>
        private string _formatoCaptura;
        public string FormatoCaptura
        {
            get { return _formatoCaptura; }
            set { _formatoCaptura = value; }
        }

        private bool _unico;
        public bool Unico
        {
            get { return _unico; }
            set { _unico = value; }
        }

        private enumTipoDato _tipoDato;
        public enumTipoDato TipoDato
        {
            get { return _tipoDato; }
            set { _tipoDato = value; }
        }

        private int _longitud;
        public int Longitud
        {
            get { return _longitud; }
            set { _longitud = value; }
        }

        private string _entidad;
        public string Entidad
        {
            get { return _entidad; }
            set { _entidad = value; }
        }

        private string _campoMostrarLista;
        public string CampoMostrarLista 
        {
            get { return _campoMostrarLista; }
            set { _campoMostrarLista = value; }
        }

        private string _camporMostrarPropiedad;
        public string CamporMostrarPropiedad
        {
            get { return _camporMostrarPropiedad; }
            set { _camporMostrarPropiedad = value; }
        }
        /// <summary>
        /// The setter replaces the message outright, and a null or empty value is stored as is.
        /// </summary>
        public string TextoObligatorio
        {
            get { return _textoObligatorio; }
            set { _textoObligatorio = value; }
        }
       
    }

    /// <summary>
    /// Representa la lista de columnas del grid.
    /// </summary>
    public class ListaColumnaGrid : System.Collections.ObjectModel.ObservableCollection<ColumnaGrid>
    {

    }
}
