/*
 * Base class for view models that raise PropertyChanged for one or more property names in a single
 * call.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrilaRex.UI
{
    public class ObservableModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void EmitChange(params string[] names)
        {
            // When nothing is subscribed, no event arguments are created.
            if (PropertyChanged == null) return;
            foreach (string name in names)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// CallerMemberName supplies the setter's property name. A blank name is rejected here;
        /// callers that want to announce all properties must use EmitChange instead.
        /// </summary>
        public void EmitPropertyChange([CallerMemberName] string propertyName = null)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                throw new ArgumentException("Invalid property name: " + propertyName);
            EmitChange(propertyName);
        }
    }
}
