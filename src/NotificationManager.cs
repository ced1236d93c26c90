using Notifications;

/// <summary>
/// Registers the game with the device's notification service.
/// </summary>
public class NotificationManager
{
    private static NotificationManager mInstance = null;

    private NotificationManager()
    {
    }

    /// <summary>
    /// Creates the instance at launch.
    /// </summary>
    public static void Init()
    {
        GetInstance();
    }

    public static NotificationManager GetInstance()
    {
        if (null == mInstance)
        {
            mInstance = new NotificationManager();
        }
        return mInstance;
    }

    public void Register()
    {
        DeviceNotificationService.RegisterForNotifications();
    }
}
