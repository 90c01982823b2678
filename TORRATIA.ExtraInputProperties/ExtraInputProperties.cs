using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using GameReaderCommon;
using SimHub.Plugins;
using TORRATIA.ExtraInputProperties.Properties;

namespace TORRATIA.ExtraInputProperties
{
    /// <summary>
    /// Publishes steering, pedals, gear, steering angle and saturation as properties. Each value is
    /// read either from the game or from mapped devices, depending on the settings.
    /// </summary>
    [PluginDescription("Extra input properties: steering, pedals, H-shifter gear, wheel rotation and saturation")]
    [PluginAuthor("Example Author")]
    [PluginName("TORRATIA - Extra Input Properties")]
    public class ExtraInputProperties : IPlugin, IDataPlugin, IWPFSettingsV2
    {
        public PluginManager PluginManager { get; set; }

        /// <summary>
        /// Loaded in Init and saved in End under the same key. The settings panel gets this same
        /// object as its DataContext, so its edits land here directly.
        /// </summary>
        public ExtraInputPropertiesSettings Settings;

        public System.Windows.Media.ImageSource PictureIcon => this.ToIcon(Resources.MenuIconInput);
        public string LeftMenuTitle => "Extra Input";

        /// <summary>
        /// Raised by the settings panel; DataUpdate applies the new settings and clears the flag.
        /// </summary>
        public static bool updateMaxSteeringSettings;
        /// <summary>
        /// These flags are static, so they are shared by every instance. DataUpdate clears each one
        /// after applying it.
        /// </summary>
        public static bool updateSteeringSaturationSettings;
        public static bool updateAxisSourceSettings;
        public static bool updateShifterSourceSettings;
        public static bool DiscardClutchBitePoint;

        private readonly string pluginName = "TORRATIA.ExtraInputProperties";

        // Settings as last applied
        private bool maxSteeringAngleActive;
        /// <summary>
        /// DataUpdate reads these copies rather than Settings, so an edit takes effect only once
        /// its flag has been handled.
        /// </summary>
        private int maxWheelRotationCurrentGame;
        private int maxWheelRotationNonSimHubGame;
        private bool steeringSaturationActive;
        private int steeringSaturationCurrentGame;
        private int steeringSaturationNonSimHubGame;
        private bool axisSourceCurrentGame;
        private bool shifterSourceCurrentGame;
        // H-shifter gear of each mapped control, in the order they are tried
        private Dictionary<string, ControlName> gears;

        /// <summary>
        /// Starts as null, so the first DataUpdate always pushes the wheel image path.
        /// </summary>
        private string wheelImagePathProp;
        private string wheelImagePathPropOld;

        public void Init(PluginManager pluginManager)
        {
            SimHub.Logging.Current.Info("Starting plugin : TORRATIA - Extra Input Properties " + Version.PluginVersion);

            // Load settings
            Settings = this.ReadCommonSettings<ExtraInputPropertiesSettings>("GeneralSettings", () => new ExtraInputPropertiesSettings());

            // Applied here so the first DataUpdate already has settings to work with, before any
            // flag is raised.
            ApplyMaxSteeringSettings();
            ApplySteeringSaturationSettings();
            axisSourceCurrentGame = Settings.AxisSourceCurrentGame;
            shifterSourceCurrentGame = Settings.ShifterSourceCurrentGame;
            // The panel renames these controls in place, so the table holds for the whole run.
            gears = new Dictionary<string, ControlName>
            {
                { "1", Settings.HShifterDevice_1 }, { "2", Settings.HShifterDevice_2 }, { "3", Settings.HShifterDevice_3 },
                { "4", Settings.HShifterDevice_4 }, { "5", Settings.HShifterDevice_5 }, { "6", Settings.HShifterDevice_6 },
                { "7", Settings.HShifterDevice_7 }, { "R", Settings.HShifterDevice_R }
            };

            string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string wheelImagePath = appDirectory + "\\ImageLibrary\\Zenmetix\\Steering Wheels\\";

            if (Directory.Exists(wheelImagePath))
            {
                // Each full path is reduced to a bare name, as "GT3" for "...\Steering Wheels\GT3.png".
                List<string> wheelImageFilesNameList = Directory.GetFiles(wheelImagePath, "*.png", SearchOption.TopDirectoryOnly).ToList();

                for (var i = 0; i < wheelImageFilesNameList.Count; i++)
                {
                    wheelImageFilesNameList[i] = wheelImageFilesNameList[i].Replace(wheelImagePath, "");
                    wheelImageFilesNameList[i] = wheelImageFilesNameList[i].Replace(".png", "");
                }

                // The list is rebuilt from the folder on every start and replaces whatever was
                // saved.
                Settings.WheelImagelist = wheelImageFilesNameList;

                // A default is chosen only when no wheel was saved.
                if (Settings.WheelImageName == null)
                {
                    // LastOrDefault gives null for an empty folder, so no default wheel is set
                    // then.
                    Settings.WheelImageName = wheelImageFilesNameList.LastOrDefault();
                }
            }
            else
            {
                SimHub.Logging.Current.Warn(pluginName + " - Failed to list the .png files in " + wheelImagePath);
            }

            // These are starting values only. CurrentGame stays empty and Gear stays "N" until the
            // first DataUpdate.
            pluginManager.AddProperty<string>("PluginVersion", GetType(), Version.PluginVersion);
            pluginManager.AddProperty<string>("CurrentGame", GetType(), "");
            pluginManager.AddProperty<double>("Steering", GetType(), 0);
            pluginManager.AddProperty<double>("Throttle", GetType(), 0);
            pluginManager.AddProperty<double>("Brake", GetType(), 0);
            pluginManager.AddProperty<double>("Clutch", GetType(), 0);
            pluginManager.AddProperty<double>("Handbrake", GetType(), 0);
            pluginManager.AddProperty<string>("Gear", GetType(), "N");
            pluginManager.AddProperty<double>("SteeringAngle", GetType(), 0);
            pluginManager.AddProperty<int>("MaxWheelRotation", GetType(), 0);
            pluginManager.AddProperty<int>("SteeringSaturation", GetType(), 0);
            // Seeded from the saved settings, so dashboards see these values before the first
            // frame.
            pluginManager.AddProperty<bool>("ShowTraces", GetType(), Settings.ShowTraces);
            pluginManager.AddProperty<bool>("ShowGear", GetType(), Settings.ShowGear);
            pluginManager.AddProperty<bool>("ShowFFBClipping", GetType(), Settings.ShowFFBClipping);
            pluginManager.AddProperty<string>("WheelImagePath", GetType(), "");
        }

