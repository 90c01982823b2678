/*
 * Holds one property name for an axis device and raises PropertyChanged on every real change, so
 * bound views show the assignment. Setting the same string again is ignored.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TORRATIA.ExtraInputProperties
{
    public class PropertyName : INotifyPropertyChanged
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
            // This is an ordinal, case-sensitive string comparison, so null and "" count as
            // different values and a case-only edit still notifies.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
