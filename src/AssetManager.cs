/*
 * Downloads two asset bundles, models and materials, from webhost into static arrays and lists,
 * with one instance kept across scene loads. Start asks Prijenos for the model list and bundle
 * version as JSON, stores the last model's id, and uses the version as the cache version for both
 * downloads. Each coroutine then loads its bundle and raises its own flag when finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System;
using System.Xml.Serialization;

public class AssetManager : MonoBehaviour
{
    private NetworkStream networkStream;
    private FileStream fileStream;
    private Socket client;

    private uint contentLength;

    public string webhost = "http://assets.example";
    public static UnityEngine.Object[] publicModeli;
    public static UnityEngine.Object[] publicMaterijali;

    public string modeli = "/hunter/modeli";
    public string materijali = "/hunter/materijali";
    private int BUNDLE_NUM = 4;

    //Nalist za sve Iteme
    public List<GameObject> listaItema;
    public List<Material> listaMateriala;

    public static AssetManager instance;

    public bool ucitano;
    public bool ucitanoMat;

    private static string[] fileInfo;

    public string bundleVersion;

    void Awake()
    {
        // Called before the duplicate check, so a second copy is also marked persistent, then
        // destroyed below.
        DontDestroyOnLoad(this.gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        // Only the surviving instance clears its item list and resets both flags.
        listaItema = new List<GameObject>();
        ucitano = false;
        ucitanoMat = false;
    }

    void Start()
    {
        Prijenos pr = new Prijenos();
        // modeli is reused here to hold the JSON reply; WaitToDownload restores the path before
        // building the URL.
        modeli = pr.GetModels();

        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(modeli);

        if (data.Count > 0)
        {
            // The last entry wins: for a three-item array, the id at index 2 is chosen.
            Prijenos.selectedModelID = data[data.Count - 1]["id"];
            Debug.Log("SET MODEL ID : " + Prijenos.selectedModelID);
        }

        bundleVersion = pr.GetBundleVersion();

        SimpleJSON.JSONNode dataBundleVersion = SimpleJSON.JSON.Parse(bundleVersion);
        Debug.Log("Broj bundle verzijeeeeee : " + int.Parse(dataBundleVersion["value"]));
        // The version drives Unity's cache: a stored bundle with version 4 is reused, while a
        // server value of 5 forces a fresh download. A non-integer value makes int.Parse throw,
        // and neither coroutine starts.
        BUNDLE_NUM = int.Parse(dataBundleVersion["value"]);
        if (!ucitano)
        {
            StartCoroutine(WaitToDownload());
        }
        if (!ucitanoMat)
        {
            StartCoroutine(WaitToDownloadMat());
        }
    }
    IEnumerator WaitToDownload()
    {
        modeli = "/hunter/modeli";
        string file = webhost + modeli; // for local file

        WWW www = WWW.LoadFromCacheOrDownload(file, BUNDLE_NUM);

        yield return www;

        if (www.assetBundle == null)

        {

            Debug.LogError(file + " has no asset bundle");

            // Only one retry; if it also yields no bundle, the empty array below is used.
            www = WWW.LoadFromCacheOrDownload(file, BUNDLE_NUM);

            yield return www;

            if (!string.IsNullOrEmpty(www.error))

            {

                Debug.LogError(www.error);

            }
            while (!www.isDone)

            {

                yield return null;

            }

        }

        Debug.Log("progress :" + www.progress);
        UnityEngine.Object[] assets = www.assetBundle == null ? new UnityEngine.Object[0] : www.assetBundle.LoadAllAssets();
        Debug.Log("ASSETI:"+ assets.ToString());
        publicModeli = assets;
        foreach (var item in assets)
        {
            Debug.Log(item);
            // Assets that are not GameObjects are added as null entries.
            listaItema.Add(item as GameObject);
        }

        Debug.Log("POSTAVI UCITANOOOOOO");
        // Set even when the bundle failed, so it marks completion rather than success.
        ucitano = true;

        yield return null;

    }



    IEnumerator WaitToDownloadMat()
    {

        materijali = "/hunter/materijali";
        string file = webhost + materijali; // for local file

        WWW www = WWW.LoadFromCacheOrDownload(file, BUNDLE_NUM);

        yield return www;
        if (www.assetBundle == null)

        {

            www = WWW.LoadFromCacheOrDownload(file, BUNDLE_NUM);

            yield return www;

            if (!string.IsNullOrEmpty(www.error))

            {

                Debug.LogError(www.error);

            }
            while (!www.isDone)
            {

                yield return null;

            }

        }
        UnityEngine.Object[] assets = www.assetBundle == null ? new UnityEngine.Object[0] : www.assetBundle.LoadAllAssets();
        publicMaterijali = assets;
        foreach (var item in assets)
        {
            // As with models, non-Material assets become null entries.
            listaMateriala.Add(item as Material);
        }

        ucitanoMat = true;
        yield return null;

    }



}
