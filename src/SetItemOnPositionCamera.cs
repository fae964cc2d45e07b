/*
 * Start looks in AssetManager.publicModeli for the model named by the "markerName" pref. After a
 * 2.5 second delay, a copy of it is placed in front of the main camera, with its material and a
 * capsule collider. Update waits for the "itemCollected" pref and then, once only, fades in the
 * points image and hides the back button and the copy. nastaviSaIgrom clears that pref and loads
 * scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class SetItemOnPositionCamera : MonoBehaviour {

    private GameObject Marker;

    public Button backButton;
    public Text error;
    public Image bodoviImage;
    public Image cameraPermission;
    /// <summary>
    /// Set by Update the first time it handles "itemCollected", so that block runs only once.
    /// </summary>
    bool prvi = false;
    /// <summary>
    /// Each fade lasts this many seconds.
    /// </summary>
    private float fadeDuration = 0.5f; //Controls the duration of the fade-in and fade-out, in seconds.

    GameObject cube;

    void Start() {

        foreach (Object c in AssetManager.publicModeli) {
            Debug.Log(c);
            
            if (c.name == PlayerPrefs.GetString("markerName")) {
                Marker = c as GameObject;
            }
        }



        StartCoroutine(PostaviItem());

    }

    IEnumerator PostaviItem() {

        yield return new WaitForSeconds(2.5f);
        SetObjectOnRandomPositon();

    }


    void SetObjectOnRandomPositon() {


        // Moves the source model to within 7 units of the point 35 units along the camera's
        // forward axis. The copy below then takes that position and rotation.
        Marker.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 35.0f + Random.insideUnitSphere * 7;
        cube = Instantiate(Marker, Marker.transform.position, Marker.transform.rotation);

        cube.SetActive(true);
        cube.GetComponent<MeshRenderer>().material = PostaviMat(PlayerPrefs.GetString("markerName"));
        cube.AddComponent<CapsuleCollider>();
        cube.GetComponent<CapsuleCollider>().radius = 0.03f;
        cube.GetComponent<CapsuleCollider>().height = 0.12f;
        // A direction of 2 runs the capsule's length along the copy's local Z axis.
        cube.GetComponent<CapsuleCollider>().direction = 2;
        cube.AddComponent<OnClickTest>();
        // Only the source model is hidden. The copy made above stays active.
        Marker.SetActive(false);

    }

    private void Update() {

        if (PlayerPrefs.HasKey("itemCollected") && !prvi==true) {
            prvi = true;
            // Alpha is set to zero before activation, so the cross-fade starts from fully
            // transparent.
            bodoviImage.canvasRenderer.SetAlpha(0.0f); //Make everything transparent
            bodoviImage.gameObject.SetActive(true);
            backButton.gameObject.SetActive(false);
            FadeIn();
            // A flag left from an earlier run can be read before the delayed spawn has made cube.
            if (cube != null) {
                cube.SetActive(false);
            }
        }
    }

    private GameObject Postavi(string name) {

        foreach (GameObject item in AssetManager.instance.listaItema) {

            if (item != null && item.name == name) {
                return Instantiate(item);
            }

        }
        return null;

    }

    /// <summary>
    /// Returns the first material whose name matches exactly, or null if none does.
    /// </summary>
    private Material PostaviMat(string name) {
        foreach (Material mat in AssetManager.instance.listaMateriala) {
            if (mat.name == name) {
                return mat;
            }

        }
        return null;
    }

    void FadeIn() {
        // With ignoreTimeScale true, the fade still runs while the time scale is zero.
        bodoviImage.CrossFadeAlpha(1, fadeDuration, true);
    }
    void FadeOut() {
        bodoviImage.CrossFadeAlpha(0, fadeDuration, true);
    }

    public void nastaviSaIgrom() {
        // The pref is cleared first, so a later load of this scene does not show the points image
        // at once.
        PlayerPrefs.DeleteKey("itemCollected");
        PlayerPrefs.SetInt("activeScene", 1);
        LoadingScreenManager.LoadScene(1);
    }
}