        public void End(PluginManager pluginManager)
        {
            // Saved under the key Init reads. Changing the key on only one side loses the saved
            // settings.
            this.SaveCommonSettings("GeneralSettings", Settings);
        }

        public Control GetWPFSettingsControl(PluginManager pluginManager)
        {
            return new SettingsControlDemo(this)
            {
                DataContext = this.Settings,
                PluginManager = pluginManager
            };
        }

        public void DataUpdate(PluginManager pluginManager, ref GameData data)
        {
            // Settings changed in the panel
            if (updateMaxSteeringSettings)
            {
                ApplyMaxSteeringSettings();
                updateMaxSteeringSettings = false;
            }
            if (updateSteeringSaturationSettings)
            {
                ApplySteeringSaturationSettings();
                updateSteeringSaturationSettings = false;
            }
            if (updateAxisSourceSettings)
            {
                axisSourceCurrentGame = Settings.AxisSourceCurrentGame;
                updateAxisSourceSettings = false;
            }
            if (updateShifterSourceSettings)
            {
                shifterSourceCurrentGame = Settings.ShifterSourceCurrentGame;
                updateShifterSourceSettings = false;
            }
            // No clutch bite point is kept, so there is nothing to discard.
            DiscardClutchBitePoint = false;

            bool gameRunning = data.GameRunning;
            // Set to empty when no game is running. The angle maths below then falls back to the
            // non-SimHub-game values.
            Settings.CurrentGame = gameRunning ? data.GameName : "";
            pluginManager.SetPropertyValue("CurrentGame", GetType(), Settings.CurrentGame);

            // Axes, from 0 to 1
            double steering;
            if (axisSourceCurrentGame)
            {
                // Game axes are in percent and are divided by 100 in GameAxis, so both sources
                // give 0 to 1.
                steering = GameAxis(pluginManager, "Steering");
                pluginManager.SetPropertyValue("Throttle", GetType(), GameAxis(pluginManager, "Throttle"));
                pluginManager.SetPropertyValue("Brake", GetType(), GameAxis(pluginManager, "Brake"));
                pluginManager.SetPropertyValue("Clutch", GetType(), GameAxis(pluginManager, "Clutch"));
                pluginManager.SetPropertyValue("Handbrake", GetType(), GameAxis(pluginManager, "Handbrake"));
            }
            else
            {
                steering = DeviceAxis(pluginManager, Settings.SteeringWheelDevice, Settings.SteeringWheelMaxValue, Settings.IsInvertedSteering);
                pluginManager.SetPropertyValue("Throttle", GetType(), DeviceAxis(pluginManager, Settings.ThrottleDevice, Settings.ThrottleDeviceMaxValue, Settings.IsInvertedThrottle));
                pluginManager.SetPropertyValue("Brake", GetType(), DeviceAxis(pluginManager, Settings.BrakeDevice, Settings.BrakeDeviceMaxValue, Settings.IsInvertedBrake));
                pluginManager.SetPropertyValue("Clutch", GetType(), DeviceAxis(pluginManager, Settings.ClutchDevice, Settings.ClutchDeviceMaxValue, Settings.IsInvertedClutch));
                pluginManager.SetPropertyValue("Handbrake", GetType(), DeviceAxis(pluginManager, Settings.HandbrakeDevice, Settings.HandbrakeDeviceMaxValue, Settings.IsInvertedHandbrake));
            }
            pluginManager.SetPropertyValue("Steering", GetType(), steering);

            // Steering angle in degrees, 0 at the centre. The wheel rotation is the full lock to
            // lock range; with saturation, full lock is reached at that percentage of the travel.
            int maxWheelRotation = maxSteeringAngleActive ? (gameRunning ? maxWheelRotationCurrentGame : maxWheelRotationNonSimHubGame) : 0;
            // An inactive setting gives 100, which leaves the position unscaled. Math.Max(1, ...)
            // below keeps a saturation of 0 from dividing by zero.
            int steeringSaturation = steeringSaturationActive ? (gameRunning ? steeringSaturationCurrentGame : steeringSaturationNonSimHubGame) : 100;
            // For example, steering 0.75 with saturation 50 gives 0.5*100/50 = 1.0, which is 450
            // degrees at 900 rotation. With saturation 100 it gives 0.5, which is 225 degrees.
            double position = (steering * 2 - 1) * 100 / Math.Max(1, steeringSaturation);
            // The clamp holds the angle at half the rotation once the saturation point is passed.
            position = Math.Max(-1, Math.Min(1, position));
            pluginManager.SetPropertyValue("MaxWheelRotation", GetType(), maxWheelRotation);
            pluginManager.SetPropertyValue("SteeringSaturation", GetType(), steeringSaturation);
            pluginManager.SetPropertyValue("SteeringAngle", GetType(), position * maxWheelRotation / 2);

            // Gear: the first H-shifter control pressed, else neutral
            string gear = "N";
            if (shifterSourceCurrentGame)
            {
                // Convert.ToString turns a null value into an empty string, so a missing game gear
                // gives "" rather than "N".
                gear = Convert.ToString(pluginManager.GetPropertyValue("DataCorePlugin.GameData.Gear"));
            }
            else
            {
                foreach (var entry in gears)
                {
                    // An empty name marks an unmapped gear and is skipped. Convert.ToBoolean reads
                    // a null status as not pressed.
                    if (entry.Value.Name != "" && Convert.ToBoolean(pluginManager.GetPropertyValue("InputStatus." + entry.Value.Name)))
                    {
                        gear = entry.Key;
                        break;
                    }
                }
            }
            pluginManager.SetPropertyValue("Gear", GetType(), gear);

            // Pushed on every frame, so a change in the panel shows on the next frame without any
            // flag.
            pluginManager.SetPropertyValue("ShowTraces", GetType(), Settings.ShowTraces);
            pluginManager.SetPropertyValue("ShowGear", GetType(), Settings.ShowGear);
            pluginManager.SetPropertyValue("ShowFFBClipping", GetType(), Settings.ShowFFBClipping);

            // Wheel image, pushed only when it changes
            wheelImagePathProp = "library:Zenmetix\\Steering Wheels\\" + Settings.WheelImageName + ".png";
            if (wheelImagePathProp != wheelImagePathPropOld)
            {
                Settings.WheelImagePath = AppDomain.CurrentDomain.BaseDirectory + "\\ImageLibrary\\Zenmetix\\Steering Wheels\\" + Settings.WheelImageName + ".png";
                pluginManager.SetPropertyValue("WheelImagePath", GetType(), wheelImagePathProp);
                wheelImagePathPropOld = wheelImagePathProp;
            }
        }

