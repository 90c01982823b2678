// Stand-in for SimHub's WPF styles: there only so that the plugins' XAML compiles.
namespace SimHub.Plugins.Styles
{
    public class SHToggleButton : System.Windows.Controls.Primitives.ToggleButton { }

    public class SHButtonPrimary : System.Windows.Controls.Button { }
}
