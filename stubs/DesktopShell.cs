// Stand-in for the phone's shell: the web browser, e-mail, sharing, the store's pages and the
// vibration motor. Nothing is opened or started; each hook prints what was asked on standard
// output, so a run shows it was reached.
using System;

namespace ALDARO.Stubs
{
    /// <summary>
    /// Prints each request to open another program or use a device.
    /// </summary>
    public static class DesktopShell
    {
        public static void OpenWebsite(string uri)
        {
            Console.WriteLine("[shell] open website: " + uri);
        }

        public static void OpenEmail(string to, string subject, string body)
        {
            Console.WriteLine("[shell] open e-mail to " + to + ", subject \"" + subject + "\", body:" + Environment.NewLine + body);
        }

        public static void OpenSharing(string status)
        {
            Console.WriteLine("[shell] share: " + status);
        }

        public static void OpenMarketReview()
        {
            Console.WriteLine("[shell] open store review page");
        }

        public static void OpenMarketPage(string page)
        {
            Console.WriteLine("[shell] open store page: " + page);
        }

        public static void Vibrate(TimeSpan duration)
        {
            Console.WriteLine("[shell] vibrate for " + duration.TotalMilliseconds + " ms");
        }

        public static void StopVibration()
        {
            Console.WriteLine("[shell] stop vibration");
        }
    }
}
