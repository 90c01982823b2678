/*
 * Settings panel code-behind for the plugin: its buttons change nothing here, but set static
 * request flags on IRacingExtraProperties or trigger its named actions through PluginManager.
 */
using SimHub.Plugins.Styles;
using SimHub.Plugins;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;

namespace TORRATIA.iRacingExtraProperties
{
    /// <summary>
    /// Logique d'interaction pour SettingsControl.xaml
    /// </summary>
    public partial class SettingsControlDemo : System.Windows.Controls.UserControl
    {

        public IRacingExtraProperties Plugin { get; }
        /// <summary>
        /// Must be assigned before EditControl or either Discard button runs, since those
        /// dereference it.
        /// </summary>
        public PluginManager PluginManager { get; internal set; }
        public SettingsControlDemo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before Plugin is
        /// stored.
        /// </summary>
        public SettingsControlDemo(IRacingExtraProperties plugin) : this()
        {
            Plugin = plugin;

        }
        private void EditControl(ControlName control)
        {
            SimHub.Plugins.UI.ControlPicker controlPicker = new SimHub.Plugins.UI.ControlPicker();
            controlPicker.TriggerName = control.Name;
            controlPicker.PressType = PressType.Short;
            // The callback only overwrites control.Name with the new mapping; the chosen press
            // type is dropped.
            controlPicker.ShowInputDialog(this, PluginManager, delegate (string newmapping, PressType pressType)
            {
                control.Name = newmapping;
            }, null);
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's absolute URI to Process.Start so the system opens it.
            Process.Start(e.Uri.AbsoluteUri);
        }
        public void ChangeEnabledPages_Click(object sender, RoutedEventArgs e)
        {
            // Setting the flag again before it is cleared has no extra effect.
            IRacingExtraProperties.updatePageList = true;
        }
        public void ChangeSettingGeneric_Click(object sender, RoutedEventArgs e)
        {
            IRacingExtraProperties.updateSettingsGeneric = true;
        }
        public void ChangeSettingToggable_Click(object sender, RoutedEventArgs e)
        {
            IRacingExtraProperties.pushSettingsToggableOnce = true;
        }
        public void DiscardPitData_Click(object sender, RoutedEventArgs e)
        {
            // The action name must match the one the plugin registers.
            PluginManager.TriggerAction("IRacingExtraProperties.Discard_PitEntryExitLines");
        }
        public void DiscardGapLap_Click(object sender, RoutedEventArgs e)
        {
            PluginManager.TriggerAction("IRacingExtraProperties.Discard_ReferenceLap");
        }
    }
}
