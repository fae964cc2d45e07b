/*
 * Orbits the camera around the player with a one-finger drag, and quits on Escape when the stored
 * activeScene is 1. A touch start records the start point and the current angles. Each move turns
 * the offset since that start into yaw about world up and pitch about the camera's right axis.
 */
using UnityEngine;

public class MapRotate : MonoBehaviour
{
    public GameObject player;
    public Camera main;
    private float xAngle;
    private float yAngle;
    private float xAngTemp;
    private float yAngTemp;
    private Vector3 firstpoint;
    private Vector3 secondpoint;
    private float rotSpeed = 60;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                firstpoint = Input.GetTouch(0).position;
                xAngTemp = xAngle;
                yAngTemp = yAngle;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                secondpoint = Input.GetTouch(0).position;

                // Every Moved frame re-applies the full offset since touch start, scaled by frame
                // time; a full-width drag gives 180 before scaling.
                xAngle = (xAngTemp + 
                    (secondpoint.x - firstpoint.x) * 180.0f / Screen.width) * 
                    rotSpeed * Time.smoothDeltaTime * Mathf.Deg2Rad;
                yAngle = (yAngTemp - 
                    (secondpoint.y - firstpoint.y) * 90.0f / Screen.height) * 2.5f *
                    rotSpeed * Time.smoothDeltaTime * Mathf.Deg2Rad;
                
                main.transform.RotateAround(player.transform.position, Vector3.up, xAngle);
 
                main.transform.RotateAround(player.transform.position, main.transform.right, yAngle); 
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("activeScene") == 1)
        {
            Application.Quit();
        }
    }
}
