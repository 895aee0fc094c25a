/*
 * Messenger message that carries one battery level, as a double, from a sender to its subscribers.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace HealthBattery.Core
{
	public class BatteryLevelMessage : MvxMessage
	{
		
		public BatteryLevelMessage(object sender, double lvl ) : base(sender)
		{
			this.BatteryLevel = lvl;
		}

		public double BatteryLevel { get; private set; }
	}
}
