/*
 * Wraps delegates as MvvmCross commands whose availability check depends on the running platform.
 * CanExecute consults the supplied predicate only when AppRes.Platform is iOS; on Anroid and on
 * any other platform it returns true. Execute runs the action only after its own CanExecute
 * returns true. The parameterless overloads pass null through the object overloads. Before calling
 * either delegate, the generic form converts the incoming object to T: int goes through
 * Convert.ToInt32, and every other T takes a direct cast.
 */
using Cirrious.MvvmCross.ViewModels;
using System;
using HealthBattery.Core.Resources;

namespace HealthBattery.Core
{
    /// <summary>
    /// Command without a typed argument: the object parameter of the ICommand members is accepted
    /// and ignored.
    /// </summary>
    public class CMvxCommand : MvxCommandBase, IMvxCommand
    {
        private Action _execute;
        private Func<bool> _canExecute;

        public CMvxCommand(Action execute)
            : this(execute, null)
        {
        }

        public CMvxCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            switch (AppRes.Platform)
            {
                case PlatformType.Anroid:
                    return true;
                case PlatformType.iOS:
                    // A null predicate counts as always executable.
                    return (_canExecute == null || _canExecute());
                default:
                    return true;
            }
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }
        public void Execute()
        {
            Execute(null);
        }
    }

    public class CMvxCommand<T> : MvxCommandBase, IMvxCommand
    {
        private Action<T> _execute;
        private Func<T, bool> _canExecute;

        public CMvxCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public CMvxCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            switch (AppRes.Platform)
            {
                case PlatformType.Anroid:
                    return true;
                case PlatformType.iOS:
                    // The parameter is turned into T as Execute does, so an int check gets the
                    // converted number.
                    return (_canExecute == null || _canExecute(typeof(T) == typeof(int) ? (T)(object)Convert.ToInt32(parameter) : (T)parameter));
                default:
                    return true;
            }
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }



        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                // Convert.ToInt32 lets an int command take a boxed number or numeric text, so "5"
                // becomes 5 and null becomes 0. For any other value type the parameter must
                // already be a boxed T, because unboxing null or a different type throws.
                if (typeof(T) == typeof(int))
                {
                    _execute((T)(object)Convert.ToInt32(parameter));
                    return;
                }
                _execute((T)parameter);
            }
        }
        public void Execute()
        {
            Execute(null);
        }
    }
}
