using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one leaderboard row's texts; nothing here sets their content.
/// </summary>
public class RankRowScript : MonoBehaviour
{
    public Text Ime;
    public Text Score;
    public Text Pozicija;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
}
