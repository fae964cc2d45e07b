using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testInstanciraja : MonoBehaviour
{

    GameObject Marker;
    // Start is called before the first frame update
    void Start() {

        StartCoroutine(SacekajDaSeSkine());
    }

    // Update is called once per frame
    void Update() {

    }

    IEnumerator SacekajDaSeSkine() {

        // Spawning waits 10 seconds after Start.
        yield return new WaitForSeconds(10);

        // The item name comes from the "tamno" preference, but the material lookup uses the
        // literal name "tamno".
        Marker = Postavi(PlayerPrefs.GetString("tamno"));
        if (Marker == null) {
            yield break;
        }
        Marker.GetComponent<MeshRenderer>().material = PostaviMat("tamno");
        // The instance made by Postavi is placed within 4 units of this object's position.
        Marker.transform.position = Random.insideUnitSphere * 4 + transform.position;
    }

    /// <summary>
    /// Returns a new instance of the first non-null item whose name matches, or null if none does.
    /// </summary>
    private GameObject Postavi(string name) {

        foreach (GameObject item in AssetManager.instance.listaItema) {

            if (item != null && item.name == name) {
                
                return Instantiate(item);
            }
            
        }
        return null;

    }

    private Material PostaviMat(string name) {
        foreach (Material mat in AssetManager.instance.listaMateriala) {
            if (mat.name == name) {
                return mat;
            }
            
        }
        return null;
    }

}
