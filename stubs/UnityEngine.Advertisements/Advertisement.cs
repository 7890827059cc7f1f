// Stand-in for Unity Ads (no ad network): never ready unless a test says so; Show answers the result a test set.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool Ready;
        public static ShowResult NextResult = ShowResult.Failed;

        public static bool IsReady(string zoneId = null)
        {
            return Ready;
        }

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            Debug.Log("Advertisement.Show " + (zoneId ?? "default") + " -> " + NextResult);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(NextResult);
            }
        }
    }
}
