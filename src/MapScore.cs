/*
 * On Awake, shows the stored ukupnaPozicija prefixed with '#' and ukupniRezultat from PlayerPrefs;
 * missing keys show 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScore : MonoBehaviour
{
    public Text pozicijaText;
    public Text PoeniText;
    public Text najbliziTrofej;

    void Awake()
    {
        pozicijaText.text = "#" + PlayerPrefs.GetInt("ukupnaPozicija").ToString();
        PoeniText.text = PlayerPrefs.GetInt("ukupniRezultat").ToString();
    }

}
