/*
 * Collects an item when a touch lands on it, and handles Escape to leave scene 2 and return to
 * scene 1.
 */
using UnityEngine;

public class onARMarkerClick : MonoBehaviour
{
    void Update()
    {
        Debug.Log("radi---------------------");
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                RaycastHit Hit;
                Ray Ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                // The ray is cast up to 100 units. The hit counts when it lies within 0.95 of this
                // object's position on x and y, ignoring z, whichever collider was hit.
                if (Physics.Raycast(Ray, out Hit, 100) && System.Math.Abs(Hit.point.x-this.transform.position.x)<0.95f && System.Math.Abs(Hit.point.y - this.transform.position.y)<0.95f)
                {
                    Prijenos prijenos = new Prijenos();
                    prijenos.CollectItem();
                    prijenos.GetMyScore();
                    PlayerPrefs.SetInt("itemCollected", 1);
                    // A collecting touch goes on to scene 2, which shows the collected item's points.
                    PlayerPrefs.SetInt("activeScene", 2);
                    LoadingScreenManager.LoadScene(2);
                }
            }

        }
        // Escape on scene 2 returns to scene 1 and deletes the stored markerID.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("activeScene") == 2)
        {
            PlayerPrefs.SetInt("activeScene", 1);
            LoadingScreenManager.LoadScene(1);

            Debug.Log("HERE I AM AR MARKER CLICKED:" + PlayerPrefs.GetInt("markerID"));            
            PlayerPrefs.DeleteKey("markerID");
        }
    }
}
