using UnityEngine;

/// <summary>
/// AR object: like OnClickTest it orbits the camera along a random axis, and it grows to a random scale between
/// mScaleMin and mScaleMax.
/// </summary>
public class MarkerBehaviourAR : MonoBehaviour
{
    public float mScaleMax = 2f;
    public float mScaleMin = 1f;
    public float mOrbitMaxSpeed = 30f;
    public float mGrowingSpeed = 10f;
    private Transform mOrbitAnchor;
    private Vector3 mOrbitDirection;
    private float mOrbitSpeed;
    private Vector3 mCubeMaxScale;
    private bool mIsCubeScaled = false;

    /// <summary>
    /// Picks the orbit axis, the orbit speed (up to mOrbitMaxSpeed) and the scale to grow to.
    /// </summary>
    public void CubeSettings()
    {
        mOrbitAnchor = Camera.main.transform;
        mOrbitDirection = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        mOrbitSpeed = Random.Range(0f, mOrbitMaxSpeed);
        float scale = Random.Range(mScaleMin, mScaleMax);
        mCubeMaxScale = new Vector3(scale, scale, scale);
        mIsCubeScaled = false;
    }

    void Update()
    {
        RotateObject();
        if (!mIsCubeScaled)
        {
            ScaleObject();
        }
    }

    void RotateObject()
    {
        transform.RotateAround(mOrbitAnchor.position, mOrbitDirection, mOrbitSpeed * Time.deltaTime);
        transform.Rotate(-mOrbitDirection * 30 * Time.deltaTime);
    }

    void ScaleObject()
    {
        transform.localScale = Vector3.MoveTowards(transform.localScale, mCubeMaxScale, mGrowingSpeed * Time.deltaTime);
        mIsCubeScaled = transform.localScale == mCubeMaxScale;
    }
}
