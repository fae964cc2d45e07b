// Stand-in for the Online Maps renderer: a map view with a centre and a zoom, 3D markers placed on it, the
// tiles-loaded event and the XML node wrapper. No tiles are drawn.
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class OnlineMaps : MonoBehaviour
{
    public static OnlineMaps instance;
    public int zoom = 17;
    public int width = 1024;
    public int height = 1024;

    private double longitude, latitude;
    private bool redraw;

    public Vector2 position => new Vector2((float)longitude, (float)latitude);

    private void Awake()
    {
        instance = this;
    }

    public void SetPosition(double lng, double lat)
    {
        longitude = lng;
        latitude = lat;
        redraw = true;
    }

    // Web Mercator pixel of a place at the map's zoom.
    internal void ToPixel(double lng, double lat, out double px, out double py)
    {
        double size = 256 * Math.Pow(2, zoom), s = Math.Sin(lat * Math.PI / 180);
        px = (lng + 180) / 360 * size;
        py = (0.5 - Math.Log((1 + s) / (1 - s)) / (4 * Math.PI)) * size;
    }

    private void Corner(int side, out double lng, out double lat)
    {
        double size = 256 * Math.Pow(2, zoom);
        ToPixel(longitude, latitude, out double px, out double py);
        px += side * width / 2.0;
        py += side * height / 2.0;
        lng = px / size * 360 - 180;
        lat = 90 - 360 * Math.Atan(Math.Exp((py / size - 0.5) * 2 * Math.PI)) / Math.PI;
    }

    public void GetTopLeftPosition(out double lng, out double lat) => Corner(-1, out lng, out lat);

    public void GetBottomRightPosition(out double lng, out double lat) => Corner(1, out lng, out lat);

    // The map is drawn at its new position: markers move, and the tiles count as loaded.
    private void Update()
    {
        if (!redraw) return;
        redraw = false;
        OnlineMapsControlBase3D.instance?.UpdateControl();
        OnlineMapsTile.OnAllTilesLoaded?.Invoke();
    }
}

public class OnlineMapsTile
{
    public static Action OnAllTilesLoaded;
}

public class OnlineMapsControlBase3D : MonoBehaviour
{
    public static OnlineMapsControlBase3D instance;
    public List<OnlineMapsMarker3D> markers3D = new List<OnlineMapsMarker3D>();

    private void Awake()
    {
        instance = this;
    }

    public OnlineMapsMarker3D AddMarker3D(Vector2 markerPosition, GameObject prefab)
    {
        var marker = new OnlineMapsMarker3D { instance = Instantiate(prefab, transform) };
        marker.SetPosition(markerPosition.x, markerPosition.y);
        marker.instance.AddComponent<OnlineMapsMarkerTap>().marker = marker;
        markers3D.Add(marker);
        return marker;
    }

    public void RemoveAllMarker3D()
    {
        foreach (OnlineMapsMarker3D marker in markers3D) Destroy(marker.instance);
        markers3D.Clear();
    }

    // Places each marker's object on the map from its longitude and latitude; one pixel is one unit.
    public void UpdateControl()
    {
        OnlineMaps map = OnlineMaps.instance;
        map.ToPixel(map.position.x, map.position.y, out double cx, out double cy);
        foreach (OnlineMapsMarker3D marker in markers3D)
        {
            if (marker.instance == null) continue;
            marker.GetPosition(out double lng, out double lat);
            map.ToPixel(lng, lat, out double px, out double py);
            float x = (float)(px - cx), z = (float)(cy - py);
            marker.instance.SetActive(marker.enabled && Math.Abs(x) < map.width / 2 && Math.Abs(z) < map.height / 2);
            marker.instance.transform.localPosition = new Vector3(x, marker.altitude, z);
            marker.instance.transform.localScale = Vector3.one * marker.scale;
        }
    }
}

public class OnlineMapsMarkerBase
{
    public Vector2 position;
    public float scale = 1;
    public bool enabled = true;
    public object customData;
    public Action<OnlineMapsMarkerBase> OnClick;
    public Action<OnlineMapsMarkerBase> OnPress;

    public void SetPosition(double lng, double lat) => position = new Vector2((float)lng, (float)lat);

    public void GetPosition(out double lng, out double lat)
    {
        lng = position.x;
        lat = position.y;
    }
}

public class OnlineMapsMarker3D : OnlineMapsMarkerBase
{
    public float altitude;
    public bool inited;
    public GameObject instance;
}

// On a marker's object: a tap raises the marker's OnPress, then its OnClick.
public class OnlineMapsMarkerTap : MonoBehaviour
{
    public OnlineMapsMarker3D marker;

    private void OnMouseDown()
    {
        marker.OnPress?.Invoke(marker);
        marker.OnClick?.Invoke(marker);
    }
}

public class OnlineMapsXML
{
    public XmlElement element { get; }
    public bool isNull => element == null;

    public OnlineMapsXML()
    {
    }

    public OnlineMapsXML(XmlElement element)
    {
        this.element = element;
    }
}
