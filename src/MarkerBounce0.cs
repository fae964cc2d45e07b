using UnityEngine;

/// <summary>
/// Added to a map marker near the player: the marker bounces above its place until the component is removed.
/// </summary>
public class MarkerBounce0 : MonoBehaviour
{
    public float visina = 10f;
    public float brzina = 4f;
    private Vector3 pocetnaPozicija;

    void Start()
    {
        pocetnaPozicija = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = pocetnaPozicija + Vector3.up * visina * Mathf.Abs(Mathf.Sin(Time.time * brzina));
    }
}
