// Stand-in for WPF: the type that the plugins' settings panel is returned as, so that .NET 10 loads the plugin classes. No panel is shown.
namespace System.Windows.Controls
{
    public class Control { }
}
