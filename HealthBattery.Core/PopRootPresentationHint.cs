/*
 * Presentation hint recording the runtime type of the view model it was built from, so the
 * constructor needs a non-null instance.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Core
{
    public class PopRootPresentationHint : MvxPresentationHint
    {
        public Type ViewModelType { get; set; }

        public PopRootPresentationHint(MvxViewModel obj)
        {
            ViewModelType = obj.GetType();
        }
    }
}
