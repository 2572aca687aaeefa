// Plain stand-in for DataDynamics ActiveReports (not served by any registry): its exports write the plainest
// file each format allows, showing the text placed on the rendered pages.
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

namespace DataDynamics.ActiveReports.Export.Pdf
{
    /// <summary>
    /// Writes a PDF 1.4 file: one page per rendered page, its texts in Helvetica (size and color as drawn) and its
    /// images as JPEG, each where it was placed.
    /// </summary>
    public class PdfExport
    {
        public void Export(Document.Document document, Stream stream)
        {
            var ansi = Encoding.GetEncoding(1252);
            var cuerpo = new MemoryStream();
            var posiciones = new System.Collections.Generic.List<long>();
            void Escribir(string s) { var b = ansi.GetBytes(s); cuerpo.Write(b, 0, b.Length); }
            void Objeto(string s) { posiciones.Add(cuerpo.Position); Escribir(s); }
            // Objects: 1 catalog, 2 page tree, 3 font, then per page: the page, its content and its images.
            int siguiente = 4;
            var numeros = document.Pages.Select(p => { int n = siguiente; siguiente += 2 + p.Imagenes.Count; return n; }).ToList();
            Escribir("%PDF-1.4\n");
            Objeto("1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            Objeto("2 0 obj\n<< /Type /Pages /Kids [" + string.Join(" ", numeros.Select(n => n + " 0 R")) + "] /Count " + numeros.Count + " >>\nendobj\n");
            Objeto("3 0 obj\n<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>\nendobj\n");
            for (int i = 0; i < document.Pages.Count; i++)
            {
                var pagina = document.Pages[i];
                int n = numeros[i];
                var contenido = new StringBuilder();
                for (int k = 0; k < pagina.Imagenes.Count; k++)
                {
                    var imagen = pagina.Imagenes[k];
                    contenido.AppendFormat(CultureInfo.InvariantCulture, "q {0:0.##} 0 0 {1:0.##} {2:0.##} {3:0.##} cm /Im{4} Do Q\n",
                        imagen.Ancho * 72f, imagen.Alto * 72f, imagen.X * 72f, (pagina.Height - imagen.Y - imagen.Alto) * 72f, k);
                }
                foreach (var texto in pagina.Textos)
                {
                    var lineas = texto.Texto.Replace("\r", "").Split('\n');
                    for (int l = 0; l < lineas.Length; l++)
                    {
                        float x = texto.X * 72f, y = (pagina.Height - texto.Y) * 72f - texto.Tamano - texto.Tamano * 1.2f * l;
                        contenido.AppendFormat(CultureInfo.InvariantCulture, "BT {0:0.###} {1:0.###} {2:0.###} rg /F1 {3:0.#} Tf {4:0.##} {5:0.##} Td ({6}) Tj ET\n",
                            texto.Color.R / 255f, texto.Color.G / 255f, texto.Color.B / 255f, texto.Tamano, x, y, Escapar(lineas[l]));
                    }
                }
                var bytes = ansi.GetBytes(contenido.ToString());
                var recursos = string.Concat(Enumerable.Range(0, pagina.Imagenes.Count).Select(k => " /Im" + k + " " + (n + 2 + k) + " 0 R"));
                Objeto(string.Format(CultureInfo.InvariantCulture,
                    "{0} 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {2:0.##} {3:0.##}] /Resources << /Font << /F1 3 0 R >> /XObject <<{4} >> >> /Contents {1} 0 R >>\nendobj\n",
                    n, n + 1, pagina.Width * 72f, pagina.Height * 72f, recursos));
                Objeto((n + 1) + " 0 obj\n<< /Length " + bytes.Length + " >>\nstream\n");
                cuerpo.Write(bytes, 0, bytes.Length);
                Escribir("\nendstream\nendobj\n");
                for (int k = 0; k < pagina.Imagenes.Count; k++)
                {
                    var imagen = pagina.Imagenes[k].Imagen;
                    var jpeg = new MemoryStream();
                    using (var opaca = new Bitmap(imagen.Width, imagen.Height))
                    {
                        using (var g = Graphics.FromImage(opaca))
                        {
                            g.Clear(Color.White);
                            g.DrawImage(imagen, 0, 0, imagen.Width, imagen.Height);
                        }
                        opaca.Save(jpeg, ImageFormat.Jpeg);
                    }
                    Objeto(string.Format(CultureInfo.InvariantCulture,
                        "{0} 0 obj\n<< /Type /XObject /Subtype /Image /Width {1} /Height {2} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {3} >>\nstream\n",
                        n + 2 + k, imagen.Width, imagen.Height, jpeg.Length));
                    jpeg.WriteTo(cuerpo);
                    Escribir("\nendstream\nendobj\n");
                }
            }
            long xref = cuerpo.Position;
            Escribir("xref\n0 " + (posiciones.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var p in posiciones) Escribir(p.ToString("0000000000") + " 00000 n \n");
            Escribir("trailer\n<< /Size " + (posiciones.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            cuerpo.WriteTo(stream);
        }

        private static string Escapar(string texto)
        {
            return texto.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}

namespace DataDynamics.ActiveReports.Export.Rtf
{
    /// <summary>Writes an RTF document: the texts of each page, one paragraph each, a page break between pages.</summary>
    public class RtfExport
    {
        public bool EnableShapes { get; set; }

        public void Export(Document.Document document, Stream stream)
        {
            var rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs18\n");
            for (int i = 0; i < document.Pages.Count; i++)
            {
                if (i > 0) rtf.Append("\\page\n");
                foreach (var texto in document.Pages[i].Textos.OrderBy(t => t.Y).ThenBy(t => t.X))
                {
                    foreach (char c in texto.Texto)
                    {
                        if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                        else if (c == '\n') rtf.Append("\\line ");
                        else if (c > 127) rtf.Append("\\u").Append((int)c).Append('?');
                        else if (c != '\r') rtf.Append(c);
                    }
                    rtf.Append("\\par\n");
                }
            }
            rtf.Append('}');
            var bytes = Encoding.ASCII.GetBytes(rtf.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace DataDynamics.ActiveReports.Export.Xls
{
    /// <summary>Writes an Excel 2003 XML workbook: one row for each line of texts on the pages, one cell for each text.</summary>
    public class XlsExport
    {
        public float MinRowHeight { get; set; }
        public bool MultiSheet { get; set; }
        public bool RemoveVerticalSpace { get; set; }
        public bool UseCellMerging { get; set; }
        public float MinColumnWidth { get; set; }
        public bool AutoRowHeight { get; set; }
        public bool DisplayGridLines { get; set; }

        public void Export(Document.Document document, Stream stream)
        {
            var xml = new StringBuilder("<?xml version=\"1.0\"?>\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n");
            for (int i = 0; i < document.Pages.Count; i++)
            {
                if (i == 0 || MultiSheet)
                {
                    if (i > 0) xml.Append("</Table></Worksheet>\n");
                    xml.Append("<Worksheet ss:Name=\"Hoja" + (i + 1) + "\"><Table>\n");
                }
                foreach (var renglon in document.Pages[i].Textos.GroupBy(t => t.Y).OrderBy(g => g.Key))
                {
                    xml.Append("<Row>");
                    foreach (var texto in renglon.OrderBy(t => t.X))
                    {
                        xml.Append("<Cell><Data ss:Type=\"String\">" + SecurityElement.Escape(texto.Texto) + "</Data></Cell>");
                    }
                    xml.Append("</Row>\n");
                }
            }
            if (document.Pages.Count > 0) xml.Append("</Table></Worksheet>\n");
            xml.Append("</Workbook>\n");
            var bytes = Encoding.UTF8.GetBytes(xml.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
