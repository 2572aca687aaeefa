using System;
using System.Windows;
using System.Windows.Browser;


namespace VelleLio.Silverlight.Controls.Core
{
    public partial class HtmlHost
    {
        #region "Attributes"
        /// <summary>
        /// Marco (IFRAME) que presenta la página indicada en SourceUri.
        /// </summary>
        HtmlElement _container;

        /// <summary>
        /// Indica si el elemento DIV ya fue agregado al cuerpo del documento HTML.
        /// </summary>
        bool _divElementAddedHasExecuted;

        /// <summary>
        /// Propia localización absoluta de UI.
        /// </summary>
        HtmlElement _divElement;


        /// <summary>
        /// Previene invocación múltiple del método que inicializa la aplicación.
        /// </summary>
        bool _alreadyLoaded;


        /// <summary>
        /// Se activa cuando el documento del marco se obtuvo mediante "contentDocument".
        /// </summary>
        bool _isChrome;
        #endregion

        #region "Properties"
        /// <summary>
        /// Marco embebido; se crea y se agrega al documento la primera vez que se solicita.
        /// </summary>
        private HtmlElement IFrameElement
        {
            get
            {
                // The frame is created once and reused for every later SourceUri; when the HTML
                // bridge is off this stays null.
                if (_container == null && HtmlPage.IsEnabled)
                {
                    _container = HtmlPage.Document.CreateElement("iframe");
                    _container.SetStyleAttribute("top", "0");
                    _container.SetStyleAttribute("position", "absolute");
                    _container.SetStyleAttribute("width", "100%");
                    _container.SetStyleAttribute("height", "100%");
                    _container.SetStyleAttribute("border", "0px");
                    _container.SetAttribute("border", "0");
                    _container.SetAttribute("frameBorder", "0");
                    // The onload handler is attached before the frame is in the document so the
                    // first load is not missed.
                    _container.AttachEvent("onload", new EventHandler(HandleOnload));
                    HtmlPage.Document.Body.AppendChild(_container);
                }
                return _container;
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Sustituye el contenido del elemento DIV por el HTML de SourceHtml
        /// o por el marco que presenta SourceUri.
        /// </summary>
        private void UpdateDataSource()
        {
            if (!HtmlPage.IsEnabled) return;
            if (!_alreadyLoaded) return;

            // Children are removed from the front one at a time because the collection shrinks
            // after each removal.
            while (_divElement.Children.Count > 0)
                _divElement.RemoveChild((HtmlElement)_divElement.Children[0]);

            if (SourceUri == null)
            {
                // Inline markup may exceed the area, so it scrolls; the frame fills the area
                // exactly, so its overflow is hidden.
                _divElement.SetStyleAttribute("overflow", "auto");
                SetInnerHtml(_divElement, SourceHtml);
            }
            else
            {
                _divElement.SetStyleAttribute("overflow", "hidden");
                // Appending the existing frame moves it from the body into the DIV; the src is set
                // afterwards, which reloads it and raises onload again.
                _divElement.AppendChild(IFrameElement);
                IFrameElement.SetAttribute("src", SourceUri.ToString());
            }

            // Content changes can alter whether the DIV has to be shown, so position and
            // visibility are recomputed at once.
            AdjustContainerLayout();
        }


        /// <summary>
        /// Asigna el HTML interno del elemento según el navegador.
        /// </summary>
        private void SetInnerHtml(HtmlElement element, string html)
        {
            // This browser name takes innerHTML as a DOM property; the others receive it as an
            // attribute.
            if (HtmlPage.BrowserInformation.Name == "Netscape")
                element.SetProperty("innerHTML", html);
            else
                element.SetAttribute("innerHTML", html);
        }


        /// <summary>
        /// Obtiene el DIV padre del plugin cuando éste lo contiene sólo a él, o a él
        /// seguido de un IFRAME; en cualquier otro caso, el propio plugin.
        /// </summary>
        private HtmlElement getSilverlightPluginObject()
        {
            HtmlElement result = HtmlPage.Plugin;

            // Returning the parent only when it wraps just the plugin (optionally plus a trailing
            // frame) keeps the offsets measured from that wrapper valid.
            if (HtmlPage.Plugin.Parent.TagName.ToLower() != "div") return result;

            if (HtmlPage.Plugin.Parent.Children.Count == 1) return HtmlPage.Plugin.Parent;

            if (HtmlPage.Plugin.Parent.Children.Count == 2)
            {
                // The plugin has to be the first child; a different order keeps the plugin itself
                // as the reference element.
                if ((object)HtmlPage.Plugin.Parent.Children[0] != (object)HtmlPage.Plugin) return result;

                HtmlElement sibling = HtmlPage.Plugin.Parent.Children[1] as HtmlElement;
                if (sibling == null) return result;
                if (sibling.TagName.ToLower() != "iframe") return result;

                // Regresa el padre del Silverlight Plugin (DIV)
                return HtmlPage.Plugin.Parent;
            }

            return result;
        }
        #endregion
    }
}
