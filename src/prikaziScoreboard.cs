/*
 * Shows the daily, weekly and all-time score boards in two ways. The otvori panel methods write
 * into a fixed set of Text components under panel, two per row, showing the top of the board or,
 * for a player ranked tenth or lower, the top five plus a window around the player. RenderScore
 * instead clones RowPref once per entry under Content. Data comes from Prijenos, and the player's
 * rank comes from PlayerPrefs keys that Prijenos.GetMyScore writes, so that call has to come first
 * for the highlight to match. Static flags record which rank list is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class prikaziScoreboard : MonoBehaviour
{
    public enum ScoreBoard { Daily, Weekly, AllTime };

    /// <summary>
    /// Public static, so they can be read from anywhere without a reference to this component;
    /// exactly one is true after a prikazi rank list method runs, and nastaviButton clears all
    /// three.
    /// </summary>
    public static bool dnevniOtvoren, sedmicniOtvoren, ukupniOtvoren;

    /// <summary>
    /// panel holds the fixed Text slots used by the otvori methods; RankLista, Content and RowPref
    /// are used only by RenderScore and nastaviButton.
    /// </summary>
    public GameObject panel;
    public GameObject errorImage;
    public Text error;
    public GameObject DonjiDio;
    public GameObject RankLista;
    public GameObject RowPref;
    public Transform Content;
    public Text NazivRankListe;
    public GameObject MenuDrop;

    /// <summary>
    /// Rows cloned by RenderScore, kept so that the next render or nastaviButton can destroy them.
    /// </summary>
    public List<GameObject> listaIgracaNaRanku;

    void Start()
    {
        // RenderScore and nastaviButton iterate this list, so it has to exist before either of
        // them runs.
        listaIgracaNaRanku = new List<GameObject>();
    }

    //Prebaci između dva stanja: otvoreno i zatvoreno
    public void togglePanel()
    {
        if (panel.activeSelf)
        {
            panel.SetActive(false);
        }
        else
        {
            panel.SetActive(true);
        }
    }

    /// <summary>
    /// Passing true also returns Text on inactive objects. The loop stops one short of the end, so
    /// the last Text keeps its content: with 30 Text components, indices 0 to 28 are emptied and 29
    /// is left alone.
    /// </summary>
    private void ocistiTextField()
    {
        Text[] tekst = panel.GetComponentsInChildren<Text>(true);

        for (int i = 0; i < tekst.Length - 1; i++)
        {
            tekst[i].text = "";
        }
    }

    public void otvoriSedmicniPanel()
    {
        errorImage.SetActive(true);
        error.text = "Učitavanje sedmičnog ulova.";
        ocistiTextField();
        // Children come back in hierarchy order. The code expects row k to use tekst[2k] for the
        // name and tekst[2k+1] for the score, with rows 0 to 12 in indices 0 to 25, and the last
        // two entries to be the close label and the title.
        Text[] tekst = panel.GetComponentsInChildren<Text>(true);


        // A new Prijenos is used instead of the static Prijenos.prijenos; its token field starts
        // null, so GameToken loads the token saved in PlayerPrefs.
        Prijenos prijenos = new Prijenos();
        string result = prijenos.GetWeeklyScoreboard();

        // Compares against the sentinel that GetWeeklyScoreboard returns when the server sends a
        // message; the panel stays closed and the stored message is deleted.
        if (result == "errorWeeklyScoreboard")
        {
            errorImage.SetActive(true);
            error.text = "Provjerite¸Vašu internet konekciju.";
            PlayerPrefs.DeleteKey("errorWeeklyScoreboard");
            return;
        }
        else {

            panel.SetActive(true);
            errorImage.SetActive(false);
            error.text = "";

            JSONNode node = JSON.Parse(result);

            // The rank is 1-based as cached by GetMyScore. A missing key reads as 0, which falls
            // into the first branch with no row highlighted.
            int poz = PlayerPrefs.GetInt("sedmicnaPozicija");
            string firstName = "";
            string lastName = "";

            // Ranks 1 to 9 all fall within the first 13 rows, so the board is shown from the top
            // and the player's own row is the one where i + 1 == poz.
            if (poz < 10)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    // A missing firstName or lastName is shown as the text null, so each row
                    // always has two name words.
                    if (node[i]["firstName"] == null)
                    {
                        firstName = "null";
                    }
                    else
                    {
                        firstName = node[i]["firstName"];
                    }

                    if (node[i]["lastName"] == null)
                    {
                        lastName = "null";
                    }
                    else
                    {
                        lastName = node[i]["lastName"];
                    }

                    // The check comes after the name lookup but before any write, so a fourteenth
                    // row (index 13) is never written and at most rows 0 to 12 are filled.
                    if (i > 12)
                    {
                        break;
                    }
                    if (i + 1 == poz)
                    {
                        // In the top list the player's own row is drawn at size 17 in bold white;
                        // the other rows get plain text with two leading spaces.
                        tekst[i * 2].text = "<color=#FFFFFFFF><size=17><b>  " + (i + 1) + ". " + firstName + " " + lastName + "</b></size></color>";
                        tekst[i * 2 + 1].text = "<color=#FFFFFF><size=17><b>" + node[i]["score"] + "  </b></size></color>";
                    }
                    else
                    {
                        tekst[i * 2].text = "  " + (i + 1) + ". " + firstName + " " + lastName + "";
                        tekst[i * 2 + 1].text = node[i]["score"] + "  ";
                    }
                }
            }
            else
            {
                // From rank 10 on, rows 0 to 4 show ranks 1 to 5, and row 5 holds the ellipsis in
                // tekst[10] and tekst[11].
                for (int i = 0; i < 5; i++)
                {
                    if (node[i]["firstName"] == null)
                    {
                        firstName = "null";
                    }
                    else
                    {
                        firstName = node[i]["firstName"];
                    }

                    if (node[i]["lastName"] == null)
                    {
                        lastName = "null";
                    }
                    else
                    {
                        lastName = node[i]["lastName"];
                    }
                    tekst[i * 2].text = "  " + (i + 1) + ". " + firstName + " " + lastName + "";
                    tekst[i * 2 + 1].text = node[i]["score"] + "  ";
                }
                tekst[10].text = "   ...";
                tekst[11].text = "...   ";
                // j is the distance from the player's entry. Rows 6, 7 and 8 show poz-3, poz-2 and
                // poz-1 while j counts down. At j == 0, row 9 shows the player, nastavi flips and
                // j restarts at 1, and rows 10 to 12 show poz+1 to poz+3. For rank 20, poz becomes
                // 19 and rows 6 to 12 show ranks 17 to 23, with 20 highlighted.
                int j = 3;
                bool nastavi = true;
                // poz is 1-based; from here it is the index of my row in node.
                poz--;

                // The window starts only when the board has more than six entries, and it ends at
                // row 12 or at node.Count, whichever comes first.
                for (int i = 6; i < node.Count; i++)
                {
                    if (i > 12)
                    {
                        break;
                    }
                    if (nastavi)
                    {
                        
                        if (node[poz - j]["firstName"] == null)
                        {
                            firstName = "null";
                        }
                        else
                        {
                            firstName = node[poz - j]["firstName"];
                        }

                        if (node[poz - j]["lastName"] == null)
                        {
                            lastName = "null";
                        }
                        else
                        {
                            lastName = node[poz - j]["lastName"];
                        }
                        
                        // In this weekly window the player's row is marked with the color #AA1020
                        // at size 17, without the bold white used in the top-list branch.
                        if (j == 0)
                        {
                            tekst[i * 2].text = "<color=#AA1020><size=17>  " + (poz + 1) + ". " + firstName + " " + lastName + "</size></color>";
                            tekst[i * 2 + 1].text = "<color=#AA1020><size=17>" + node[poz - j]["score"] + "  </size></color>";
                            nastavi = false;
                            j++;
                        }
                        else
                        {
                            tekst[i * 2].text = "  " + (poz - j + 1) + ". " + firstName + " " + lastName + "";
                            tekst[i * 2 + 1].text = node[poz - j]["score"] + "  ";
                            j--;
                        }

                    }
                    else
                    {
                        
                        // After the player's row, j counts up again, so node[poz + j] walks down
                        // through the ranks below the player.
                        if (node[poz + j]["firstName"] == null)
                        {
                            firstName = "null";
                        }
                        else
                        {
                            firstName = node[poz + j]["firstName"];
                        }

                        if (node[poz + j]["lastName"] == null)
                        {
                            lastName = "null";
                        }
                        else
                        {
                            lastName = node[poz + j]["lastName"];
                        }

                        tekst[i * 2].text = "  " + (poz + j + 1) + ". " + firstName + " " + lastName + "";
                        tekst[i * 2 + 1].text = node[poz + j]["score"] + "  ";
                        j++;
                    }
                }
            }
            // The last two Text components are the title and the close label; ocistiTextField
            // skipped the last one, and both are rewritten here on every successful load.
            tekst[tekst.Length - 1].text = "<color=#FFFFFF><b>Sedmični ulov</b></color>";
            tekst[tekst.Length - 2].text = "<color=#FFFFFF>Zatvori</color>";
        }
    }

    /// <summary>
    /// Same flow and layout as otvoriSedmicniPanel, fed by GetDailyScoreboard and the
    /// dnevnaPozicija rank; here the player's row inside the window is drawn in bold white, as in
    /// the top-list branch.
    /// </summary>
    public void otvoriDnevniPanel()
    {
        errorImage.SetActive(true);
        error.text = "Učitavanje dnevnog ulova.";
        ocistiTextField();
        Text[] tekst = panel.GetComponentsInChildren<Text>(true);

        Prijenos prijenos = new Prijenos();
        string result = prijenos.GetDailyScoreboard();

        if(result == "errorDailyScoreboard")
        {
            errorImage.SetActive(true);
            error.text = "Provjerite¸Vašu internet konekciju.";
            PlayerPrefs.DeleteKey("errorDailyScoreboard");
            return;
        }
        else { 

            panel.SetActive(true);
            errorImage.SetActive(false);
            error.text = "";
            JSONNode node = JSON.Parse(result);


            // Daily rank as cached by GetMyScore; it reads as 0 when the key is missing.
            int poz = PlayerPrefs.GetInt("dnevnaPozicija");
            string firstName = "";
            string lastName = "";
            if (poz < 10)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i]["firstName"] == null)
                    {
                        firstName = "null";
                    }
                    else
                    {
                        firstName = node[i]["firstName"];
                    }

                    if (node[i]["lastName"] == null)
                    {
                        lastName = "null";
                    }
                    else
                    {
                        lastName = node[i]["lastName"];
                    }

                    if (i > 12)
                    {
                        break;
                    }
                    if (i + 1 == poz)
                    {
                        tekst[i * 2].text = "<color=#FFFFFFFF><size=17><b>  " + (i + 1) + ". " + firstName + " " + lastName + "</b></size></color>";
                        tekst[i * 2 + 1].text = "<color=#FFFFFF><size=17><b>" + node[i]["score"] + "  </b></size></color>";
                    }
                    else
                    {
                        tekst[i * 2].text = "  " + (i + 1) + ". " + firstName + " " + lastName + "";
                        tekst[i * 2 + 1].text = node[i]["score"] + "  ";
                    }
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    if (node[i]["firstName"] == null)
                    {
                        firstName = "null";
                    }
                    else
                    {
                        firstName = node[i]["firstName"];
                    }

                    if (node[i]["lastName"] == null)
                    {
                        lastName = "null";
                    }
                    else
                    {
                        lastName = node[i]["lastName"];
                    }
                    tekst[i * 2].text = "  " + (i + 1) + ". " + firstName + " " + lastName + "";
                    tekst[i * 2 + 1].text = node[i]["score"] + "  ";
                }
                tekst[10].text = "   ...";
                tekst[11].text = "...   ";
                int j = 3;
                bool nastavi = true;
                // poz is 1-based; from here it is the index of my row in node.
                poz--;

                for (int i = 6; i < node.Count; i++)
                {
                    if (i > 12)
                    {
                        break;
                    }
                    if (nastavi)
                    {
                        
                        if (node[poz - j]["firstName"] == null)
                        {
                            firstName = "null";
                        }
                        else
                        {
                            firstName = node[poz - j]["firstName"];
                        }

                        if (node[poz - j]["lastName"] == null)
                        {
                            lastName = "null";
                        }
                        else
                        {
                            lastName = node[poz - j]["lastName"];
                        }
                        
                        if (j == 0)
                        {
                            tekst[i * 2].text = "<color=#FFFFFFFF><size=17><b>  " + (poz + 1) + ". " + firstName + " " + lastName + "</b></size></color>";
                            tekst[i * 2 + 1].text = "<color=#FFFFFF><size=17><b>" + node[poz - j]["score"] + "  </b></size></color>";
                            nastavi = false;
                            j++;
                        }
                        else
                        {
                            tekst[i * 2].text = "  " + (poz - j + 1) + ". " + firstName + " " + lastName + "";
                            tekst[i * 2 + 1].text = node[poz - j]["score"] + "  ";
                            j--;
                        }

                    }
                    else
                    {
                        
                        if (node[poz + j]["firstName"] == null)
                        {
                            firstName = "null";
                        }
                        else
                        {
                            firstName = node[poz + j]["firstName"];
                        }

                        if (node[poz + j]["lastName"] == null)
                        {
                            lastName = "null";
                        }
                        else
                        {
                            lastName = node[poz + j]["lastName"];
                        }

                        tekst[i * 2].text = "  " + (poz + j + 1) + ". " + firstName + " " + lastName + "";
                        tekst[i * 2 + 1].text = node[poz + j]["score"] + "  ";
                        j++;
                    }
                }
            }
            tekst[tekst.Length - 1].text = "<color=#FFFFFF><b>Dnevni ulov</b></color>";
            tekst[tekst.Length - 2].text = "<color=#FFFFFF>Zatvori</color>";
        }
    }

    /// <summary>
    /// Hides DonjiDio, fills the row list with the all-time board and marks that board as the open
    /// one; nastaviButton undoes all three steps.
    /// </summary>
    public void prikaziAllTimeRankListu()
    {
        DonjiDio.SetActive(false);
        RenderScore(prikaziScoreboard.ScoreBoard.AllTime);
        dnevniOtvoren = false;
        sedmicniOtvoren = false;
        ukupniOtvoren = true;
    }
    /// <summary>
    /// Daily counterpart of prikaziAllTimeRankListu.
    /// </summary>
    public void prikaziDnevnuRankListu()
    {
        DonjiDio.SetActive(false);
        RenderScore(prikaziScoreboard.ScoreBoard.Daily);
        dnevniOtvoren = true;
        sedmicniOtvoren = false;
        ukupniOtvoren = false;
    }
    /// <summary>
    /// Weekly counterpart of prikaziAllTimeRankListu.
    /// </summary>
    public void prikaziSedmicnuRankListu()
    {
        DonjiDio.SetActive(false);
        RenderScore(prikaziScoreboard.ScoreBoard.Weekly);
        dnevniOtvoren = false;
        sedmicniOtvoren = true;
        ukupniOtvoren = false;
    }

    /// <summary>
    /// Same flow and layout as otvoriSedmicniPanel, fed by GetAllTimeScoreboard and the
    /// ukupnaPozicija rank, with the player's row in the window drawn in bold white.
    /// </summary>
    public void otvoriAllTimePanel()
    {
        errorImage.SetActive(true);
        error.text = "Učitavanje all time ulova.";
        ocistiTextField();
        Text[] tekst = panel.GetComponentsInChildren<Text>(true);
        
        Prijenos prijenos = new Prijenos();
        string result = prijenos.GetAllTimeScoreboard();

        if (result == "errorAllTimeScoreboard")
        {
            errorImage.SetActive(true);
            error.text = "Provjerite¸Vašu internet konekciju.";
            PlayerPrefs.DeleteKey("errorAllTimeScoreboard");
            return;
        }
        else {
            panel.SetActive(true);
            errorImage.SetActive(false);
            error.text = "";
            JSONNode node = JSON.Parse(result);

            int poz = PlayerPrefs.GetInt("ukupnaPozicija");
            string firstName = "";
            string lastName = "";
            if (poz < 10)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i]["firstName"] == null)
                    {
                        firstName = "null";
                    }
                    else
                    {
                        firstName = node[i]["firstName"];
                    }

                    if (node[i]["lastName"] == null)
                    {
                        lastName = "null";
                    }
                    else
                    {
                        lastName = node[i]["lastName"];
                    }

                    if (i > 12)
                    {
                        break;
                    }
                    if (i + 1 == poz)
                    {
                        tekst[i * 2].text = "<color=#FFFFFFFF><size=17><b>  " + (i + 1) + ". " + firstName +" "+lastName+ "</b></size></color>";
                        tekst[i * 2 + 1].text = "<color=#FFFFFF><size=17><b>" + node[i]["score"] + "  </b></size></color>";
                    }
                    else
                    {
                        tekst[i * 2].text = "  " + (i + 1) + ". " + firstName + " " + lastName;
                        tekst[i * 2 + 1].text = node[i]["score"] + "  ";
                    }
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    if (node[i]["firstName"] == null)
                    {
                        firstName = "null";
                    }
                    else
                    {
                        firstName = node[i]["firstName"];
                    }

                    if (node[i]["lastName"] == null)
                    {
                        lastName = "null";
                    }
                    else
                    {
                        lastName = node[i]["lastName"];
                    }
                    tekst[i * 2].text = "  " + (i + 1) + ". " + firstName + " " + lastName + "";
                    tekst[i * 2 + 1].text = node[i]["score"] + "  ";
                }
                tekst[10].text = "   ...";
                tekst[11].text = "...   ";
                int j = 3;
                bool nastavi = true;
                // poz is 1-based; from here it is the index of my row in node.
                poz--;

                for (int i = 6; i < node.Count; i++)
                {
                    if (i > 12)
                    {
                        break;
                    }
                    if (nastavi)
                    {
                        
                        if (node[poz - j]["firstName"] == null)
                        {
                            firstName = "null";
                        }
                        else
                        {
                            firstName = node[poz - j]["firstName"];
                        }

                        if (node[poz - j]["lastName"] == null)
                        {
                            lastName = "null";
                        }
                        else
                        {
                            lastName = node[poz - j]["lastName"];
                        }
                        

                        if (j == 0)
                        {
                            tekst[i * 2].text = "<color=#FFFFFFFF><size=17><b>  " + (poz + 1) + ". " + firstName + " " + lastName + "</b></size></color>";
                            tekst[i * 2 + 1].text = "<color=#FFFFFF><size=17><b>" + node[poz - j]["score"] + "  </b></size></color>";
                            nastavi = false;
                            j++;
                        }
                        else
                        {
                            tekst[i * 2].text = "  " + (poz - j + 1) + ". " + firstName +" "+ lastName + "";
                            tekst[i * 2 + 1].text = node[poz - j]["score"] + "  ";
                            j--;
                        }

                    }
                    else
                    {
                        
                        if (node[poz + j]["firstName"] == null)
                        {
                            firstName = "null";
                        }
                        else
                        {
                            firstName = node[poz + j]["firstName"];
                        }

                        if (node[poz + j]["lastName"] == null)
                        {
                            lastName = "null";
                        }
                        else
                        {
                            lastName = node[poz + j]["lastName"];
                        }
                        

                        tekst[i * 2].text = "  " + (poz + j + 1) + ". " + firstName + " "+lastName+"";
                        tekst[i * 2 + 1].text = node[poz + j]["score"] + "  ";
                        j++;
                    }
                }
            }
            tekst[tekst.Length - 1].text = "<color=#FFFFFF><b>AllTime ulov</b></color>";
            tekst[tekst.Length - 2].text = "<color=#FFFFFF>Zatvori</color>";
        }
    }

    /// <summary>
    /// Fetches one board and rebuilds the row list from it. A failed fetch shows the connection
    /// message and returns before the old rows are touched, so the previous list stays on screen;
    /// only a successful fetch reaches the destroy-and-rebuild step.
    /// </summary>
    public void RenderScore(ScoreBoard enumScore)
    {        
        string result = "";
        Prijenos prijenos = new Prijenos();
        // Each case shows a loading text, calls the matching Prijenos getter and compares the
        // reply with that getter's sentinel. On success it opens RankLista, sets the heading and
        // keeps the reply in result for the shared code below.
        switch (enumScore)
        {
            case ScoreBoard.Daily:
                errorImage.SetActive(true);
                error.text = "Učitavanje daily ulova.";
                ocistiTextField();
                string dailyScoreboard = prijenos.GetDailyScoreboard();

                if (dailyScoreboard == "errorDailyScoreboard")
                {
                    errorImage.SetActive(true);
                    error.text = "Provjerite¸Vašu internet konekciju.";
                    PlayerPrefs.DeleteKey("errorDailyScoreboard");
                    return;
                }
                else {
                    RankLista.SetActive(true);
                    NazivRankListe.text = "Dnevna rank lista";
                    errorImage.SetActive(false);
                    error.text = "";
                    result = dailyScoreboard;
                    break;
                }          
            case ScoreBoard.Weekly:
                errorImage.SetActive(true);
                error.text = "Učitavanje sedmicnog ulova.";
                ocistiTextField();
                string weeklyScoreboard = prijenos.GetWeeklyScoreboard();

                if (weeklyScoreboard == "errorWeeklyScoreboard")
                {
                    errorImage.SetActive(true);
                    error.text = "Provjerite¸Vašu internet konekciju.";
                    PlayerPrefs.DeleteKey("errorWeeklyScoreboard");
                    return;
                }
                else {
                    RankLista.SetActive(true);
                    NazivRankListe.text = "Sedmicna rank lista";
                    errorImage.SetActive(false);
                    error.text = "";
                    result = weeklyScoreboard;
                    break;
                }
            case ScoreBoard.AllTime:
                errorImage.SetActive(true);
                error.text = "Učitavanje all time ulova.";
                ocistiTextField();
                string allTimeScoreboard = prijenos.GetAllTimeScoreboard();

                if (allTimeScoreboard == "errorAllTimeScoreboard")
                {
                    errorImage.SetActive(true);
                    error.text = "Provjerite¸Vašu internet konekciju.";
                    PlayerPrefs.DeleteKey("errorAllTimeScoreboard");
                    return;
                }
                else {
                    RankLista.SetActive(true);
                    NazivRankListe.text = "All time rank lista";
                    errorImage.SetActive(false);
                    error.text = "";
                    result = allTimeScoreboard;
                    break;
                }
                
        }
        
        //Brisanje liste
        if (listaIgracaNaRanku.Count != 0)
        {
            // Destroy removes the objects at the end of the frame; the list is then replaced so it
            // holds no references to them afterwards.
            for (int i = 0; i < listaIgracaNaRanku.Count; i++)
            {
                Destroy(listaIgracaNaRanku[i]);
            }
            listaIgracaNaRanku = new List<GameObject>();
        }



        JSONNode node = JSON.Parse(result);
        string firstName = "";
        string lastName = "";

        // Unlike the fixed panels, this loop has no row cap: it makes one RowPref clone per board
        // entry, in the order the server sent them.
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i]["firstName"] == null)
            {
                firstName = "null";
            }
            else
            {
                firstName = node[i]["firstName"];
            }

            if (node[i]["lastName"] == null)
            {
                lastName = "null";
            }
            else
            {
                lastName = node[i]["lastName"];
            }
            GameObject newRow = Instantiate(RowPref);
            RankRowScript rowScript = newRow.GetComponent<RankRowScript>();
            rowScript.Ime.text = firstName + " " + lastName;
            // The shown rank is the array index plus one, so it matches the real rank only when
            // the server returns entries sorted by rank.
            rowScript.Pozicija.text = (i + 1).ToString();
            rowScript.Score.text = node[i]["score"];

            // Passing false keeps the prefab's local position, rotation and scale, so the row is
            // laid out relative to Content instead of keeping its world placement.
            newRow.transform.SetParent(Content, false);
            listaIgracaNaRanku.Add(newRow);
        }

        
        
    }

    public void zatvoriPanel()
    {
        panel.SetActive(false);
    }

    /// <summary>
    /// Closes the row list, destroys its rows, shows DonjiDio again and clears all three open
    /// flags, undoing a prikazi rank list call.
    /// </summary>
    public void nastaviButton()
    {
        RankLista.SetActive(false);
        for (int i = 0; i < listaIgracaNaRanku.Count; i++)
        {
            Destroy(listaIgracaNaRanku[i]);
        }
        listaIgracaNaRanku = new List<GameObject>();
        DonjiDio.SetActive(true);
        dnevniOtvoren = false;
        sedmicniOtvoren = false;
        ukupniOtvoren = false;
    }

    public void MenuButton()
    {
        MenuDrop.SetActive(!MenuDrop.activeSelf);
    }

}
