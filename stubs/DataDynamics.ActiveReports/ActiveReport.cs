// Plain stand-in for DataDynamics ActiveReports (not served by any registry): it reads an .rpx layout's
// sections and controls, fills the controls from the data it is given and places each one where the layout
// says on pages of a Document. It is not a layout engine; only the members the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public class ActiveReport
    {
        public const float TwipsPorPulgada = 1440f;

        private readonly SectionCollection _sections = new SectionCollection();
        private readonly Dictionary<string, object> _namedItems = new Dictionary<string, object>();
        private readonly List<string> _scriptReferences = new List<string>();

        public object DataSource { get; set; }
        public SectionCollection Sections { get { return _sections; } }
        public Document.Document Document { get; private set; }
        public float PageHeight { get; set; } = 11f;

        public event EventHandler DataInitialize;

        public void AddNamedItem(string name, object item) { _namedItems[name] = item; }
        public void AddScriptReference(string path) { _scriptReferences.Add(path); }

        /// <summary>Reads the sections and the controls of an .rpx layout (positions in twips).</summary>
        public void LoadLayout(XmlReader reader)
        {
            var doc = new XmlDocument();
            doc.Load(reader);
            reader.Close();
            _sections.Clear();
            foreach (XmlElement xs in doc.SelectNodes("//Sections/Section"))
            {
                var section = new Section(xs.GetAttribute("Name"), xs.GetAttribute("Type"), Twips(xs, "Height"));
                foreach (XmlElement xc in xs.SelectNodes("Control"))
                {
                    section.Controls.Add(ARControl.Crear(xc));
                }
                _sections.Add(section);
            }
        }

        internal static float Twips(XmlElement e, string atributo)
        {
            var valor = e.GetAttribute(atributo);
            return string.IsNullOrEmpty(valor) ? 0f : float.Parse(valor, CultureInfo.InvariantCulture) / TwipsPorPulgada;
        }

        /// <summary>Renders the report: the sections before Detail once, Detail once per record, the rest once.</summary>
        public void Run(bool syncDocument)
        {
            DataInitialize?.Invoke(this, EventArgs.Empty);
            Document = new Document.Document();
            var registros = new List<object>();
            if (DataSource is IEnumerable lista && !(DataSource is string))
            {
                foreach (var r in lista) registros.Add(r);
            }
            else if (DataSource != null)
            {
                registros.Add(DataSource);
            }
            var pagina = Document.Pages.NuevaPagina();
            float y = 0f;
            int detalle = _sections.IndexOfTipo("Detail");
            for (int i = 0; i < _sections.Count; i++)
            {
                var seccion = _sections[i];
                if (i == detalle)
                {
                    foreach (var registro in registros)
                    {
                        Imprimir(seccion, registro, ref pagina, ref y);
                    }
                }
                else
                {
                    Imprimir(seccion, registros.Count > 0 ? registros[0] : null, ref pagina, ref y);
                }
            }
        }

        private void Imprimir(Section seccion, object registro, ref Document.Page pagina, ref float y)
        {
            foreach (var control in seccion.Controls)
            {
                control.Llenar(registro);
            }
            seccion.OnFormat();
            seccion.OnBeforePrint();
            if (!seccion.Visible) return;
            if (y + seccion.Height > PageHeight && y > 0)
            {
                pagina = Document.Pages.NuevaPagina();
                y = 0f;
            }
            foreach (var control in seccion.Controls)
            {
                if (control.Visible) control.Dibujar(pagina, y);
            }
            y += seccion.Height;
        }
    }

    public class Section
    {
        public Section(string name, string type, float height)
        {
            Name = name;
            Type = type;
            Height = height;
        }

        public string Name { get; set; }
        public string Type { get; private set; }
        public float Height { get; set; }
        public bool Visible { get; set; } = true;
        public Color BackColor { get; set; } = Color.Transparent;
        public ControlCollection Controls { get; } = new ControlCollection();

        public event EventHandler Format;
        public event EventHandler BeforePrint;

        internal void OnFormat() { Format?.Invoke(this, EventArgs.Empty); }
        internal void OnBeforePrint() { BeforePrint?.Invoke(this, EventArgs.Empty); }
    }

    public class SectionCollection : List<Section>
    {
        /// <summary>The section of that name, or null.</summary>
        public Section this[string name] { get { return Find(s => s.Name == name); } }

        internal int IndexOfTipo(string tipo) { return FindIndex(s => s.Type == tipo); }
    }

    public class ControlCollection : List<ARControl>
    {
        /// <summary>The control of that name, or null.</summary>
        public ARControl this[string name] { get { return Find(c => c.Name == name); } }
    }

    /// <summary>A report control: the layout gives its name, position, data field and text.</summary>
    public class ARControl
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public string DataField { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public Color BackColor { get; set; } = Color.Transparent;

        internal static ARControl Crear(XmlElement xc)
        {
            ARControl control;
            switch (xc.GetAttribute("Type"))
            {
                case "AR.Label": control = new Label(); break;
                case "AR.Field": control = new TextBox(); break;
                default: control = new ARControl(); break;
            }
            control.Name = xc.GetAttribute("Name");
            control.DataField = xc.GetAttribute("DataField");
            control.Left = ActiveReport.Twips(xc, "Left");
            control.Top = ActiveReport.Twips(xc, "Top");
            control.Width = ActiveReport.Twips(xc, "Width");
            control.Height = ActiveReport.Twips(xc, "Height");
            control.Visible = xc.GetAttribute("Visible") != "0";
            if (control is TextoControl texto) texto.Text = xc.GetAttribute("Text");
            return control;
        }

        internal virtual void Llenar(object registro) { }
        internal virtual void Dibujar(Document.Page pagina, float y) { }

        /// <summary>Reads a (dotted) property path or a dictionary key from a record.</summary>
        internal static object LeerCampo(object registro, string campo)
        {
            object valor = registro;
            foreach (var parte in campo.Split('.'))
            {
                if (valor == null) return null;
                if (valor is IDictionary diccionario) { valor = diccionario[parte]; continue; }
                var propiedad = valor.GetType().GetProperty(parte);
                if (propiedad == null) return null;
                valor = propiedad.GetValue(valor, null);
            }
            return valor;
        }
    }

    /// <summary>A control that shows text.</summary>
    public class TextoControl : ARControl
    {
        public string Text { get; set; }

        internal override void Llenar(object registro)
        {
            if (!string.IsNullOrEmpty(DataField) && registro != null)
            {
                Text = Convert.ToString(LeerCampo(registro, DataField), CultureInfo.CurrentCulture);
            }
        }

        internal override void Dibujar(Document.Page pagina, float y)
        {
            if (!string.IsNullOrEmpty(Text)) pagina.DrawText(Text, Left, y + Top, Width, Height);
        }
    }

    public class TextBox : TextoControl { }

    public class Label : TextoControl { }

    public class Parameter
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
