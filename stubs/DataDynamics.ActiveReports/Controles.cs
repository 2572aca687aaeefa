// Plain stand-in for DataDynamics ActiveReports (not served by any registry): the report controls. Each knows where
// the layout puts it, fills itself from a record through its DataField and draws itself on a page.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public class ARControl : ISupportInitialize
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public string DataField { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public Color BackColor { get; set; } = Color.Transparent;
        public string Style { get; set; }

        public PointF Location
        {
            get { return new PointF(Left, Top); }
            set { Left = value.X; Top = value.Y; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal static ARControl Crear(XmlElement xc)
        {
            ARControl control;
            switch (xc.GetAttribute("Type"))
            {
                case "AR.Label": control = new Label(); break;
                case "AR.Field": control = new TextBox(); break;
                case "AR.RichTextBox": control = new RichTextBox(); break;
                case "AR.Image": control = new Picture(); break;
                case "AR.Shape": control = new Shape(); break;
                case "AR.Line": control = new Line(); break;
                case "AR.SubReport": control = new SubReport(); break;
                default: throw new ReportException("Tipo de control desconocido: " + xc.GetAttribute("Type"));
            }
            control.Name = xc.GetAttribute("Name");
            control.DataField = xc.GetAttribute("DataField");
            control.Left = ActiveReport.Twips(xc, "Left");
            control.Top = ActiveReport.Twips(xc, "Top");
            control.Width = ActiveReport.Twips(xc, "Width");
            control.Height = ActiveReport.Twips(xc, "Height");
            control.Visible = xc.GetAttribute("Visible") != "0";
            control.Style = xc.GetAttribute("Style");
            var texto = control as TextoControl;
            if (texto != null)
            {
                texto.Text = xc.GetAttribute("Text");
                texto.OutputFormat = xc.GetAttribute("OutputFormat");
            }
            return control;
        }

        internal virtual void Llenar(object registro) { }

        /// <summary>Draws the control; returns how far down (from the section's top) it reached.</summary>
        internal virtual float Dibujar(Document.Page pagina, float x, float y) { return Top + Height; }

        /// <summary>A value of a record: an XPath from an XML record node, else a (dotted) property path.</summary>
        internal static object LeerCampo(object registro, string campo)
        {
            var nodo = registro as XmlNode;
            if (nodo != null)
            {
                var encontrado = nodo.SelectSingleNode(campo);
                return encontrado == null ? null : encontrado.Value ?? encontrado.InnerText;
            }
            object valor = registro;
            foreach (var parte in campo.Split('.'))
            {
                if (valor == null) return null;
                var diccionario = valor as System.Collections.IDictionary;
                if (diccionario != null) { valor = diccionario[parte]; continue; }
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
        public string OutputFormat { get; set; }
        public Font Font { get; set; } = new Font("Arial", 8f);
        public Color ForeColor { get; set; } = Color.Black;

        internal override void Llenar(object registro)
        {
            // A DataField that starts with "=" is an expression, which the stand-in does not evaluate.
            if (string.IsNullOrEmpty(DataField) || registro == null || DataField.StartsWith("=")) return;
            var valor = LeerCampo(registro, DataField);
            decimal numero;
            if (!string.IsNullOrEmpty(OutputFormat) && valor != null &&
                decimal.TryParse(Convert.ToString(valor, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out numero))
            {
                Text = numero.ToString(OutputFormat, CultureInfo.CurrentCulture);
            }
            else
            {
                Text = Convert.ToString(valor, CultureInfo.CurrentCulture);
            }
        }

        internal virtual string TextoVisible { get { return Text; } }

        internal override float Dibujar(Document.Page pagina, float x, float y)
        {
            var texto = TextoVisible;
            if (string.IsNullOrEmpty(texto)) return Top + Height;
            var lineas = texto.Replace("\r", "").Split('\n').Length;
            pagina.Textos.Add(new Document.TextoPagina
            {
                Texto = texto, X = x + Left, Y = y + Top, Ancho = Width, Alto = Height, Tamano = Font.SizeInPoints, Color = ForeColor
            });
            return Top + Math.Max(Height, lineas * Font.SizeInPoints * 1.25f / 72f);
        }
    }

    public class TextBox : TextoControl
    {
        /// <summary>The value shown, as text.</summary>
        public object Value
        {
            get { return Text; }
            set { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }
    }

    public class Label : TextoControl { }

    /// <summary>Rich text: its Html is shown as plain text (line breaks kept, entities decoded) when set, else its Text.</summary>
    public class RichTextBox : TextoControl
    {
        public string Html { get; set; } = "";
        public int SelectionStart { get; set; }
        public int SelectionLength { get; set; }
        public Font SelectionFont { get; set; }
        public Color SelectionColor { get; set; }
        public TextAlignment SelectionAlignment { get; set; }

        internal override string TextoVisible
        {
            get { return string.IsNullOrEmpty(Html) ? Text : System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "<br\\s*/?>|</tr>|</div>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "")); }
        }
    }

    public class Picture : ARControl
    {
        public Image Image { get; set; }
        public PictureAlignment PictureAlignment { get; set; }
        public SizeModes SizeMode { get; set; }

        internal override float Dibujar(Document.Page pagina, float x, float y)
        {
            if (Image != null)
                pagina.Imagenes.Add(new Document.ImagenPagina { Imagen = Image, X = x + Left, Y = y + Top, Ancho = Width, Alto = Height });
            return Top + Height;
        }
    }

    public class Shape : ARControl { }

    public class Line : ARControl { }

    /// <summary>Runs its report over the report's own data and places its rows where the control is.</summary>
    public class SubReport : ARControl
    {
        public ActiveReport Report { get; set; }

        internal override float Dibujar(Document.Page pagina, float x, float y)
        {
            if (Report == null) return Top + Height;
            float fila = y + Top;
            foreach (var seccion in Report.Sections)
            {
                var registros = seccion is Detail ? Report.Registros() : new System.Collections.Generic.List<object> { null };
                foreach (var registro in registros)
                {
                    foreach (var control in seccion.Controls) control.Llenar(registro);
                    seccion.OnFormat();
                    seccion.OnBeforePrint();
                    if (!seccion.Visible) continue;
                    foreach (var control in seccion.Controls)
                        if (control.Visible) control.Dibujar(pagina, x + Left, fila);
                    fila += seccion.Height;
                }
            }
            return Math.Max(Top + Height, fila - y);
        }
    }
}

namespace DataDynamics.ActiveReports.DataSources
{
    /// <summary>An XML data source: the records are the nodes RecordsetPattern selects in the loaded document.</summary>
    public class XMLDataSource
    {
        public XmlDocument Document { get; } = new XmlDocument();
        public string FileURL { get; set; }
        public string RecordsetPattern { get; set; }

        public void LoadXML(string xml)
        {
            Document.LoadXml(xml);
        }
    }
}
