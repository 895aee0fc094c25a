/*
 * Carries three visibility flags for the snooze, skip and charge actions as an MvvmCross messenger
 * message tagged with its sender; receivers read them through settable properties.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace HealthBattery.Core
{
	public class ActionsStatusMessage:MvxMessage
	{

        public ActionsStatusMessage(object sender,bool isSnoozeVisible,bool isSkipVisible,bool isChargeVisible):
			base(sender)
		{
            IsSnoozeVisible =isSnoozeVisible;
            IsSkipVisible = isSkipVisible;
            IsChargeVisible = isChargeVisible;
		}

        public bool IsSnoozeVisible {set;get;}
        public bool IsSkipVisible { set; get; }
        public bool IsChargeVisible { set; get; }
	}
}
