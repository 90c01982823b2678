/*
 * Drives the input plugin through TestHost: Start builds the host and runs Init, Feed passes
 * chosen frames to DataUpdate, and published values are read back by their prefixed name. Changes
 * made to test.Host.Input.Settings after Start reach the output only once the matching static
 * update flag is raised before the next Feed, as the axis, shifter, rotation and saturation tests
 * show.
 */
using System;
using Newtonsoft.Json.Linq;
using TORRATIA.ExtraInputProperties;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The input plugin as the host drives it, on the sample frames: the wheel, the throttle and
    /// the brake (inverted) are mapped, so are H-shifter gears 3 and 4.
    /// </summary>
    public class ExtraInputPropertiesTests : IDisposable
    {
        private const string Plugin = "ExtraInputProperties.";
        private readonly TestHost test = new TestHost();

        public void Dispose() => test.Dispose();

        /// <summary>
        /// Edits here change the JSON the host is built from at Start, so they must come before
        /// test.Start().
        /// </summary>
        private JObject Settings => test.File.Settings["ExtraInputProperties.GeneralSettings"];

        /// <summary>
        /// Converted because the value comes back boxed, and its numeric type may not be double.
        /// </summary>
        private double Number(string name) => Convert.ToDouble(test[Plugin + name]);

        [Fact]
        public void InitReadsTheSettingsAndDeclaresThePropertiesAndEndSavesThem()
        {
            test.Start();
            Assert.Equal("N", test[Plugin + "Gear"]);
            Assert.Equal("JoystickPlugin.Pedals_Y", test.Host.Input.Settings.ThrottleDevice.Name);

            // Changed in memory after Init: the saved file shows 540, so End writes the live
            // settings, not those read at Start.
            test.Host.Input.Settings.MaxWheelRotationCurrentGame = 540;
            test.Host.End();
            JObject saved = JObject.Parse(test.SavedSettings("ExtraInputProperties"));
            Assert.Equal(540, (int)saved["MaxWheelRotationCurrentGame"]);
            Assert.Equal("JoystickPlugin.Pedals_Y", (string)saved["ThrottleDevice"]["Name"]);
        }

        [Fact]
        public void TheAxesComeFromTheDevicesOrFromTheGame()
        {
            test.Start();
            test.Feed(0, 1);
            // Raw device values are divided by 65535: throttle 52000 gives about 0.7935, and
            // steering 32768 sits at the centre, about 0.5.
            Assert.Equal(52000 / 65535.0, Number("Throttle"), 6);
            Assert.Equal(0.0, Number("Brake"), 6);
            Assert.Equal(32768 / 65535.0, Number("Steering"), 6);
            // The handbrake is not mapped.
            Assert.Equal(0.0, Number("Handbrake"));

            // Choosing the game as source without raising its flag leaves the brake on the device,
            // inverted: raw 58982 is 0.9000, published as about 0.1000.
            test.Host.Input.Settings.AxisSourceCurrentGame = true;
            test.Feed(1, 1);
            Assert.Equal(1 - 58982 / 65535.0, Number("Brake"), 6);

            ExtraInputProperties.updateAxisSourceSettings = true;
            test.Feed(2, 1);
            Assert.Equal(0.82, Number("Throttle"), 6);
            Assert.Equal(0.54, Number("Steering"), 6);
        }

        [Fact]
        public void TheGearComesFromTheHShifterOrFromTheGame()
        {
            test.Start();
            test.Feed(0, 1);
            Assert.Equal("N", test[Plugin + "Gear"]);
            test.Feed(1, 1);
            Assert.Equal("4", test[Plugin + "Gear"]);
            // Gears 3 and 4 pressed at once: the lower one counts.
            test.Feed(3, 1);
            Assert.Equal("3", test[Plugin + "Gear"]);

            // Frame 4 is given game gear 5; with the source switched and its flag raised, the game
            // gear replaces the shifter's.
            test.File.Frames[4].Status.Gear = "5";
            test.Host.Input.Settings.ShifterSourceCurrentGame = true;
            ExtraInputProperties.updateShifterSourceSettings = true;
            test.Feed(4, 1);
            Assert.Equal("5", test[Plugin + "Gear"]);
        }

        [Fact]
        public void TheSteeringAngleFollowsTheRotationAndTheSaturation()
        {
            Settings["MaxWheelRotationNonSimHubGame"] = 1080;
            test.Start();
            test.Feed(2, 1);
            // Raw 34768 mapped to −1..1 is about 0.0611; the angle is that times half the rotation
            // in use, 450 here while the game runs, not the 1080 set for other games.
            double position = 34768 / 65535.0 * 2 - 1;
            Assert.Equal(position * 450, Number("SteeringAngle"), 6);

            // A new rotation applies once the panel raises its flag.
            test.Host.Input.Settings.MaxWheelRotationCurrentGame = 540;
            test.Feed(2, 1);
            Assert.Equal(position * 450, Number("SteeringAngle"), 6);
            ExtraInputProperties.updateMaxSteeringSettings = true;
            test.Feed(2, 1);
            Assert.Equal(position * 270, Number("SteeringAngle"), 6);

            // At 5 % saturation the wheel reaches full lock early.
            test.Host.Input.Settings.SteeringSaturationCurrentGame = 5;
            ExtraInputProperties.updateSteeringSaturationSettings = true;
            test.Feed(2, 1);
            // 0.0611 is past the 5 % band, so the angle is clamped at the full half rotation, 270.
            Assert.Equal(270.0, Number("SteeringAngle"), 6);

            test.Host.Input.Settings.SteeringSaturationActive = false;
            ExtraInputProperties.updateSteeringSaturationSettings = true;
            test.Feed(2, 1);
            Assert.Equal(position * 270, Number("SteeringAngle"), 6);

            // Without a game, the settings for other games apply.
            test.File.Frames[2].GameRunning = false;
            test.Feed(2, 1);
            // Half of the 1080 set for other games, 540, applies without raising any flag.
            Assert.Equal(position * 540, Number("SteeringAngle"), 6);
        }
    }
}
