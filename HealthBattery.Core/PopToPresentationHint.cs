/*
 * Presentation hint naming a target view-model type, given either as a Type argument or as a
 * generic parameter limited to IMvxViewModel.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Core
{
    public class PopToPresentationHint : MvxPresentationHint
	{
		private Type _type;

		public PopToPresentationHint(Type type)
		{
			_type = type;
		}

		public Type GetViewModelType()
		{
			return _type;
		}
	}

    public class PopToPresentationHint<TViewModel> : PopToPresentationHint
        where TViewModel : IMvxViewModel
    {
        public PopToPresentationHint() : base(typeof(TViewModel))
        {
        }

        /// <summary>
        /// Returns the same type the base stores, because the constructor passes typeof(TViewModel)
        /// to it.
        /// </summary>
        public Type GetViewModelType()
        {
            return typeof (TViewModel);
        }
    }
}
