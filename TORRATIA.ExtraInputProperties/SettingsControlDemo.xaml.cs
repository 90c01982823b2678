/*
 * Handles the events of a WPF settings panel whose DataContext is expected to be an
 * ExtraInputPropertiesSettings. Some buttons only set static request flags on
 * ExtraInputProperties. The others open a SimHub picker that assigns a property name to an axis
 * device or a control name to a shifter slot. Each picker callback writes straight into the shared
 * settings object, whose change events update the bound UI. EditControl passes the PluginManager
 * property to the control picker.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using SimHub.Plugins.OutputPlugins.Dash.WPFUI;
using SimHub.Plugins.UI;
using SimHub.Plugins;


namespace TORRATIA.ExtraInputProperties
{
    public partial class SettingsControlDemo : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only the second constructor sets this. After the parameterless one it stays null.
        /// </summary>
        public ExtraInputProperties Plugin { get; }

        /// <summary>
        /// The setter is internal, so code in the same assembly supplies it after construction.
        /// </summary>
        public PluginManager PluginManager { get;  internal set; }

        public SettingsControlDemo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before Plugin is
        /// stored.
        /// </summary>
        public SettingsControlDemo(ExtraInputProperties plugin) : this()
        {
            Plugin = plugin;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's absolute URI to the OS to open with its default handler.
            Process.Start(e.Uri.AbsoluteUri);
        }

        public void ChangeMaxSteeringSettings_Click(object sender, RoutedEventArgs e)
        {
            // Only sets a static flag, shared by every instance. Any work it requests happens
            // where ExtraInputProperties reads the flag.
            ExtraInputProperties.updateMaxSteeringSettings = true;
        }

        public void ChangeSteeringSaturationSettingss_Click(object sender, RoutedEventArgs e)
        {
            ExtraInputProperties.updateSteeringSaturationSettings = true;
        }

        public void ChangeAxisSourceSettings_Click(object sender, RoutedEventArgs e)
        {
            ExtraInputProperties.updateAxisSourceSettings = true;
        }

        public void ChangeShifterSourceSettings_Click(object sender, RoutedEventArgs e)
        {
            ExtraInputProperties.updateShifterSourceSettings = true;
        }


        private void ChangeSteeringWheelDevice_Click(object sender, RoutedEventArgs e)
        {
            // The cast uses as. If DataContext is not an ExtraInputPropertiesSettings, reading
            // SteeringWheelDevice throws NullReferenceException.
            EditProperty((DataContext as ExtraInputPropertiesSettings).SteeringWheelDevice);
        }

        private void ChangeThrottleDevicee_Click(object sender, RoutedEventArgs e)
        {
            EditProperty((DataContext as ExtraInputPropertiesSettings).ThrottleDevice);
        }

        private void ChangeBrakeDevice_Click(object sender, RoutedEventArgs e)
        {
            EditProperty((DataContext as ExtraInputPropertiesSettings).BrakeDevice);
        }

        private void ChangeClutchDevice_Click(object sender, RoutedEventArgs e)
        {
            EditProperty((DataContext as ExtraInputPropertiesSettings).ClutchDevice);
        }

        private void Change_HandbrakeDevice_Click(object sender, RoutedEventArgs e)
        {
            EditProperty((DataContext as ExtraInputPropertiesSettings).HandbrakeDevice);
        }

        private void Change_HShifterDevice_1(object sender, RoutedEventArgs e)
        {
            // Each shifter handler passes its own slot object, so the picker callback updates that
            // slot in place.
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_1);
        }

        private void Change_HShifterDevice_2(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_2);
        }

        private void Change_HShifterDevice_3(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_3);
        }

        private void Change_HShifterDevice_4(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_4);
        }

        private void Change_HShifterDevice_5(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_5);
        }

        private void Change_HShifterDevice_6(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_6);
        }

        private void Change_HShifterDevice_7(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_7);
        }

        private void Change_HShifterDevice_R(object sender, RoutedEventArgs e)
        {
            EditControl((DataContext as ExtraInputPropertiesSettings).HShifterDevice_R);
        }

        public void DiscardClutchBitePoint_Click(object sender, RoutedEventArgs e)
        {
            // Like the other request buttons, this only raises a static flag for
            // ExtraInputProperties to act on.
            ExtraInputProperties.DiscardClutchBitePoint = true;
        }


        private void EditControl(ControlName control)
        {
            // Seeds the dialog with the slot's current mapping and asks for a Pressed trigger.
            ControlPicker cp = new ControlPicker {
                TriggerName = control.Name,
                PressType = PressType.Pressed
            };
            cp.ShowInputDialog(this, PluginManager, delegate (string newmapping, PressType pressType)
            {
                // Only the mapping string is stored. The press type the dialog returns is ignored.
                control.Name = newmapping;
            }, null);
        }

        private void EditProperty(PropertyName property)
        {
            // The dialog is built without an argument, and the callback reads its Result only
            // after the dialog finishes.
            PropertiesPicker pp = new PropertiesPicker(null); 
            pp.ShowDialog(this, delegate {
                // A null Result leaves the existing assignment untouched.
                if (pp.Result != null)
                {
                    // Assigning through Name raises PropertyChanged on this PropertyName when the
                    // new string differs.
                    property.Name = pp.Result.GetPropertyName();
                }
            });
        }
    }
}
