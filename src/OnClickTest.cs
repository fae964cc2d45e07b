/*
 * Keeps a collectible object orbiting the main camera and collects it when clicked. Start picks a
 * random axis once. Each frame the object circles the camera position at 15 degrees a second and
 * spins about the reversed axis at 30 degrees a second, and Escape in scene 2 returns to scene 1.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class OnClickTest : MonoBehaviour
{
    public float mGrowingSpeed = 10f;
    private Transform mOrbitAnchor;
    private Vector3 mOrbitDirection;
    private Vector3 mCubeMaxScale;
    private bool mIsCubeScaled = false;

    void Start()
    {
        mOrbitAnchor = Camera.main.transform;
        float x = Random.Range(-1f, 1f);
        float y = Random.Range(-1f, 1f);
        float z = Random.Range(-1f, 1f);
        mOrbitDirection = new Vector3(x, y, z);

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("activeScene") == 2)
        {
            PlayerPrefs.SetInt("activeScene", 1);

            LoadingScreenManager.LoadScene(1);
        }
        RotateObject();

        Debug.Log((gameObject.GetComponent<CapsuleCollider>() == null));
    }
    void RotateObject()
    {
        transform.RotateAround(mOrbitAnchor.position, mOrbitDirection, 15 * Time.deltaTime);
        transform.Rotate(-mOrbitDirection * 30 * Time.deltaTime);
    }

    /// <summary>
    /// A click hides the object, calls Prijenos.CollectItem and GetMyScore, drops markerID and sets
    /// itemCollected for the next scene.
    /// </summary>
    void OnMouseDown()
    {
        gameObject.SetActive(false);
        
        Prijenos prijenos = new Prijenos();
        prijenos.CollectItem();
        prijenos.GetMyScore();
        PlayerPrefs.DeleteKey("markerID");
        PlayerPrefs.SetInt("itemCollected", 1);
    }
}
