/*
 * Presentation hint carrying a view-model type, passed as a Type or fixed by a generic parameter
 * constrained to IMvxViewModel.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Core
{
    public class ReplacePresentationHint : MvxPresentationHint
    {
        private Type _type;
 
        public ReplacePresentationHint(Type type)
        {
            _type = type;
        }
 
        public Type GetViewModelType()
        {
            return _type;
        }
    }
 
    /// <summary>
    /// The generic form only hands typeof(TViewModel) to the base constructor, and GetViewModelType
    /// is inherited unchanged.
    /// </summary>
    public class ReplacePresentationHint<TViewModel> : ReplacePresentationHint
        where TViewModel : IMvxViewModel
    {
        public ReplacePresentationHint() : base(typeof(TViewModel))
        {
        }
    }
}
