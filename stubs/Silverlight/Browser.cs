// Plain stand-in for Silverlight's browser bridge (System.Windows.Browser): there is no browser host here, so the page
// is a small tree of elements kept in memory, scripts run nowhere (Eval and Invoke answer null) and navigation goes
// nowhere. Only the members the client calls.
using System;
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public class ScriptObject
    {
        private readonly Dictionary<string, object> _propiedades = new Dictionary<string, object>();

        public virtual object GetProperty(string name)
        {
            object valor;
            return _propiedades.TryGetValue(name, out valor) ? valor : null;
        }

        public virtual void SetProperty(string name, object value) { _propiedades[name] = value; }

        /// <summary>No script engine runs here: a call answers null.</summary>
        public virtual object Invoke(string name, params object[] args) { return null; }
    }

    public class HtmlEventArgs : EventArgs
    {
        public void PreventDefault() { }
    }

    public class HtmlObject : ScriptObject
    {
        private readonly Dictionary<string, List<EventHandler>> _eventos = new Dictionary<string, List<EventHandler>>();

        public bool AttachEvent(string eventName, EventHandler handler)
        {
            List<EventHandler> lista;
            if (!_eventos.TryGetValue(eventName, out lista)) _eventos[eventName] = lista = new List<EventHandler>();
            lista.Add(handler);
            return true;
        }

        public bool AttachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
        {
            return AttachEvent(eventName, new EventHandler((s, e) => handler(s, e as HtmlEventArgs ?? new HtmlEventArgs())));
        }

        public void DetachEvent(string eventName, EventHandler handler)
        {
            List<EventHandler> lista;
            if (_eventos.TryGetValue(eventName, out lista)) lista.Remove(handler);
        }
    }

    public class HtmlElement : HtmlObject
    {
        private readonly Dictionary<string, string> _atributos = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _estilos = new Dictionary<string, string>();

        public HtmlElement(HtmlDocument documento, string tagName)
        {
            Document = documento;
            TagName = tagName;
            Children = new List<ScriptObject>();
        }

        public string Id { get { return GetAttribute("id"); } set { SetAttribute("id", value); } }
        public string TagName { get; private set; }
        public string CssClass { get { return GetAttribute("class"); } set { SetAttribute("class", value); } }
        public HtmlElement Parent { get; private set; }
        public IList<ScriptObject> Children { get; private set; }
        public HtmlDocument Document { get; private set; }

        public void AppendChild(HtmlElement element)
        {
            element.Parent = this;
            Children.Add(element);
        }

        public void RemoveChild(HtmlElement element)
        {
            Children.Remove(element);
            element.Parent = null;
        }

        public string GetAttribute(string name)
        {
            string valor;
            return _atributos.TryGetValue(name, out valor) ? valor : null;
        }

        public void SetAttribute(string name, string value) { _atributos[name] = value; }

        public string GetStyleAttribute(string name)
        {
            string valor;
            return _estilos.TryGetValue(name, out valor) ? valor : null;
        }

        public void SetStyleAttribute(string name, string value) { _estilos[name] = value; }

        public void Focus() { }
    }

    public class HtmlDocument : HtmlObject
    {
        public HtmlDocument()
        {
            DocumentElement = new HtmlElement(this, "html");
            Body = new HtmlElement(this, "body");
            DocumentElement.AppendChild(Body);
        }

        public HtmlElement DocumentElement { get; private set; }
        /// <summary>The address of the page the document holds.</summary>
        public Uri DocumentUri { get; set; }
        public HtmlElement Body { get; private set; }

        public HtmlElement CreateElement(string tagName) { return new HtmlElement(this, tagName); }

        public HtmlElement GetElementById(string id) { return Buscar(DocumentElement, id); }

        private static HtmlElement Buscar(HtmlElement elemento, string id)
        {
            if (elemento.Id == id) return elemento;
            foreach (var hijo in elemento.Children)
            {
                var encontrado = hijo is HtmlElement ? Buscar((HtmlElement)hijo, id) : null;
                if (encontrado != null) return encontrado;
            }
            return null;
        }
    }

    public class HtmlWindow : HtmlObject
    {
        /// <summary>No script engine runs here: an expression evaluates to null.</summary>
        public object Eval(string code) { return null; }

        public void Navigate(Uri navigateToUri) { }
        public HtmlWindow Navigate(Uri navigateToUri, string target, string targetFeatures) { return this; }
    }

    public class BrowserInformation
    {
        public string Name { get { return "Ninguno"; } }
    }

    /// <summary>The page that would host the plug-in. IsEnabled is false: there is no browser here.</summary>
    public static class HtmlPage
    {
        static HtmlPage()
        {
            Document = new HtmlDocument();
            Window = new HtmlWindow();
            Plugin = Document.CreateElement("object");
            Document.Body.AppendChild(Plugin);
            BrowserInformation = new BrowserInformation();
        }

        public static bool IsEnabled { get { return false; } }
        public static HtmlDocument Document { get; private set; }
        public static HtmlWindow Window { get; private set; }
        public static HtmlElement Plugin { get; private set; }
        public static BrowserInformation BrowserInformation { get; private set; }
    }

    public static class HttpUtility
    {
        public static string UrlEncode(string url) { return Uri.EscapeDataString(url ?? ""); }
    }
}
