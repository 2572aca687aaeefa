// Plain stand-in for DataDynamics ActiveReports (not served by any registry): the rendered pages, each a list of
// texts and images placed in inches from the page's top left corner, on which more text can be drawn.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DataDynamics.ActiveReports.Document
{
    public class Document
    {
        public PagesCollection Pages { get; } = new PagesCollection();
    }

    public class PagesCollection : List<Page>
    {
        /// <summary>A copy of the pages, each page copied, so that drawing on the copy leaves these untouched.</summary>
        public object Clone()
        {
            var copia = new PagesCollection();
            copia.AddRange(this.Select(p => p.Copiar()));
            return copia;
        }
    }

    public class Page
    {
        private static readonly Graphics Medidor = Graphics.FromImage(new Bitmap(1, 1));

        public float Width { get; set; } = 8.5f;
        public float Height { get; set; } = 11f;
        public Font Font { get; set; } = new Font("Arial", 8f);
        public Color ForeColor { get; set; } = Color.Black;
        public TextAlignment TextAlignment { get; set; }
        public VerticalTextAlignment VerticalTextAlignment { get; set; }
        public int TextAngle { get; set; }
        public List<TextoPagina> Textos { get; } = new List<TextoPagina>();
        public List<ImagenPagina> Imagenes { get; } = new List<ImagenPagina>();

        /// <summary>Draws a text in a rectangle (inches), with the page's current font and color.</summary>
        public void DrawText(string text, RectangleF rect)
        {
            Textos.Add(new TextoPagina { Texto = text, X = rect.X, Y = rect.Y, Ancho = rect.Width, Alto = rect.Height, Tamano = Font.SizeInPoints, Color = ForeColor });
        }

        /// <summary>The size of a text in the page's current font, in inches.</summary>
        public SizeF MeasureText(string text)
        {
            lock (Medidor)
            {
                var tamano = Medidor.MeasureString(text ?? "", Font);
                return new SizeF(tamano.Width / Medidor.DpiX, tamano.Height / Medidor.DpiY);
            }
        }

        internal Page Copiar()
        {
            var copia = new Page { Width = Width, Height = Height, Font = Font, ForeColor = ForeColor };
            copia.Textos.AddRange(Textos);
            copia.Imagenes.AddRange(Imagenes);
            return copia;
        }
    }

    public class TextoPagina
    {
        public string Texto;
        public float X, Y, Ancho, Alto;
        public float Tamano = 8f;
        public Color Color = Color.Black;
    }

    public class ImagenPagina
    {
        public Image Imagen;
        public float X, Y, Ancho, Alto;
    }
}
