/*
 * Builds one image button per model in the server reply and, once a button's image has downloaded,
 * lets that button select its model. Start creates the buttons and starts one download coroutine
 * per model, passing each its index into the parallel lists slikaInstanca, modelsId and
 * ucitaneSlike. A click stores the model id on Prijenos and redraws whichever scoreboard is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.IO;
using SimpleJSON;

public class MenuPanelScript : MonoBehaviour
{
    public GameObject slikaPrefab;
    /// <summary>
    /// Parallel lists indexed by the model's position in the server reply: button instance, model
    /// id, and whether its image loaded.
    /// </summary>
    private List<GameObject> slikaInstanca;
    private List<string> modelsId;
    public string _url = "https://www.gettyimages.com/gi-resources/images/500px/983794168.jpg";
    public List<bool> ucitaneSlike;
    private string modeli = "";
    public prikaziScoreboard scoreSkripta;

    // Start is called before the first frame update
    void Start()
    {
        Prijenos prijenos = new Prijenos();
        modeli = prijenos.GetModels();
        JSONNode parse = JSON.Parse(modeli);
        Debug.Log(parse);

        slikaInstanca = new List<GameObject>();
        modelsId = new List<string>();
        ucitaneSlike = new List<bool>();

        // An empty reply leaves all three lists empty and creates no buttons.
        if (parse.Count < 1)
            return;

        for (int i = 0; i < parse.Count; i++)
        {
            slikaInstanca.Add(Instantiate(slikaPrefab, gameObject.transform));
            modelsId.Add((string)parse[i]["id"]);
            ucitaneSlike.Add(false);
            // Each new button moves to the first sibling slot, so the buttons end up in the
            // reverse of the reply order.
            slikaInstanca[i].transform.SetSiblingIndex(0);

            if (!ucitaneSlike[i])
            {
                StartCoroutine(WaitToDownloadImage((string)parse[i]["imageUrl"], i));
            }
        }
        
    }
    /// <summary>
    /// The click handler captures index, so each button selects its own model.
    /// </summary>
    private IEnumerator WaitToDownloadImage(string url, int index)
    {
        WWW wwwTeks = new WWW(url);

        Debug.Log("Download image on progress");

        yield return wwwTeks;

        // A request error or an empty response is treated as a failed download, and that button never gets a click
        // handler.
        if (!string.IsNullOrEmpty(wwwTeks.error) || string.IsNullOrEmpty(wwwTeks.text))
            Debug.Log("Download failed");
        else
        {
            Debug.Log("Download Succes");

            // The 1x1 texture is only a starting size; LoadImageIntoTexture resizes it to the
            // downloaded image, and the sprite's pivot is its centre.
            Texture2D texture = new Texture2D(1, 1);
            wwwTeks.LoadImageIntoTexture(texture);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one / 2);
            // The image goes on the button's first child, which must hold an Image.
            slikaInstanca[index].transform.GetChild(0).gameObject.GetComponent<Image>().sprite = sprite;
            slikaInstanca[index].GetComponent<Button>().onClick.AddListener(delegate { ChangeModel(modelsId[index]); });
            ucitaneSlike[index] = true;
        }
        wwwTeks.Dispose();
    }

    /// <summary>
    /// Daily, weekly and all-time are checked in that order, so only the first open scoreboard is
    /// redrawn; with none open, only the id changes.
    /// </summary>
    public void ChangeModel(string modelID)
    {
        Prijenos.selectedModelID= modelID;

        if (prikaziScoreboard.dnevniOtvoren == true)
        {
            scoreSkripta.RenderScore(prikaziScoreboard.ScoreBoard.Daily);
        } 
        else if (prikaziScoreboard.sedmicniOtvoren == true)
        {
            scoreSkripta.RenderScore(prikaziScoreboard.ScoreBoard.Weekly);
        } 
        else if (prikaziScoreboard.ukupniOtvoren == true)
        {
            scoreSkripta.RenderScore(prikaziScoreboard.ScoreBoard.AllTime);
        }
    }
}
