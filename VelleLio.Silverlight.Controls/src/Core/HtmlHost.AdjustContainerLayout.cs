/*
 * Keeps an absolutely positioned HTML div laid over the control's area on the page. It converts
 * the control's origin to root-visual coordinates, shifts them by the plugin element's page
 * offsets, and writes the result as the div's CSS box. The div is appended to the page body on the
 * first call that has a non-empty area, and later calls only show it or hide it. A hidden or
 * zero-sized control hides the div.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Browser;
using System.Globalization;


namespace VelleLio.Silverlight.Controls.Core
{
    public partial class HtmlHost
    {
        /// <summary>
        /// Ajusta y sincroniza la posición del contenido HTML
        /// con respecto al control.
        /// </summary>
        private void AdjustContainerLayout()
        {
            if (_divElement == null) return;
            if (!HtmlPage.IsEnabled) return;


            // Stays empty unless the control has a positive size and is Visible, and an empty
            // rectangle sends the code to the hiding branch below.
            Rect rcNew = new Rect(0, 0, 0, 0);
            Size pluginSize = RenderSize;

            if (pluginSize.Width > 0 && RenderSize.Height > 0 && Visibility == Visibility.Visible)
            {
                Point ptPixel = TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
                rcNew = new Rect(ptPixel, RenderSize);

                // El objeto HTML puede no estar posicionado respecto al borde superior e izquierdo de la ventana.
                HtmlElement element = getSilverlightPluginObject();
                object offset = element.GetProperty("offsetLeft");
                // The offsets are added only when the browser returns them as doubles. Example: a
                // control origin of (10, 20) inside the root, with the element's offsetLeft at 100
                // and offsetTop at 50, gives a div at left 110px and top 70px.
                if (offset is double) rcNew.X += (double)offset;
                offset = element.GetProperty("offsetTop");
                if (offset is double) rcNew.Y += (double)offset;
            }

            if (rcNew.Width > 0 && rcNew.Height > 0)
            {
                if (!_divElementAddedHasExecuted)
                {
                    HtmlPage.Document.Body.AppendChild(_divElement);
                    _divElementAddedHasExecuted = true;
                }
                else
                {
                    _divElement.SetStyleAttribute("visibility", "visible");
                    _divElement.SetStyleAttribute("display", "inline");
                }

                double positionOnParentX = rcNew.X;
                // Invariant culture always writes a period as the decimal separator, so 12.5
                // becomes 12.5px and never a comma value that CSS would not read.
                _divElement.SetStyleAttribute("left", positionOnParentX.ToString(CultureInfo.InvariantCulture) + "px");
                _divElement.SetStyleAttribute("top", rcNew.Y.ToString(CultureInfo.InvariantCulture) + "px");
                _divElement.SetStyleAttribute("width", rcNew.Width.ToString(CultureInfo.InvariantCulture) + "px");
                _divElement.SetStyleAttribute("height", rcNew.Height.ToString(CultureInfo.InvariantCulture) + "px");
            }
            else
            {
                try
                {
                    _divElement.SetStyleAttribute("visibility", "hidden");
                    _divElement.SetStyleAttribute("display", "none");
                }
                catch { }
            }
        }
    }
}
