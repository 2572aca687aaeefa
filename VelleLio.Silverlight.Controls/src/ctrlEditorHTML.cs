/*
 * Embeds a server-hosted HTML editor page in a Silverlight control and exchanges its content
 * through hidden input elements of that page. On first load the control creates an HtmlHost for
 * the Home/EditorHTML2 page; when the page reports ready, the cached HTML and table flag are
 * written to its elements once. The HTML property reads back from the page once it is ready and
 * caches values before that; each read and write rewrites span tags as font tags. On focus the
 * control's help text is shown in a help block of the main window or of the enclosing popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Browser;
using VelleLio.Silverlight.Controls.Core;
using VelleLio.Silverlight.Base;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlEditorHTML : ControlBase
    {
        /// <summary>
        /// Null until the first Loaded outside design mode; each page access below checks it.
        /// </summary>
        HtmlHost _div;

        string _url;
        /// <summary>
        /// Set only after the initial values were written to the page; the HTML getter reads from
        /// the page only after that.
        /// </summary>
        bool _documentReady;
        string _HTML;
        /// <summary>
        /// Kept as the strings "true" or "false", as the page's hd_tabla element holds them.
        /// </summary>
        string _tieneTabla;
        Popup _popupPadre;

        public ctrlEditorHTML()
        {
            InitializeComponent();
            this._HTML = "";
            this._url = "";
            this._tieneTabla = "true";
            _documentReady = false;

            this.Loaded += new RoutedEventHandler(ctrlEditorHTML_Loaded);
            this.GotFocus += new RoutedEventHandler(ctrlEditorHTML_GotFocus);

            // Shows the vertical scroll bar only when the content is taller than the viewer.
            scrollViewerContent.SizeChanged += (s, a) => {
                if (scrollViewerContent.ScrollableHeight.Equals(0))
                {
                    scrollViewerContent.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                else
                {
                    scrollViewerContent.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
            };
        }

        /// <summary>
        /// Writes TextoAyuda into txtAyudaSuperADMINISTRADOR when Principal is set; otherwise into
        /// txtAyudaPopup of the DockPanel named dpPopup that ObtenerPadre returns, ignoring any
        /// failure.
        /// </summary>
        void ctrlEditorHTML_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Principal != null)
            {
                ((ctrlBloqueTexto)(Principal.FindName("txtAyudaSuperADMINISTRADOR"))).Text = this.TextoAyuda;
            }
            else //Si no obtubo el padre principal obtengo el Popup
            {
                try
                {
                    DockPanel myPopup = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                    if (myPopup != null)
                    {
                        if (myPopup.FindName("txtAyudaPopup") != null) { ((ctrlBloqueTexto)(myPopup.FindName("txtAyudaPopup"))).Text = this.TextoAyuda; }
                    }
                }
                catch { }
            }
        }

        void ctrlEditorHTML_Loaded(object sender, RoutedEventArgs e)
        {
            // Cargado keeps the host from being created again if Loaded fires more than once.
            if (!Cargado)
            {
                Cargado = true;
                if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    fixHTMLtoAR();

                    this._url = VelleLio.Silverlight.Base.Tools.ServerUri() + "Home/EditorHTML2";
                    _div = new HtmlHost();

                    // Page content can only be reached after DocumentReady fires; until then the
                    // properties work on cached values.
                    _div.SourceUri = new Uri(this._url);
                    _div.DocumentReady += new EventHandler((s,a)=> { documentReady(); });

                    scrollViewerContent.Content = _div;
                    try
                    {
                        // The host is re-arranged whenever the mouse moves over the parent popup,
                        // or if there is none, over the parent UserControl.
                        PopupPadre = (Popup)AdministradorPersistencia.ObtenerPadreBase(typeof(Popup), this, "");
                        if (PopupPadre != null) { PopupPadre.MouseMove += (s, a) => { _div.InvalidateArrange(); }; }
                        else{
                            UserControl userControl = (UserControl)AdministradorPersistencia.ObtenerPadreBase(typeof(UserControl), this, "");
                            if (userControl != null) { userControl.MouseMove += (s, a) => { _div.InvalidateArrange(); }; }
                        }
                        

                    }
                    catch { }

                }
            }
        }

        private void documentReady()
        {
            if (_div != null)
            {
                // If any element is missing the exception is swallowed and _documentReady stays
                // false, so a later DocumentReady retries the push.
                if (!_documentReady)
                {
                    try
                    {
                        fixHTMLtoAR();

                        var oDiv = _div.Document.GetElementById("hd_html");
                        oDiv.SetProperty("value", this._HTML);


                        var oDiv2 = _div.Document.GetElementById("hd_tabla");
                        oDiv2.SetProperty("value", this._tieneTabla);

                        // A table flag of "false" shrinks the control to a height of 223.
                        if (_tieneTabla == "false") { this.Height = 223; }

                        _documentReady = true;
                    }
                    catch { }
                }
            }
        }

        public string HTML 
        {
            get {
                if (_div != null && _documentReady)
                {
                    // Once the page is ready the getter reads back from it on each call; any failure
                    // yields an empty string rather than the cached value.
                    _HTML = "";
                    try
                    {
                        var oDiv = _div.Document.GetElementById("hd_html");
                        if (oDiv != null) { _HTML = oDiv.GetProperty("value").ToString(); }
                        fixHTMLtoAR();
                    }
                    catch (Exception) { _HTML = ""; }
                }
                return _HTML;
            }
            // Before the page is ready this only updates the cache, which documentReady pushes
            // later; afterwards the value goes to hd_html2, while the push and the getter use
            // hd_html.
            set { 
                this._HTML = value;
                fixHTMLtoAR();
                if (_div != null)
                {
                    try
                    {
                        var oDiv = _div.Document.GetElementById("hd_html2");
                        oDiv.SetProperty("value", this._HTML);
                    }
                    catch { }
                }
            }
        }


        public string TieneTabla
        {
            // Reads the flag from the page whenever the host exists, ready or not, and falls back
            // to the cache if the element is missing.
            get
            {
                if (_div != null)
                {
                    var oDiv = _div.Document.GetElementById("hd_tabla");
                    if (oDiv != null) { _tieneTabla = oDiv.GetProperty("value").ToString(); }                    
                }
                return _tieneTabla;
            }
            set
            {
                _tieneTabla = value;
                if (_div != null)
                {
                    try
                    {
                        var oDiv = _div.Document.GetElementById("hd_tabla");
                        oDiv.SetProperty("value", _tieneTabla);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// For example '&lt;span style="x"&gt;a&lt;/span&gt;' becomes '&lt;font
        /// style="x"&gt;a&lt;/font&gt;'; an empty string is left alone.
        /// </summary>
        private void fixHTMLtoAR()
        {
            if (_HTML.Length > 0)
            {
                _HTML = _HTML.Replace("<span ", "<font ");
                _HTML = _HTML.Replace("</span>", "</font>");
            }
        }

        /// <summary>
        /// Permite registrar un tipo popup de control de silverlight para que se adapte a sus propiedes
        /// </summary>
        public Popup PopupPadre { get { return _popupPadre; } set { _popupPadre = value; } }

    }
}
