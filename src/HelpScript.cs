/*
 * Toggles a help panel and swaps between two language sets of UI objects by deactivating one array
 * and activating the other.
 */
using UnityEngine;

public class HelpScript : MonoBehaviour {
	
	private bool openHelp;
	
	public GameObject helpPanel;
	public GameObject[] englishVersion;
	public GameObject[] bosnianVersion;
	
	public void ToggleHelp(){
		// Starts from false, so the first call activates the panel whatever its initial scene
		// state.
		helpPanel.SetActive(!openHelp);
		openHelp = !openHelp;
	}

	public void TranslateBosnian(){
		foreach (GameObject obj in englishVersion){
			obj.SetActive(false);
		}
		foreach (GameObject obj in bosnianVersion){
			obj.SetActive(true);
		}
	}
	
	public void TranslateEnglish(){
		foreach (GameObject obj in bosnianVersion){
			obj.SetActive(false);
		}
		foreach (GameObject obj in englishVersion){
			obj.SetActive(true);
		}
	}
}
