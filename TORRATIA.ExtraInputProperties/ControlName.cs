/*
 * Holds one control name for a shifter slot and raises PropertyChanged when it changes, so WPF
 * bindings on Name refresh. Assigning an equal string changes nothing and raises no event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TORRATIA.ExtraInputProperties
{
    public class ControlName : INotifyPropertyChanged
    {
        private string _Name = "";
        public string Name
        {
            get { return _Name; }
            set { SetField(ref _Name, value); }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Strings compare ordinally and case-sensitively here, so changing "a" to "A" counts
            // as a change and fires the event.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
