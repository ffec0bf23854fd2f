// Stand-in for Firebase Analytics: each logged event is written to the console; there is no
// analytics service.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => System.Console.WriteLine("Firebase event: " + name);
    }
}
