// Plain stand-in for what Silverlight's plug-in host gives an application and WPF lacks: the application's root
// visual, its host (the page's address and settings), elevated permissions, the per-application settings store,
// printing, COM automation, and Blend's drag behavior. Nothing here reaches a browser, a printer or COM.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows
{
    /// <summary>The plug-in's settings.</summary>
    public class Settings
    {
        public bool Windowless { get; set; }
    }

    /// <summary>The plug-in host: the address the application came from and its settings.</summary>
    public class SilverlightHost
    {
        public Uri Source { get; set; } = new Uri("http://127.0.0.1/ClientBin/SuperADMINISTRADOR.xap");
        public Settings Settings { get; } = new Settings();
    }

    /// <summary>Silverlight's members of Application, given to WPF's Application as extension members.</summary>
    public static class AplicacionSilverlight
    {
        private static readonly Dictionary<Application, UIElement> Raices = new Dictionary<Application, UIElement>();
        private static readonly SilverlightHost Anfitrion = new SilverlightHost();

        extension(Application aplicacion)
        {
            /// <summary>The application's main visual (the container the screens are switched in).</summary>
            public UIElement RootVisual
            {
                get { UIElement raiz; return aplicacion != null && Raices.TryGetValue(aplicacion, out raiz) ? raiz : null; }
                set { Raices[aplicacion] = value; }
            }

            public SilverlightHost Host { get { return Anfitrion; } }

            /// <summary>An application in the browser's sandbox: never elevated here.</summary>
            public bool HasElevatedPermissions { get { return false; } }
        }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>The application's settings store, kept in memory for the life of the process.</summary>
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public bool Contains(string key) { return ContainsKey(key); }

        public void Save() { }
    }
}

namespace System.Windows.Printing
{
    public class PrintPageEventArgs : EventArgs
    {
        public UIElement PageVisual { get; set; }
        public bool HasMorePages { get; set; }
        public Size PrintableArea { get; } = new Size(816, 1056);
    }

    /// <summary>Printing: each page is asked for its visual; there is no printer here, so nothing is sent anywhere.</summary>
    public class PrintDocument
    {
        public event EventHandler<PrintPageEventArgs> PrintPage;
        public event EventHandler EndPrint;

        public void Print(string documentName)
        {
            PrintPageEventArgs pagina;
            do
            {
                pagina = new PrintPageEventArgs();
                PrintPage?.Invoke(this, pagina);
            } while (pagina.HasMorePages);
            EndPrint?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Runtime.InteropServices.Automation
{
    /// <summary>COM automation of an out-of-browser application: not available here.</summary>
    public static class AutomationFactory
    {
        public static bool IsAvailable { get { return false; } }

        public static object CreateObject(string progID)
        {
            throw new NotSupportedException("La automatización COM no está disponible.");
        }
    }
}

namespace System.Windows.Interactivity
{
    /// <summary>A behavior attached to an element.</summary>
    public abstract class Behavior<T> where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached() { }
    }
}

namespace Microsoft.Expression.Interactivity.Layout
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>Lets the element be dragged with the mouse (through a TranslateTransform), inside its parent when asked.</summary>
    public class MouseDragElementBehavior : System.Windows.Interactivity.Behavior<FrameworkElement>
    {
        private readonly TranslateTransform _desplazamiento = new TranslateTransform();
        private Point _inicio;

        public bool ConstrainToParentBounds { get; set; }

        public double X { get { return _desplazamiento.X; } set { Mover(value, Y); } }
        public double Y { get { return _desplazamiento.Y; } set { Mover(X, value); } }

        protected override void OnAttached()
        {
            AssociatedObject.RenderTransform = _desplazamiento;
            AssociatedObject.MouseLeftButtonDown += (s, e) => { _inicio = e.GetPosition(null); AssociatedObject.CaptureMouse(); };
            AssociatedObject.MouseLeftButtonUp += (s, e) => AssociatedObject.ReleaseMouseCapture();
            AssociatedObject.MouseMove += (s, e) =>
            {
                if (!AssociatedObject.IsMouseCaptured) return;
                var punto = e.GetPosition(null);
                Mover(X + punto.X - _inicio.X, Y + punto.Y - _inicio.Y);
                _inicio = punto;
            };
        }

        private void Mover(double x, double y)
        {
            var padre = AssociatedObject == null ? null : VisualTreeHelper.GetParent(AssociatedObject) as FrameworkElement;
            if (ConstrainToParentBounds && padre != null)
            {
                x = Math.Max(0, Math.Min(x, padre.ActualWidth - AssociatedObject.ActualWidth));
                y = Math.Max(0, Math.Min(y, padre.ActualHeight - AssociatedObject.ActualHeight));
            }
            _desplazamiento.X = x;
            _desplazamiento.Y = y;
        }
    }
}
