using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace BilleteraMovil.ViewModels
{
    ///<summary>
    ///This class represents the common properties that any
    ///entity must inherit a <c>BandableObject</c> object, inherits from the class <c>BandableObject</c>
    ///it allows to tie it to data on the screen.
    ///</summary>
    public class ExtendedBindableObject : BindableObject
    {
        /// <summary>
        ///Called when a property changes value, if it was updated, it is self -notified that changed the value of
        ///this and goes to the base with OnPropertyChange (“PropertyName”) Strategy to update the visual of that component.
        ///it must be generic since it must return the value of different types according to the parameter.
        ///</summary>
        /// <typeparam name="T">
        ///Value that changes to another value as the parameter being an element of the component itself
        ///</typeparam>
        /// <returns><c>true</c>, if it was able to develop the change value of the element.<c>false</c>.</returns>
        /// <param name="backingStore">Object with the value of the first instance of the element.</param>
        /// <param name="value">Object with the second parameter of the event, obtained by user interface.</param>
        /// <param name="propertyName">String with the latest value of the PropertyName </param>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // Equality uses the default comparer for T, so for reference types without an Equals
            // override only the same instance counts as unchanged, and no notification fires.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            // The field is written before notifying so that bindings reading the property during
            // the change event already see the new value.
            backingStore = value;
            // The name comes from CallerMemberName, so calling this from a property setter
            // notifies that property without passing a string.
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
