// Plain stand-in for the members Silverlight's versions of WPF types have and WPF's lack, given to the WPF types as
// extension members in the namespace of the type they extend, each doing what the Silverlight member does with WPF's own.
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace System.Windows.Input
{
    public static class DiferenciasInput
    {
        extension(FocusManager)
        {
            /// <summary>The element that has the keyboard focus.</summary>
            public static object GetFocusedElement() { return Keyboard.FocusedElement; }
        }

        extension(Key)
        {
            public static Key Shift { get { return Key.LeftShift; } }
            public static Key Ctrl { get { return Key.LeftCtrl; } }
            public static Key Alt { get { return Key.LeftAlt; } }
        }

        extension(KeyEventArgs argumentos)
        {
            /// <summary>The platform's key code: the virtual key of the key pressed.</summary>
            public int PlatformKeyCode { get { return KeyInterop.VirtualKeyFromKey(argumentos.Key); } }
        }
    }
}

namespace System.Windows.Media
{
    public static class DiferenciasMedia
    {
        extension(VisualTreeHelper)
        {
            /// <summary>The popups that are open (none can be found without a window tree here).</summary>
            public static IEnumerable<Popup> GetOpenPopups() { return new Popup[0]; }
        }
    }
}

namespace System.Windows.Markup
{
    public static class DiferenciasMarkup
    {
        extension(XamlReader)
        {
            /// <summary>Silverlight's XamlReader.Load of a XAML text: WPF's Parse.</summary>
            public static object Load(string xaml) { return XamlReader.Parse(xaml); }
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public static class DiferenciasImaging
    {
        extension(BitmapImage imagen)
        {
            /// <summary>Loads the image from a stream.</summary>
            public void SetSource(Stream origen)
            {
                imagen.BeginInit();
                imagen.StreamSource = origen;
                imagen.CacheOption = BitmapCacheOption.OnLoad;
                imagen.EndInit();
            }
        }
    }
}

namespace System.Windows.Threading
{
    public static class DiferenciasThreading
    {
        extension(Dispatcher despachador)
        {
            public DispatcherOperation BeginInvoke(Action accion) { return despachador.BeginInvoke((Delegate)accion); }
        }
    }
}
