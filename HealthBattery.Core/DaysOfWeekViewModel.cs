/*
 * Exposes a bindable list of seven day entries, seeded with Monday to Friday checked and the
 * weekend unchecked. That list is then passed through a schedule helper, and its result replaces
 * the list.
 */
using Cirrious.MvvmCross.ViewModels;
using System.Collections.ObjectModel;

namespace HealthBattery.Core
{
	public class DaysOfWeekViewModel : SecondaryNavigationViewModel
	{
		public ObservableCollection<DayOfWeekViewModel> Source {
			get { return _source; }
			set {
				// A null assignment becomes an empty collection, so bindings never receive null,
				// and the change notification is raised in both cases.
				if (value == null)
					_source = new ObservableCollection<DayOfWeekViewModel> ();
				else
					_source = value;

				RaisePropertyChanged (() => Source);
			}
		}

        private DayOfWeekScheduleHelper _scheduleHelper;

		private ObservableCollection<DayOfWeekViewModel> _source = new ObservableCollection<DayOfWeekViewModel>();

		public DaysOfWeekViewModel ()
		{
            _source = new ObservableCollection<DayOfWeekViewModel>()
            {

                new DayOfWeekViewModel() { Day = "Monday", IsChecked = true, DayId = DayOfWeeks.Monday },
                new DayOfWeekViewModel() { Day = "Tuesday", IsChecked = true, DayId = DayOfWeeks.Tuesday },
                new DayOfWeekViewModel() { Day = "Wednesday", IsChecked = true, DayId = DayOfWeeks.Wednesday },
                new DayOfWeekViewModel() { Day = "Thursday", IsChecked = true, DayId = DayOfWeeks.Thursday },
                new DayOfWeekViewModel() { Day = "Friday", IsChecked = true, DayId = DayOfWeeks.Friday },
                new DayOfWeekViewModel() { Day = "Saturday", IsChecked = false, DayId = DayOfWeeks.Saturday },
                new DayOfWeekViewModel() { Day = "Sunday", IsChecked = false, DayId = DayOfWeeks.Sunday }

            };

            _scheduleHelper = new DayOfWeekScheduleHelper();
            // The helper's return value becomes the list. The field is set directly, so no change
            // notification fires during construction.
            _source=_scheduleHelper.GetDaysOfWeek(_source);
        
		}

	}
}
