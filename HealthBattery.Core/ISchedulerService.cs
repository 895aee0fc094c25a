/*
 * Contract for initialising a scheduler, scheduling weekly auto start and stop notifications, and
 * cancelling all of them.
 */
namespace HealthBattery.Core
{
    public interface ISchedulerService
    {
        void InitScheduler();
        void ScheduleAutoStartWeekNotifications();
        void ScheduleAutoStopWeekNotifications();
        void CancelAllSchedulerServiceNotifications();
    }

}
