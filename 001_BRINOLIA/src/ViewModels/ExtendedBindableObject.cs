/*
 * Adds a change-checking property setter to Xamarin.Forms BindableObject for view models to build
 * on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class ExtendedBindableObject : BindableObject
    {
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // Default equality decides: an equal value leaves the field untouched, raises nothing
            // and returns false.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }
            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
