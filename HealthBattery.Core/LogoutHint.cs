/*
 * Presentation hint carrying a view-model type, taken either from a given instance's runtime type
 * or directly from a Type.
 */
using System;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Core
{
    public class LogoutHint : MvxPresentationHint
    {
        public LogoutHint(MvxViewModel obj)
        {
            ViewModelType = obj.GetType();
        }

        public LogoutHint(Type type)
        {
            ViewModelType = type;
        }

        public Type ViewModelType { get; set; }
    }
}
