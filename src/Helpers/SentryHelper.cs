namespace Movieverse;

public class SentryHelper
{
    public static void Send(Action action)
    {
        try
        {
            Task.Run(() =>
            {
#if __ANDROID__
                if (Microsoft.Maui.Devices.DeviceInfo.Current.Name == "sdk_gphone64_x86_64" ||
                    Microsoft.Maui.Devices.DeviceInfo.Current.Name == "EB2103" ||
                    Microsoft.Maui.Devices.DeviceInfo.Current.Name == "AC2001" ||
                    Microsoft.Maui.Devices.DeviceInfo.Current.Name == "CPH2613")
                    return;
                try
                {
                    action.Invoke();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
#endif
            });
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    public static void SendException(Exception exception)
    {
        try
        {
            Task.Run(() =>
            {
                try
                {
                    Sentry.SentrySdk.CaptureException(exception);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            });
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }
}
