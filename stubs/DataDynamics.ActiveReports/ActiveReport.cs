// Plain stand-in for DataDynamics ActiveReports (not served by any registry): it reads an .rpx layout's sections and
// controls, runs them over the data it is given (a list of objects, or an XMLDataSource whose RecordsetPattern gives
// the records), raises the report's and the sections' events and places each visible control where the layout says
// on pages of a Document. It is not a layout engine; only the members the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public class ReportException : Exception
    {
        public ReportException(string message) : base(message) { }
    }

    public class ActiveReport : IDisposable, ISupportInitialize
    {
        public const float TwipsPorPulgada = 1440f;

        public delegate void FetchEventHandler(object sender, FetchEventArgs eArgs);

        public class FetchEventArgs : EventArgs
        {
            public bool EOF { get; set; }
        }

        private readonly SectionCollection _sections = new SectionCollection();
        private readonly Dictionary<string, object> _namedItems = new Dictionary<string, object>();
        private readonly List<string> _scriptReferences = new List<string>();

        public object DataSource { get; set; }
        public SectionCollection Sections { get { return _sections; } }
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public Document.Document Document { get; private set; } = new Document.Document();
        public PageSettings PageSettings { get; } = new PageSettings();
        public float PrintWidth { get; set; } = 7.5f;
        public bool MasterReport { get; set; } = true;
        public List<DDCssLib.StyleSheetRule> StyleSheet { get; } = new List<DDCssLib.StyleSheetRule>();

        public event EventHandler DataInitialize;
        public event EventHandler ReportStart;
        public event EventHandler PageStart;
        public event EventHandler ReportEnd;
        public event FetchEventHandler FetchData;

        public void AddNamedItem(string name, object item) { _namedItems[name] = item; }
        public void AddScriptReference(string path) { _scriptReferences.Add(path); }

        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }

        /// <summary>Reads the sections and the controls of an .rpx layout (positions in twips).</summary>
        public void LoadLayout(XmlReader reader)
        {
            var doc = new XmlDocument();
            try { doc.Load(reader); }
            catch (XmlException ex) { throw new ReportException("La plantilla no es válida: " + ex.Message); }
            finally { reader.Close(); }
            _sections.Clear();
            foreach (XmlElement xs in doc.SelectNodes("//Sections/Section"))
            {
                var section = Section.Crear(xs.GetAttribute("Type"));
                section.Name = xs.GetAttribute("Name");
                section.Height = Twips(xs, "Height");
                foreach (XmlElement xc in xs.SelectNodes("Control"))
                {
                    section.Controls.Add(ARControl.Crear(xc));
                }
                _sections.Add(section);
            }
            if (_sections.Count == 0) throw new ReportException("La plantilla no tiene secciones.");
        }

        internal static float Twips(XmlElement e, string atributo)
        {
            var valor = e.GetAttribute(atributo);
            return string.IsNullOrEmpty(valor) ? 0f : float.Parse(valor, CultureInfo.InvariantCulture) / TwipsPorPulgada;
        }

        /// <summary>The records the Detail section runs over.</summary>
        internal IList<object> Registros()
        {
            var registros = new List<object>();
            var xml = DataSource as DataSources.XMLDataSource;
            if (xml != null)
            {
                if (xml.Document.DocumentElement != null && !string.IsNullOrEmpty(xml.RecordsetPattern))
                    foreach (XmlNode nodo in xml.Document.SelectNodes(xml.RecordsetPattern)) registros.Add(nodo);
            }
            else if (DataSource is IEnumerable lista && !(DataSource is string))
            {
                foreach (var r in lista) registros.Add(r);
            }
            else if (DataSource != null)
            {
                registros.Add(DataSource);
            }
            return registros;
        }

        /// <summary>
        /// Renders the report: FetchData is raised before each record (and once more with EOF), the first time before
        /// the sections that come before Detail, which print once; Detail prints once per record; the sections after
        /// it print once, after the EOF fetch.
        /// </summary>
        public void Run(bool syncDocument)
        {
            DataInitialize?.Invoke(this, EventArgs.Empty);
            ReportStart?.Invoke(this, EventArgs.Empty);
            Document = new Document.Document();
            var registros = Registros();
            var lienzo = new Lienzo(this);
            int detalle = _sections.FindIndex(s => s is Detail);
            if (registros.Count > 0) FetchData?.Invoke(this, new FetchEventArgs());
            for (int i = 0; i < _sections.Count; i++)
            {
                if (i == detalle)
                {
                    for (int r = 0; r < registros.Count; r++)
                    {
                        if (r > 0) FetchData?.Invoke(this, new FetchEventArgs());
                        lienzo.Imprimir(_sections[i], registros[r]);
                    }
                    FetchData?.Invoke(this, new FetchEventArgs { EOF = true });
                }
                else
                {
                    lienzo.Imprimir(_sections[i], registros.Count > 0 ? registros[0] : null);
                }
            }
            ReportEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Places the printed sections one under the other, starting a page when one is full.</summary>
        internal class Lienzo
        {
            private readonly ActiveReport _reporte;
            private Document.Page _pagina;
            private float _y;

            public Lienzo(ActiveReport reporte) { _reporte = reporte; }

            private float Margen { get { return _reporte.PageSettings.Margins.Top; } }

            private void NuevaPagina()
            {
                _pagina = new Document.Page { Width = _reporte.PageSettings.PaperWidth, Height = _reporte.PageSettings.PaperHeight };
                _reporte.Document.Pages.Add(_pagina);
                _y = Margen;
                _reporte.PageStart?.Invoke(_reporte, EventArgs.Empty);
            }

            public void Imprimir(Section seccion, object registro)
            {
                if (_pagina == null) NuevaPagina();
                foreach (var control in seccion.Controls) control.Llenar(registro);
                seccion.OnFormat();
                seccion.OnBeforePrint();
                if (!seccion.Visible) return;
                if (_y + seccion.Height > _pagina.Height - _reporte.PageSettings.Margins.Bottom && _y > Margen) NuevaPagina();
                float alto = seccion.Height;
                foreach (var control in seccion.Controls)
                {
                    if (control.Visible) alto = Math.Max(alto, control.Dibujar(_pagina, _reporte.PageSettings.Margins.Left, _y));
                }
                _y += alto;
            }
        }
    }

    public class PageSettings
    {
        public float PaperHeight { get; set; } = 11f;
        public float PaperWidth { get; set; } = 8.5f;
        public Margins Margins { get; } = new Margins();
    }

    public class Margins
    {
        public float Top { get; set; } = 0.5f;
        public float Bottom { get; set; } = 0.5f;
        public float Left { get; set; } = 0.5f;
        public float Right { get; set; } = 0.5f;
    }

    public class Section
    {
        public string Name { get; set; }
        public float Height { get; set; }
        public bool Visible { get; set; } = true;
        public Color BackColor { get; set; } = Color.Transparent;
        public ControlCollection Controls { get; } = new ControlCollection();

        public event EventHandler Format;
        public event EventHandler BeforePrint;

        internal void OnFormat() { Format?.Invoke(this, EventArgs.Empty); }
        internal void OnBeforePrint() { BeforePrint?.Invoke(this, EventArgs.Empty); }

        internal static Section Crear(string tipo)
        {
            switch (tipo)
            {
                case "Detail": return new Detail();
                case "PageHeader": return new PageHeader();
                case "PageFooter": return new PageFooter();
                case "GroupHeader": return new GroupHeader();
                case "GroupFooter": return new GroupFooter();
                case "ReportHeader": return new ReportHeader();
                case "ReportFooter": return new ReportFooter();
                default: throw new ReportException("Tipo de sección desconocido: " + tipo);
            }
        }
    }

    public class PageHeader : Section { }
    public class PageFooter : Section { }
    public class GroupHeader : Section { }
    public class GroupFooter : Section { }
    public class ReportHeader : Section { }
    public class ReportFooter : Section { }

    public class Detail : Section
    {
        public float ColumnSpacing { get; set; }
    }

    public class SectionCollection : List<Section>
    {
        /// <summary>The section of that name, or null.</summary>
        public Section this[string name] { get { return Find(s => s.Name == name); } }
    }

    public class ControlCollection : List<ARControl>
    {
        /// <summary>The control of that name, or null.</summary>
        public ARControl this[string name] { get { return Find(c => c.Name == name); } }
    }

    public class ParameterCollection : List<Parameter>
    {
        /// <summary>The parameter of that key, or null.</summary>
        public Parameter this[string key] { get { return Find(p => p.Key == key); } }
    }

    public class Parameter
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public bool PromptUser { get; set; }
    }

    public enum TextAlignment { Left, Center, Right, Justify }
    public enum VerticalTextAlignment { Top, Middle, Bottom }
    public enum PictureAlignment { TopLeft, TopRight, Center, BottomLeft, BottomRight }
    public enum SizeModes { Clip, Stretch, Zoom }
}
