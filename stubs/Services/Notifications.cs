// Stand-in for the device's notification service behind NotificationManager: it records a registration.
namespace Notifications
{
    public static class DeviceNotificationService
    {
        public static int Registrations { get; private set; }

        public static void RegisterForNotifications()
        {
            Registrations++;
            System.Console.WriteLine("Notifications: registered");
        }
    }
}
