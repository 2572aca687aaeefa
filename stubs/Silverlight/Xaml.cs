// Plain stand-in for Silverlight's SDK and Toolkit assemblies: the XAML namespaces the client's views use, mapped to
// the stand-in's controls and to the WPF controls that already hold the Silverlight ones.
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls", AssemblyName = "PresentationFramework")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit", "System.Windows.Controls")]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.Calendar))]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.DataGridTemplateColumn))]
