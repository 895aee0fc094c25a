/*
 * Contract for sending battery-empty and battery-full notifications and for scheduling or
 * cancelling the empty-battery one.
 */
namespace HealthBattery.Core
{
    public interface INotificationService
    {
        void SendOnBatteryEmptyNotification();
        void SendOnBatteryFullNotification();
        void ScheduleEmptyBatteryNotification();
        void CancelEmptyBatteryNotification();
    }
}
