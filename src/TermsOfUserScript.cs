/*
 * Opens the terms-of-use web page in the default browser.
 */
using UnityEngine;

public class TermsOfUserScript : MonoBehaviour
{
    public void RedirectTermsOfUse()
    {
        Application.OpenURL("http://www.gamesite.example/terms");
    }
}
