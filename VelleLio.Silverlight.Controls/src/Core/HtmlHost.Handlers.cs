/*
 * Routes control and browser events into the div overlay. The first Loaded creates the div, hooks
 * the browser's onmove and fills the div. Size, layout and move events each re-run
 * AdjustContainerLayout so the div follows the control. The iframe's onload publishes its document
 * through Document, which raises DocumentReady.
 */
using System;
using System.Windows;
using System.Windows.Browser;


namespace VelleLio.Silverlight.Controls.Core
{
    public partial class HtmlHost
    {
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
           if (!_alreadyLoaded)
           {
               // Must be set before UpdateDataSource runs, because that method returns early while
               // this flag is false. SourceHtml or SourceUri values assigned before loading are
               // applied by that call.
               _alreadyLoaded = true;

               if (HtmlPage.IsEnabled)
               {
                   this._divElement = HtmlPage.Document.CreateElement("div");
                   _divElement.SetAttribute("id", "div" + GetHashCode());
                   _divElement.SetStyleAttribute("top","0");
                   _divElement.SetStyleAttribute("position", "absolute");
                   _divElement.SetStyleAttribute("visibility", "collapsed");

                   HtmlElement moduleElement = getSilverlightPluginObject();

                   moduleElement.AttachEvent("onmove", new EventHandler(HandleOnmove));

                   // When the located element is the plugin's parent div rather than the plugin
                   // itself, the plugin is hooked as well.
                   if (moduleElement != HtmlPage.Plugin)
                       HtmlPage.Plugin.AttachEvent("onmove", new EventHandler(HandleOnmove));

                   // This only shows a warning, and loading continues even when the plugin is not
                   // windowless.
                   if (!Application.Current.Host.Settings.Windowless)
                       System.Windows.MessageBox.Show("Warning: The HtmlHost control should always be used with a windowless plugin. It cannot work reliably if this property is not specified.");
               }

               UpdateDataSource();
            } // if (!_alreadyLoaded)
        }


        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            AdjustContainerLayout();
        }


        private void HandleOnmove(object sender, EventArgs e)
        {
            AdjustContainerLayout();
        }


        private void HandleOnload(object sender, EventArgs e)
        {
            // Tries contentWindow.document first. If contentWindow is missing, it falls back to
            // contentDocument and sets _isChrome. A window that has no document leaves Document
            // unchanged.
            HtmlWindow window = this._container.GetProperty("contentWindow") as HtmlWindow;
            if (window != null)
            {
                HtmlDocument document = window.GetProperty("document") as HtmlDocument;
                if (document != null)
                {
                    this.Document = document;
                    return;
                }
            }
            else
            {
                HtmlDocument document = this._container.GetProperty("contentDocument") as HtmlDocument;
                if (document != null)
                {
                    _isChrome = true;
                    this.Document = document;
                    return;
                }
            }
        }


        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustContainerLayout();
        }
    }
}
