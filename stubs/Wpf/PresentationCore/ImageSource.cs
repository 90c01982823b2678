// Stand-in for WPF: the type that the plugins' menu icon returns, so that .NET 10 loads the plugin classes. Nothing is drawn.
namespace System.Windows.Media
{
    public abstract class ImageSource { }
}
