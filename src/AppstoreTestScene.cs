/*
 * Handles a UI button by name: "ViewApp" opens the Android app ID in the store outside the Editor,
 * and only logs inside it.
 */
using UnityEngine;

public class AppstoreTestScene : MonoBehaviour
{
    public string m_appID_IOS = "000000000";
    public string m_appID_Android = "com.example.app";

    public void OnButtonClick(string buttonName)
    {
        if (buttonName == "ViewApp")
        {
            if (!Application.isEditor)
            {
                Singleton<AppstoreHandler>.Instance.openAppInStore(m_appID_Android);
                return;
            }
            Debug.Log("AppstoreTestScene:: Cannot view app in Editor.");
        }
    }
}
