/*
 * Backs one day in a weekly schedule picker and keeps the chosen days in AppSettings as an array
 * of flags indexed by day. Each toggle writes the whole array back through
 * DayOfWeekScheduleHelper, then calls InitScheduler so the scheduler picks up the change.
 * GetDaysOfWeek fills checkbox view models from the stored flags and uses the default days when
 * none are stored.
 */
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using HealthBattery.Core.Resources;
using System.Windows.Input;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace HealthBattery.Core
{
	public class DayOfWeekViewModel :BaseViewModel
	{
		private bool _isChecked;
		private DayOfWeekScheduleHelper _scheduleHelper;
		private ISchedulerService _schedulerService;

		public string Day { get; set; }
		public bool IsChecked
		{
			get {return _isChecked;}
			// ImagePath is derived from IsChecked, so its change is raised here too.
			set {_isChecked = value; RaisePropertyChanged(()=>IsChecked); RaisePropertyChanged(()=>ImagePath);}
		}
		public DayOfWeeks DayId { get; set; }

		public DayOfWeekViewModel()
		{
			_scheduleHelper = new DayOfWeekScheduleHelper();
			Mvx.TryResolve<ISchedulerService>(out _schedulerService);
		}

		private CMvxCommand _isCheckedCommand;
		[JsonIgnore]
		public ICommand IsCheckedCommand
		{
			get
			{
				// Writes IsChecked as it already stands, so the bound control must have changed it
				// first; the iOS command below flips it itself.
				_isCheckedCommand = _isCheckedCommand ?? new CMvxCommand(() => 
				{
					_scheduleHelper.SetDaysOfWeek(DayId, IsChecked);
					_schedulerService.InitScheduler();
				}
                    , CanExecuteCommand);
				return _isCheckedCommand;
			}
		}

		private CMvxCommand _isCheckediOSCommand;
		[JsonIgnore]
		public ICommand IsCheckediOSCommand
		{
			get
			{
				_isCheckediOSCommand = _isCheckediOSCommand ?? new CMvxCommand(() =>
				{
                    IsChecked = !IsChecked;
					_scheduleHelper.SetDaysOfWeek(DayId, IsChecked);
					_schedulerService.InitScheduler();
				}
                    , CanExecuteCommand);
				return _isCheckediOSCommand;
			}
		}

		public string ImagePath
		{
			get
			{
				return IsChecked ? AppRes.Images.GoalMultiCheck : AppRes.Images.GoalMultiUncheck;
			}
		}
	}

	public class DayOfWeekScheduleHelper
	{
		protected AppSettings AppSettings;

		public DayOfWeekScheduleHelper()
		{
			Mvx.TryResolve<AppSettings>(out AppSettings);
		}

		public ObservableCollection<DayOfWeekViewModel> GetDaysOfWeek(ObservableCollection<DayOfWeekViewModel> values)
		{
			var daysOfWeek = AppSettings.GetDoWs() ?? AppSettings.DEFAULT_AUTO_START_DAYS;
			// Entry i of values receives flag i, so values must hold at least as many items as
			// there are flags, in day order.
			for (var i = 0; i < daysOfWeek.Count();i++)
			{
				values[i].IsChecked = daysOfWeek[i];
			}

			return values;
		}

		public void SetDaysOfWeek(DayOfWeeks idChanged, bool value)
		{
			var daysOfWeek = AppSettings.GetDoWs() ?? AppSettings.DEFAULT_AUTO_START_DAYS;
			daysOfWeek[(int)idChanged] = value;
			AppSettings.SetDoWs(daysOfWeek);
		}
	}
}
