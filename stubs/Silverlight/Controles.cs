// Plain stand-in for Silverlight's SDK and Toolkit controls, dialogs and control members that WPF lacks, with only the members the client calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>The Toolkit's busy indicator: its BusyContent is what shows while IsBusy; otherwise its content does.</summary>
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator));
        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register("BusyContent", typeof(object), typeof(BusyIndicator));

        public bool IsBusy { get { return (bool)GetValue(IsBusyProperty); } set { SetValue(IsBusyProperty, value); } }
        public object BusyContent { get { return GetValue(BusyContentProperty); } set { SetValue(BusyContentProperty, value); } }
    }

    /// <summary>
    /// Silverlight's child window: a window over the application, shown with Show and closed with Close (which raises
    /// Closed), with a title, a close button and an overlay over the rest. Its content is a visual.
    /// </summary>
    public class ChildWindow : ContentControl
    {
        public object Title { get; set; }
        public bool HasCloseButton { get; set; } = true;
        public Brush OverlayBrush { get; set; }
        public double OverlayOpacity { get; set; } = 1;
        public bool? DialogResult { get; set; }
        private bool _abierta;

        public new UIElement Content
        {
            get { return (UIElement)base.Content; }
            set { base.Content = value; }
        }

        public event EventHandler Closed;

        public void Show() { _abierta = true; }

        public void Close()
        {
            if (!_abierta) return;
            _abierta = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The SDK's pager of a paged collection.</summary>
    public class DataPager : Control
    {
    }

    /// <summary>Silverlight's open dialog: the files chosen, as FileInfo, over WPF's dialog.</summary>
    public class OpenFileDialog
    {
        private readonly Microsoft.Win32.OpenFileDialog _dialogo = new Microsoft.Win32.OpenFileDialog();

        public bool Multiselect { get { return _dialogo.Multiselect; } set { _dialogo.Multiselect = value; } }
        public string Filter { get { return _dialogo.Filter; } set { _dialogo.Filter = value; } }
        public bool? ShowDialog() { return _dialogo.ShowDialog(); }
        public IEnumerable<FileInfo> Files { get { return _dialogo.FileNames.Select(f => new FileInfo(f)); } }
    }

    /// <summary>Silverlight's save dialog: the proposed name is DefaultFileName and the chosen file opens with OpenFile.</summary>
    public class SaveFileDialog
    {
        private readonly Microsoft.Win32.SaveFileDialog _dialogo = new Microsoft.Win32.SaveFileDialog();

        public string DefaultExt { get { return _dialogo.DefaultExt; } set { _dialogo.DefaultExt = value; } }
        public string Filter { get { return _dialogo.Filter; } set { _dialogo.Filter = value; } }
        public int FilterIndex { get { return _dialogo.FilterIndex; } set { _dialogo.FilterIndex = value; } }
        public string DefaultFileName { get { return _dialogo.FileName; } set { _dialogo.FileName = value; } }
        public bool? ShowDialog() { return _dialogo.ShowDialog(); }
        public Stream OpenFile() { return _dialogo.OpenFile(); }
    }

    /// <summary>The Toolkit's scrolling of a scroll viewer until an element inside it shows.</summary>
    public static class ScrollViewerExtensions
    {
        public static void ScrollIntoView(this ScrollViewer viewer, FrameworkElement element)
        {
            if (element != null && viewer.IsAncestorOf(element))
            {
                element.BringIntoView();
            }
        }
    }

    /// <summary>Silverlight's rich text box holds its paragraphs itself; WPF's, in its document.</summary>
    public static class DiferenciasControls
    {
        extension(RichTextBox caja)
        {
            public System.Windows.Documents.BlockCollection Blocks { get { return caja.Document.Blocks; } }
        }
    }
}
