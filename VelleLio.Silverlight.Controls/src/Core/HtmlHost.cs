/*
 * Declares HtmlHost as a FrameworkElement whose XAML content sets SourceHtml. Changing SourceHtml
 * or SourceUri rebuilds the overlay through UpdateDataSource, and the constructor wires up the
 * load, size and layout events that drive positioning.
 */
using System.Windows;
using System.Windows.Browser;
using System.Windows.Markup;


namespace VelleLio.Silverlight.Controls.Core
{
    [ContentProperty("SourceHtml")]
    public partial class HtmlHost : FrameworkElement
    {
        private static void sourceHtmlProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((HtmlHost)d).UpdateDataSource();
        }


        private static void sourceUriProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((HtmlHost)d).UpdateDataSource();
        }


        public HtmlHost()
        {
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
            LayoutUpdated += OnLayoutUpdated;

            _isChrome = false;
        }
    }
}
