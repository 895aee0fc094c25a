/*
 * A binding converter that hides a view entirely (Gone, taking no space) when the bound value is
 * false and shows it when it is true.
 */
using System;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;

namespace HealthBattery.Droid
{
    public class InverseBooleanVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!value)
            {
                return ViewStates.Gone;
            }
            return ViewStates.Visible;
        }
    }
}