        private void ApplyMaxSteeringSettings()
        {
            maxSteeringAngleActive = Settings.MaxSteeringAngleActive;
            maxWheelRotationCurrentGame = Settings.MaxWheelRotationCurrentGame;
            maxWheelRotationNonSimHubGame = Settings.MaxWheelRotationNonSimHubGame;
        }

        private void ApplySteeringSaturationSettings()
        {
            steeringSaturationActive = Settings.SteeringSaturationActive;
            steeringSaturationCurrentGame = Settings.SteeringSaturationCurrentGame;
            steeringSaturationNonSimHubGame = Settings.SteeringSaturationNonSimHubGame;
        }

        /// <summary>
        /// The device reading over the axis's max value, turned round when inverted; 0 when no
        /// device property is mapped.
        /// </summary>
        private static double DeviceAxis(PluginManager pluginManager, PropertyName device, int maxValue, bool isInverted)
        {
            // This test runs before inversion, so an unmapped inverted axis reads 0, not 1.
            if (string.IsNullOrEmpty(device.Name))
            {
                return 0;
            }
            double value = Convert.ToDouble(pluginManager.GetPropertyValue(device.Name)) / maxValue;
            // A null reading converts to 0, which an inverted axis turns into 1.
            return isInverted ? 1 - value : value;
        }

        /// <summary>
        /// The current game's value of an axis, given in percent.
        /// </summary>
        private static double GameAxis(PluginManager pluginManager, string name)
        {
            // For example, 45 percent gives 0.45.
            return Convert.ToDouble(pluginManager.GetPropertyValue("DataCorePlugin.GameData." + name)) / 100;
        }
    }
}
