/*
 * Shows a live device camera feed as the background of a RawImage. Start keeps the last
 * front-facing camera it finds and plays it at the requested screen size. Without such a camera,
 * camAvailable stays false and Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class PhoneCamera : MonoBehaviour
{
    private bool camAvailable;
    private WebCamTexture backCam;
    private Texture defaultBackgorund;

    public RawImage backgorund;
    public AspectRatioFitter fit;

    // Start is called before the first frame update
    void Start()
    {
        defaultBackgorund = backgorund.texture;

        WebCamDevice[] devices = WebCamTexture.devices;

        if (devices.Length == 0)
        {
            Debug.Log("No camera detected");
            camAvailable = false;
            return;
        }

        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing)
            {
                // The requested size is the screen's, and each later front-facing match overwrites
                // the earlier one.
                backCam = new WebCamTexture(devices[i].name, Screen.width, Screen.height);
            }
        }

        if (backCam == null)
        {
            return;
        }

        backCam.Play();
        backgorund.texture = backCam;

        camAvailable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!camAvailable)
        {
            return;
        }
        // The aspect fit follows the feed, so 1280 by 720 gives 1.78. The image is flipped when
        // the feed is mirrored and turned by the negative rotation angle, so a feed rotated 90
        // degrees is shown upright.
        float ratio = (float)backCam.width / (float)backCam.height;
        fit.aspectRatio = ratio;

        float scaleY = backCam.videoVerticallyMirrored ? -1f : 1f;
        backgorund.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

        int orient = -backCam.videoRotationAngle;
        backgorund.rectTransform.localEulerAngles = new Vector3(0,0,orient);
    }
}
