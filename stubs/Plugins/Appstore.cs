// Stand-in for the app-store plug-in: Singleton<T>.Instance and AppstoreHandler.openAppInStore.
using UnityEngine;

public static class Singleton<T> where T : MonoBehaviour
{
    private static T instance;

    // The one instance of the component, made on first use and kept across scene loads.
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject(typeof(T).Name);
                Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}

public class AppstoreHandler : MonoBehaviour
{
    public void openAppInStore(string appID)
    {
        Application.OpenURL("market://details?id=" + appID);
    }
}
