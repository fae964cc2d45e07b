// Stand-in for the Facebook SDK for Unity (a sign-in service): a session that the host opens with a Facebook
// token, and FB.LogOut, which ends it.
namespace Facebook.Unity
{
    public static class FB
    {
        public static string accessToken;

        public static void LogOut()
        {
            accessToken = null;
            UnityEngine.Debug.Log("FB.LogOut");
        }
    }
}
