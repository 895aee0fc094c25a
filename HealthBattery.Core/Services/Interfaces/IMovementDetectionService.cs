/*
 * Contract for a movement detection service that starts and stops and reports whether the battery
 * is empty. It also applies the skip, snooze and instant full charge actions, sets which actions
 * are visible, and tracks snooze waiting state.
 */
namespace HealthBattery.Core.Services.Interfaces
{
	public interface IMovementDetectionService
	{
		bool IsServiceRunning();
		bool IsBatteryEmpty();
		void Start();
		void Stop();
        void Skip();
        void Snooze();
        void InstantFullCharge();
        void SetActionsStatus(bool isSnoozeVisible, bool isSkipVisible, bool isChargeVisible);
        void ReInit();
        bool IsWaitingForSnoozeNotification();
        void SetWaitingForSnoozeNotification(bool isWaiting);
        bool IsSnoozeReady();
	}
  
}
