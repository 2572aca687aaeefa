// Plain stand-in for DataDynamics ActiveReports (not served by any registry): the rendered pages, each a list of
// texts placed in inches from the page's top left corner.
using System.Collections.Generic;

namespace DataDynamics.ActiveReports.Document
{
    public class Document
    {
        public PagesCollection Pages { get; } = new PagesCollection();
    }

    public class PagesCollection : List<Page>
    {
        internal Page NuevaPagina()
        {
            var pagina = new Page();
            Add(pagina);
            return pagina;
        }
    }

    public class Page
    {
        public float Width { get; set; } = 8.5f;
        public float Height { get; set; } = 11f;
        public List<TextoPagina> Textos { get; } = new List<TextoPagina>();

        public void DrawText(string text, float x, float y, float width, float height)
        {
            Textos.Add(new TextoPagina { Texto = text, X = x, Y = y, Ancho = width, Alto = height });
        }
    }

    public class TextoPagina
    {
        public string Texto;
        public float X, Y, Ancho, Alto;
    }
}
