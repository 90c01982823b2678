// Stand-in for SimHub's pickers, which open the host's dialogs for choosing a control or a property.
// There is no host window here: the dialogs are not shown and their callbacks are not called.
using System;
using System.Windows;

namespace SimHub.Plugins.UI
{
    public class ControlPicker
    {
        public string TriggerName { get; set; }
        public PressType PressType { get; set; }

        public void ShowInputDialog(DependencyObject owner, PluginManager pluginManager, Action<string, PressType> onPicked, object options) { }
    }

    public class PropertiesPicker
    {
        public PropertiesPicker(object filter) { }

        public PickedProperty Result { get; private set; }

        public void ShowDialog(DependencyObject owner, Action onClosed) { }
    }

    public class PickedProperty
    {
        public string Name { get; set; }

        public string GetPropertyName() => Name;
    }
}
