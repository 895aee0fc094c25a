/*
 * Base view model whose can-execute predicates always return true, so any command built from them
 * is always enabled.
 */
using Cirrious.MvvmCross.ViewModels;
using System;

namespace HealthBattery.Core
{
    public class BaseViewModel : MvxViewModel
    {
        protected Func<bool> CanExecuteCommand
        {
            get
            {
                return () =>
                {
                    return true;
                };
            }
        }

        protected Func<T, bool> CanExecuteMvxCommand<T>()
        {
            return (model) =>
            {
                return true;
            };
        }
    }
}
