/*
 * Keeps the plugin's settings: steering rotation and saturation values for the current game and
 * for non-SimHub games, per-axis maximum values and inversion flags, display toggles, image paths,
 * and the assigned axis properties and H-shifter controls. Only properties whose setters call
 * SetField raise PropertyChanged. Plain auto-properties such as MaxWheelRotationNonSimHubGame
 * change silently. The device and shifter objects are created once and never replaced, so a change
 * to their Name raises an event on that child object, not on this class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TORRATIA.ExtraInputProperties
{
    public class ExtraInputPropertiesSettings : INotifyPropertyChanged
    {
        public int MaxWheelRotationCurrentGame { get => _MaxWheelRotationCurrentGame; set => SetField(ref _MaxWheelRotationCurrentGame, value); }
        /// <summary>
        /// The backing field sits after its property and sets the 900 default, which matches the
        /// one for non-SimHub games.
        /// </summary>
        private int _MaxWheelRotationCurrentGame = 900 ;
        public int MaxWheelRotationNonSimHubGame { get; set; } = 900;
        public bool MaxSteeringAngleActive { get => _MaxSteeringAngleActive; set => SetField(ref _MaxSteeringAngleActive, value); }
        private bool _MaxSteeringAngleActive = true;
        public int SteeringSaturationCurrentGame { get => _SteeringSaturationCurrentGame; set => SetField(ref _SteeringSaturationCurrentGame, value); }
        private int _SteeringSaturationCurrentGame = 100;

        public int SteeringSaturationNonSimHubGame { get; set; } = 100;
        public bool SteeringSaturationActive { get => _SteeringSaturationActive; set => SetField(ref _SteeringSaturationActive, value); }
        private bool _SteeringSaturationActive = true;
        public bool AxisSourceCurrentGame { get => _AxisSourceCurrentGame; set => SetField(ref _AxisSourceCurrentGame, value); }
        private bool _AxisSourceCurrentGame = false;
        public bool ShifterSourceCurrentGame { get => _ShifterSourceCurrentGame; set => SetField(ref _ShifterSourceCurrentGame, value); }
        private bool _ShifterSourceCurrentGame = false;
        /// <summary>
        /// Each axis keeps its own maximum so devices can differ; all start at 65535.
        /// </summary>
        public int SteeringWheelMaxValue { get; set; } = 65535;
        public int ThrottleDeviceMaxValue { get; set; } = 65535;
        public int BrakeDeviceMaxValue { get; set; } = 65535;
        public int ClutchDeviceMaxValue { get; set; } = 65535;
        public int HandbrakeDeviceMaxValue { get; set; } = 65535;
        public bool ShowTraces { get; set; } = true;
        public bool ShowGear { get; set; } = true;
        public bool ShowFFBClipping { get; set; } = true;

        /// <summary>
        /// All inversion flags start off, so an axis is used as read unless the user flips it.
        /// </summary>
        public bool IsInvertedSteering { get; set; } = false;
        public bool IsInvertedThrottle { get; set; } = false;
        public bool IsInvertedBrake { get; set; } = false;
        public bool IsInvertedClutch { get; set; } = false;
        public bool IsInvertedHandbrake { get; set; } = false;
        /// <summary>
        /// These image path properties start null because their backing fields near the end of the
        /// class have no initializer. WheelImagelist also starts null.
        /// </summary>
        public string ShowFFBClippingImage { get => _ShowFFBClippingImage; set => SetField(ref _ShowFFBClippingImage, value); }

        public string InputDisplayImagePath { get => _InputDisplayImagePath; set => SetField(ref _InputDisplayImagePath, value); }
        public string InputDisplayFFBImagePath { get => _InputDisplayFFBImagePath; set => SetField(ref _InputDisplayFFBImagePath, value); }
        public string WheelImageName { get; set; }
        public string MyWheelImagePath { get; set; }
        public List<string> WheelImagelist { get; set; }
        public string WheelImagePath { get => _WheelImagePath; set => SetField(ref _WheelImagePath, value); }

        /// <summary>
        /// These are get-only and built with the settings object, so bindings and pickers always
        /// work on the same instance and only its Name is ever replaced.
        /// </summary>
        public PropertyName SteeringWheelDevice { get; } = new PropertyName();
        public PropertyName ThrottleDevice { get; } = new PropertyName();
        public PropertyName BrakeDevice { get; } = new PropertyName();
        public PropertyName ClutchDevice { get; } = new PropertyName();
        public PropertyName HandbrakeDevice { get; } = new PropertyName();

        /// <summary>
        /// There are eight shifter slots, gears 1 to 7 and R, and each Name is empty until a
        /// control is assigned.
        /// </summary>
        public ControlName HShifterDevice_1 { get; } = new ControlName();
        public ControlName HShifterDevice_2 { get; } = new ControlName();
        public ControlName HShifterDevice_3 { get; } = new ControlName();
        public ControlName HShifterDevice_4 { get; } = new ControlName();
        public ControlName HShifterDevice_5 { get; } = new ControlName();
        public ControlName HShifterDevice_6 { get; } = new ControlName();
        public ControlName HShifterDevice_7 { get; } = new ControlName();
        public ControlName HShifterDevice_R { get; } = new ControlName();

        private string _currentGame;
        /// <summary>
        /// When SetField is called from this setter, CallerMemberName passes "CurrentGame", so
        /// listeners see the property's own name.
        /// </summary>
        public string CurrentGame { get => _currentGame; set => SetField(ref _currentGame, value); }
        private string _ShowFFBClippingImage;
        private string _InputDisplayImagePath;
        private string _InputDisplayFFBImagePath;
        private string _WheelImagePath;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Returns false without raising anything when the values are equal by the type's
            // default comparer. For example, setting SteeringSaturationCurrentGame from 100 to 100
            // is a no-op.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
