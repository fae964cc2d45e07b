/*
 * Shows the player's GPS position on an OnlineMaps map and places clickable 3D markers from a
 * server reply around it. Awake starts two coroutines in the same frame. StartLocation switches on
 * location services and sets locationStarted, which InitializeMap polls before it centres the map
 * and parses the marker JSON. Markers come from two sources: prefabs in Resources are placed at
 * once, and downloaded copies are added later, once AssetManager reports its items and materials
 * loaded. Update follows each new GPS fix and reloads markers after 50 m of travel, and a marker
 * click opens scene 2 only when the map centre is within 0.0003 degrees of the marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;



public class MarkerSpawnMap : MonoBehaviour
{
    /// <summary>
    /// Message area for short-lived errors while the map is in use; ShowMessage, OnMarkerClick and
    /// Update all write to it.
    /// </summary>
    [Header("Error visuals")]
    public Image errorImage;
    public Text error;
    /// <summary>
    /// Loading overlay. OnTilesDownloaded hides the canvas once all tiles are in, and an active
    /// errorImageLoading tells Update not to cover a loading error with its own GPS message.
    /// </summary>
    [Header("Loading Visuals")]
    public Canvas loadingCanvas;
    public Text loadingText;
    public Image errorImageLoading;
    public Text errorLoading;

    private OnlineMaps api;
    private OnlineMapsControlBase3D control;

    /// <summary>
    /// Latest GPS fix, written by InitializeMap and Update; Update compares each new fix with these
    /// to tell whether the player moved.
    /// </summary>
    private float lon;
    private float lat;
    /// <summary>
    /// Anchor fix for the 50 m reload check in Update; it is reset after each reload.
    /// </summary>
    private float firstLon;
    private float firstLat;
    /// <summary>
    /// locationStarted is set by StartLocation on success and polled by InitializeMap.
    /// mapInitialized is set once markers are placed and gates clearing prviUpdate.
    /// </summary>
    private bool locationStarted = false;
    private bool mapInitialized = false;

    /// <summary>
    /// Stays true until markers have been placed, so each Update before then re-records the first
    /// fix instead of applying the 50 m rule.
    /// </summary>
    private bool prviUpdate = true;
    public Text najbliziTrofejText;
    /// <summary>
    /// Earth's mean radius in kilometres; distancaIzmedju multiplies its result by 1000 to get
    /// metres.
    /// </summary>
    private const double RADIUS = 6371;

    /// <summary>
    /// Assigning OnAllTilesLoaded replaces any handler set before. InitializeMap reads no location
    /// data until StartLocation has set locationStarted.
    /// </summary>
    private void Awake()
    {
        loadingCanvas.gameObject.SetActive(true);
        loadingText.text = "";
        api = OnlineMaps.instance;
        control = OnlineMapsControlBase3D.instance;
        OnlineMapsTile.OnAllTilesLoaded = OnTilesDownloaded;

        StartCoroutine(StartLocation());
        StartCoroutine(InitializeMap());
    }

    public IEnumerator StartLocation()
    {
        loadingText.text = "Traženje lokacije...";
        if (!Input.location.isEnabledByUser)
        {
            errorImageLoading.gameObject.SetActive(true);
            errorLoading.text = "Molimo uključite GPS na Vašem uređaju.";
            yield break;
        }

        // Asks for 10 m accuracy and updates after 5 m of movement, then polls once a second for
        // at most 20 seconds.
        Input.location.Start(10, 5);
        int maxWait = 20;

        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            // The progress message first appears on the fourth poll, when maxWait has dropped to
            // 17, after three seconds of waiting.
            if (maxWait < 18)
            {
                errorImageLoading.gameObject.SetActive(true);
                errorLoading.text = "Uključivanje i traženje lokacije...";
            }
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        // maxWait reaches 0 only when all 20 polls ran while the service was still initializing,
        // so this branch is the timeout case.
        if (maxWait < 1)
        {
            errorImageLoading.gameObject.SetActive(true);
            errorLoading.text = "Došlo je do greške prilikom uključivanja GPS-a.";
            yield break;
        }

        if (Input.location.status == LocationServiceStatus.Failed)
        {
            errorImageLoading.gameObject.SetActive(true);
            errorLoading.text = "Došlo je do greške prilikom uključivanja GPS-a.";
            yield break;
        }
        else
        {
            // After initializing, any status other than Failed counts as success here.
            errorImageLoading.gameObject.SetActive(false);
            errorLoading.text = "";
            locationStarted = true;
        }
    }

    /// <summary>
    /// Marker entry parsed from the server JSON. Its name holds the model name that is used to find
    /// both the Resources prefab and the downloaded item and material.
    /// </summary>
    public class Marker { 
    
    public int id { get; set; }
    public float lon { get; set; }
    public float lat { get; set; }
    public int scoreValue { get; set; }
    public string title { get; set; }
    public string name { get; set; }

    public Marker(int id, float longitude, float latitude, int score, string title, string nameee)
    {
        this.id = id;
        this.lon = longitude;
        this.lat = latitude;
        this.scoreValue = score;
        this.name = nameee;
        this.title = title;
        }
    }
    /// <summary>
    /// Attached to each placed map marker as customData, so OnMarkerClick can read back the
    /// marker's id, score, title and model name; prefabScore holds the marker's scoreValue.
    /// </summary>
    public class MarkerCustomData
    {
        public int prefabScore { get; set; }
        public int id { get; set; }
        public string title { get; set; }
        public string name { get; set; }

        public MarkerCustomData(int id, int score, string title, string nameee)
        {
            this.prefabScore = score;
            this.title = title;
            this.id = id;
            this.name = nameee;
        }
    }
    public IEnumerator InitializeMap()
    {
        loadingText.text = "Učitavanje mape...";
        // Cleared at the start so that Update keeps treating frames as the first update until
        // markers are placed.
        mapInitialized = false;
        int wait = 0;

        // Polls every 0.1 s for up to 200 tries, about 20 seconds. Any count above 180 ends the
        // coroutine without loading markers.
        while (!locationStarted && wait < 200)
        {
            yield return new WaitForSeconds(0.1f);
            wait++;
        }

        if (wait > 180)
        {
            yield break;
        }

        List<Marker> listaMarkera = new List<Marker>();
        lon = Input.location.lastData.longitude;
        lat = Input.location.lastData.latitude;
        api.SetPosition(lon, lat);
        Prijenos prijenos = new Prijenos();
        string allMarkers = prijenos.GetMarkers(lon, lat, 140);
        // The raw marker reply is kept in PlayerPrefs under allMarkers, including the errorItems
        // reply.
        PlayerPrefs.SetString("allMarkers", allMarkers);
        JSONNode parsed = JSON.Parse(prijenos.GetNajbliziTrofej(lon, lat, 140));
        // The distance field is scaled by 1000 and truncated for display in metres, so 0.4237
        // becomes 423 m.
        najbliziTrofejText.text = ((int)((float)parsed["distance"]*1000)).ToString() + " m.";

        // On the errorItems reply, the markers already on the map are kept and none are added.
        if (allMarkers != "errorItems")
        {
            // Clearing first stops a reload from stacking a second set of markers on top of the
            // old ones.
            control.RemoveAllMarker3D();
            listaMarkera.Clear();

            JSONNode parse = JSON.Parse(allMarkers);
            for (int i = 0; i < parse.Count; i++)
            {
                // Each array element must carry id, lng, lat, scoreValue, title and model.name;
                // lng fills the lon field.
                listaMarkera.Add(new Marker((int)parse[i]["id"], (float)parse[i]["lng"], (float)parse[i]["lat"], (int)parse[i]["scoreValue"], (string)parse[i]["title"], (string)parse[i]["model"]["name"]));
            }
            Debug.Log(parse);
            // WaitToDownload carries on in later frames, so the Resources prefabs below are placed
            // first. The downloaded copies are added later, so a name found in both sources gives
            // two markers at one spot.
            StartCoroutine(WaitToDownload(listaMarkera));

            InicijalizirajLokalno(listaMarkera);
        }
        
    }
    /// <summary>
    /// Places a marker for each entry whose model name matches a prefab in Resources and skips the
    /// rest; mapInitialized is set even when none matched.
    /// </summary>
    public void InicijalizirajLokalno(List<Marker> listaMarkera)
    {
        foreach (Marker marker in listaMarkera)
        {
            GameObject item = Resources.Load(marker.name) as GameObject;
            if (item==null)
            {
                continue;
            }
            OnlineMapsMarker3D marker3d = control.AddMarker3D(new Vector2(marker.lon, marker.lat), item);
            // Both click and press go to OnMarkerClick.
            marker3d.OnClick += OnMarkerClick;
            marker3d.OnPress += OnMarkerClick;
            marker3d.SetPosition(marker.lon, marker.lat);
            // The marker scale follows the prefab's own x scale, so a prefab at 0.5 gives 6.
            marker3d.scale = 12f * item.transform.localScale.x;
            marker3d.altitude = 30;
            marker3d.enabled = true;
            marker3d.inited = true;

            marker3d.customData = new MarkerCustomData(marker.id, marker.scoreValue, marker.title, marker.name);

            Debug.Log("M ID IN MARKER SPAWN MAP:" + marker.id.ToString());
            // Refreshes the map control after each added marker so that it gets drawn.
            control.UpdateControl();
        }
        mapInitialized = true;
    }

    /// <summary>
    /// Polls every 0.1 s, with no time limit, until both AssetManager flags ucitano and ucitanoMat
    /// are true.
    /// </summary>
    private IEnumerator WaitToDownload(List<Marker> listaMarkera)
    {
        Debug.Log("WAITING TO DOWNLOAD");
        while (!AssetManager.instance.ucitano || !AssetManager.instance.ucitanoMat)
        {
            Debug.Log("WAITING TO DOWNLOAD - NOT YET LOADED");
            yield return new WaitForSeconds(0.1f);
        }
        FunkcijaInstanciranja(listaMarkera);
        yield return null;
    }

    /// <summary>
    /// Does the same placement as InicijalizirajLokalno, but each marker gets a fresh clone of the
    /// downloaded item plus the downloaded material of the same name, so the item needs a
    /// MeshRenderer.
    /// </summary>
    public void FunkcijaInstanciranja(List<Marker> listaMarkera)
    {
        foreach (Marker marker in listaMarkera)
        {
            Debug.Log("Instanciram markere");
            GameObject item = Postavi(marker.name);
            if (item == null)
            {
                continue;
            }
            item.GetComponent<MeshRenderer>().material = PostaviMat(marker.name);

            OnlineMapsMarker3D marker3d = control.AddMarker3D(new Vector2(marker.lon, marker.lat), item);
            marker3d.OnClick += OnMarkerClick;
            marker3d.OnPress += OnMarkerClick;
            marker3d.SetPosition(marker.lon, marker.lat);
            marker3d.scale = 12f * item.transform.localScale.x;
            marker3d.altitude = 30;
            marker3d.enabled = true;
            marker3d.inited = true;

            marker3d.customData = new MarkerCustomData(marker.id, marker.scoreValue, marker.title, marker.name);
            control.UpdateControl();
        }
        mapInitialized = true;
    }

    /// <summary>
    /// Returns a new clone of the first downloaded item whose name matches, skipping null entries,
    /// or null if none matches; each call makes its own instance.
    /// </summary>
    private GameObject Postavi(string name)
    {
        foreach (GameObject item in AssetManager.instance.listaItema)
        {
            if (item != null && item.name == name)
            {
                return Instantiate(item);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first downloaded material with that name, or null; unlike Postavi it returns the
    /// list's material rather than a clone.
    /// </summary>
    private Material PostaviMat(string name)
    {
        foreach (Material material in AssetManager.instance.listaMateriala)
        {
            if (material.name == name)
            {
                return material;
            }
        }
        return null;
    }

    private static double toRadians(double x)
    {
        return x * Math.PI / 180;
    }

    /// <summary>
    /// Haversine great-circle distance in metres, taking longitude before latitude for each point.
    /// Two fixes 0.001 degrees of latitude apart give about 111 m.
    /// </summary>
    private static double distancaIzmedju(double lon1, double lat1, double lon2, double lat2)
    {
        double dLon = toRadians(lon2 - lon1);
        double dLat = toRadians(lat2 - lat1);
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(toRadians(lat1)) * Math.Cos(toRadians(lat2)) * (Math.Sin(dLon / 2) * Math.Sin(dLon / 2));
        return 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)) * RADIUS * 1000;
    }

    /// <summary>
    /// Registered in Awake as the all-tiles-loaded callback, so the loading canvas stays up until
    /// the map has its tiles.
    /// </summary>
    private void OnTilesDownloaded()
    {
        loadingCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops location services when this object is destroyed, for example on a scene change.
    /// </summary>
    public void OnDestroy()
    {
        Input.location.Stop();
    }

    /// <summary>
    /// Compares the map centre, not the raw GPS fix, with the marker; Update moves the centre to
    /// each new fix.
    /// </summary>
    private void OnMarkerClick(OnlineMapsMarkerBase marker)
    {
        float starlon = api.position.x; // start (=username) location
        float starlat = api.position.y;

        float endlon = marker.position.x; // end (=marker) location
        float endlat = marker.position.y;
        Debug.Log("MARKEEEEEEEEER");

        MarkerCustomData markerCustomData = marker.customData as MarkerCustomData;
        Debug.Log(markerCustomData.id);

        // Both coordinate differences must be at most 0.0003 degrees, which for latitude is about
        // 33 m.
        if (System.Math.Abs(starlon - endlon) <= 0.0003 && System.Math.Abs(starlat - endlat) <= 0.0003)
        {
            if (errorImage.gameObject.activeSelf && error.text == "Nalazite se predaleko od odabranog objekta.") { errorImage.gameObject.SetActive(false); error.text = ""; }
            // The marker's data goes into PlayerPrefs before scene 2 loads, so that scene can read
            // it.
            PlayerPrefs.SetInt("markerScore", markerCustomData.prefabScore);
            PlayerPrefs.SetInt("markerID", markerCustomData.id);
            Debug.Log("SETTING MARKERID:" + markerCustomData.id);
            PlayerPrefs.SetString("markerTitle", markerCustomData.title);
            PlayerPrefs.SetString("markerName", markerCustomData.name);
            PlayerPrefs.SetInt("activeScene", 2);
            LoadingScreenManager.LoadScene(2);
        }
        else
        {
            // A score of 0 picks one too-far message; any other score picks the other one, which
            // is the one the success branch clears.
            if (markerCustomData.prefabScore == 0)
            {
                StartCoroutine(ShowMessage("Nalazite se predaleko od zvijezdice.", 2));
            }
            else
            {
                StartCoroutine(ShowMessage("Nalazite se predaleko od odabranog objekta.", 2));
            }
        }

    }
    /// <summary>
    /// Shows the message for time seconds, then hides the error area whatever it holds by then.
    /// </summary>
    public IEnumerator ShowMessage(string message, float time)
    {
        errorImage.gameObject.SetActive(true);
        error.text = message;
        yield return new WaitForSeconds(time);
        errorImage.gameObject.SetActive(false);
        error.text = "";
    }
    
    /// <summary>
    /// Runs each frame. It keeps the GPS warning in step and, when the fix changes, recentres or
    /// reloads the map and refreshes which markers are shown and bouncing.
    /// </summary>
    public void Update()
    {
        // The GPS warning is skipped while the loading overlay shows its own error. Returning here
        // skips all map work for the frame.
        if (Input.location.isEnabledByUser == false && !errorImageLoading.gameObject.activeSelf)
        {
            errorImage.gameObject.SetActive(true);
            error.text = "Molimo uključite GPS na Vašem uređaju.";
            return;
        }
        // Only this exact message is cleared, so other messages in the same area are left alone.
        if (errorImage.gameObject.activeSelf && error.text == "Molimo uključite GPS na Vašem uređaju.") 
        {
            errorImage.gameObject.SetActive(false);
            error.text = "";
        }

        float tempLon = lon;
        float tempLat = lat;
        lon = Input.location.lastData.longitude;
        lat = Input.location.lastData.latitude;
        
        if (prviUpdate || tempLat != lat || tempLon != lon)
        {
            if (prviUpdate)
            {
                firstLat = lat;
                firstLon = lon;
            }

            // Once the player is 50 m from the anchor, for example 0.0005 degrees of latitude
            // (about 56 m), markers reload around the new fix and the anchor moves here; smaller
            // moves only recentre the map.
            if (!prviUpdate && distancaIzmedju(firstLon, firstLat, lon, lat) >= 50)
            {
                StartCoroutine(InitializeMap());
                firstLat = lat;
                firstLon = lon;
            }
            
            else if(!prviUpdate) api.SetPosition(lon, lat);

            double tlLng, tlLat;
            api.GetTopLeftPosition(out tlLng, out tlLat);

            double brLng, brLat;
            api.GetBottomRightPosition(out brLng, out brLat);

            // A marker is inside the view when its longitude lies between left and right and its
            // latitude between bottom and top; markers outside are not switched off here.
            foreach (OnlineMapsMarker3D marker3d in control.markers3D)
            {
                double markerLng, markerLat;
                marker3d.GetPosition(out markerLng, out markerLat);
                // Bounce is removed from every marker first and added back only to markers within
                // 0.0003 degrees of the player, so it follows the player's position.
                if (marker3d.instance.GetComponent<MarkerBounce0>()!=null)
                {
                    Destroy(marker3d.instance.GetComponent<MarkerBounce0>());
                }
                if (markerLng > tlLng && markerLng < brLng && markerLat > brLat && markerLat < tlLat)
                {
                    marker3d.instance.SetActive(true);
                    control.UpdateControl();
                    if (Math.Abs(lon-markerLng)<=0.0003 && Math.Abs(lat-markerLat)<=0.0003)
                    {
                        marker3d.instance.AddComponent<MarkerBounce0>();
                    }
                }
            }
            // prviUpdate is cleared only once markers exist, so the first-frame branch repeats
            // until then.
            if (mapInitialized)
            {
                prviUpdate = false;
            }
        }
    }

    
}
