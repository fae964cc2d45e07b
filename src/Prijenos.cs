/*
 * Wraps a score server's HTTP endpoints in blocking calls made with WebClient. Each public getter
 * builds its URL and hands it to a private helper that sends the request with the game token as an
 * authorization header. The getter parses the reply with SimpleJSON and treats a reply that has a
 * message field as a failure: it stores that message in PlayerPrefs and returns the PlayerPrefs
 * key as a sentinel string instead of the body, while CollectItem returns false. The token comes
 * from LoginPlayer, which saves it in PlayerPrefs, and every other request carries it. GetMe
 * caches the player id that CollectItem sends.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Globalization;
using System.Net;
using System.Text;
using UnityEngine.UI;


public class Prijenos : MonoBehaviour {

	/// <summary>
	/// Static, so every instance builds scoreboard URLs with the same value; it becomes the path
	/// segment right after the scoreboard base URL.
	/// </summary>
	public static string selectedModelID ="3372";
	/// <summary>
	/// Set in Awake to the first instance that wakes, which is then kept across scene loads.
	/// </summary>
	public static Prijenos prijenos;

	string gameToken;

	/// <summary>
	/// Reads fall back to PlayerPrefs only while the field is null, so a token set in code wins
	/// over the stored one; if the key is absent the getter returns null and checks again on the
	/// next read. The setter only changes memory, and LoginPlayer is what persists it.
	/// </summary>
	public string GameToken {
		get {
			//Token pohranjen u pamt se ucitava pri prvom citanju, jer ga engine ne da citati u konstruktoru
			if (gameToken == null && PlayerPrefs.HasKey("gameToken")) {
				gameToken = PlayerPrefs.GetString("gameToken");
			}
			return gameToken;
		}
		set {
			gameToken= value;
		}
	}

	public string resourceURL_Register = "https://scores.example/promo/register";
	public string resourceURL_Login = "https://scores.example/promo/login";
	public string resourceURL_Me = "https://scores.example/promo/me";
	public string resourceURL_MyScore ="https://scores.example/promo/me/score";
	public string resourceURL_Markers = "https://scores.example/promo/items";
	public string resourceURL_collectMarker = "https://scores.example/promo/userItem";
	public string resourceURL_scoreboardWeekly = "https://scores.example/promo/pub/weekly/";
	public string resourceURL_scoreboardDaily = "https://scores.example/promo/pub/daily/";
	public string resourceURL_scoreboardAllTime = "https://scores.example/promo/pub/monthly/";
	public string resourceURL_modeli = "https://scores.example/promo/models";
	public string resourceURL_linkovi ="https://scores.example/promo/link";
	public string resourceURL_najbliziTrofej = "https://scores.example/promo/me/near";
    public string resourceURL_bundleVersion = "https://scores.example/promo/configuration/BUNDLE_ID";

    /// <summary>
    /// Milliseconds since the Unix epoch, measured in UTC: 1.5 seconds after the epoch gives
    /// "1500". The scoreboard getters append it as a timestamp query value, so every request URL
    /// differs from the last.
    /// </summary>
    public static string TimeStamp() {
        long ticks = (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970,01,01)).TotalMilliseconds;
        return (ticks).ToString();
    }

    void Awake()
	{
        
        // The first instance to wake survives scene changes and becomes the shared one; any later
        // copy destroys its whole GameObject so only one stays alive.
        if (prijenos == null)
        {
            DontDestroyOnLoad(gameObject);
            prijenos = this;
        }
        else if (prijenos != this)
        {
            Destroy(gameObject);
        }
    }

	public string LoginPlayer(string fbToken) 
	{
		// The login request has an empty body, and the external token travels in the facebooktoken
		// header. A reply without a message field counts as success, and its token is kept both in
		// memory and in PlayerPrefs so later sessions can reuse it.
		JSONNode node = JSON.Parse(POST_LoginPlayer (resourceURL_Login, fbToken));
        if (node["message"] == null)
        {
            GameToken = node["token"];
            PlayerPrefs.SetString("gameToken", GameToken);
            return GameToken;
        }
        else {
            string error = "errorLogin";
            PlayerPrefs.SetString("errorLogin", node["message"]);
            return error;
        }
	}

	public string GetMyScore() 
	{
		// On success six integers are cached in PlayerPrefs; prikaziScoreboard reads the three
		// position keys to decide which row to highlight.
		string vratiServer =GET_MyScore (resourceURL_MyScore, GameToken);
		JSONNode node = JSON.Parse (vratiServer);
        if (node["message"] == null)
        {
            PlayerPrefs.SetInt("dnevniRezultat", node["daily"]);
            PlayerPrefs.SetInt("sedmicniRezultat", node["weekly"]);
            PlayerPrefs.SetInt("ukupniRezultat", node["allTime"]);

            PlayerPrefs.SetInt("dnevnaPozicija", node["dailyPosition"]);
            PlayerPrefs.SetInt("sedmicnaPozicija", node["weeklyPosition"]);
            PlayerPrefs.SetInt("ukupnaPozicija", node["allTimePosition"]);

            return vratiServer;
        }
        else {
            string error = "errorMyScore";
            PlayerPrefs.SetString("errorMyScore", node["message"]);
            return error;
        }
    }

	//Pokusaj dohvatiti sa servera svoje podatke
	public string GetMe() 
	{
		string vratiServer = GET_Me(resourceURL_Me,GameToken);
		JSONNode node = JSON.Parse (vratiServer);
        if (node["message"] == null)
        {
            // The id cached here is what POST_CollectMarker sends as the user account id.
            PlayerPrefs.SetInt("playerID", node["id"]);
            return vratiServer;
        }
        else {
            string error = "errorMe";
            PlayerPrefs.SetString("errorMe", node["message"]);
            return error;
        }
    }

	public string GetMarkers(float lon, float lat, double radius) 
	{
			// InvariantCulture keeps a dot as the decimal separator whatever the device locale, so
			// lat 45.5 is sent as 45.5 and not 45,5. lat goes first in the query although lon is
			// the first parameter.
			string markersUrl = resourceURL_Markers + "?lat=" + lat.ToString(CultureInfo.InvariantCulture) + "&lng="+ lon.ToString(CultureInfo.InvariantCulture) + "&radius=" + radius.ToString(CultureInfo.InvariantCulture);
		
			string vratiServer = GET_Markers (markersUrl, GameToken);
			Debug.Log (vratiServer);
			JSONNode node = JSON.Parse (vratiServer);

        if (node["message"] == null)
        {
            return vratiServer;
        }
        else
        {
            // This key is shared with GetLinks, GetNajbliziTrofej, GetModels and GetBundleVersion,
            // so the last failure among them overwrites the stored message.
            string error = "errorItems";
            PlayerPrefs.SetString("errorItems", node["message"]);
            return error;
        }
    }


    public string GetLinks()
    {
        string vratiServer = GET_Links(resourceURL_linkovi, GameToken);
        Debug.Log(vratiServer);
        JSONNode node = JSON.Parse(vratiServer);

        if (node["message"] == null)
        {
            return vratiServer;
        }
        else
        {
            string error = "errorItems";
            PlayerPrefs.SetString("errorItems", node["message"]);
            return error;
        }
    }
    
    public string GetNajbliziTrofej(float lon, float lat, double radius)
    { 

		// Same lat, lng and radius query as GetMarkers, sent to resourceURL_najbliziTrofej.
		string trofejUrl = resourceURL_najbliziTrofej + "?lat=" + lat.ToString(CultureInfo.InvariantCulture) + "&lng=" + lon.ToString(CultureInfo.InvariantCulture) + "&radius=" + radius.ToString(CultureInfo.InvariantCulture);
        string vratiServer = GET_NajbliziTrofej(trofejUrl, GameToken);
        Debug.Log("noooooooooooooooooooooooo" + vratiServer);
        JSONNode node = JSON.Parse(vratiServer);

        if (node["message"] == null)
        {
            return vratiServer;
        }
        else
        {
            string error = "errorItems";
			PlayerPrefs.SetString("errorItems", node["message"]);
            return error;
        }
    }

    public bool CollectItem() 
	{
		string response = POST_CollectMarker(resourceURL_collectMarker, GameToken); ;
        // Here success is an empty reply body; any other body is taken as an error, its message is
        // stored and the method reports false.
        if (response == "")
        {
            return true;
        }
        else
        {
            JSONNode node = JSON.Parse(response);
            PlayerPrefs.SetString("errorCollectItem", node["message"]);
            return false;
        }
    }


	//WEEKLY
	public string GetWeeklyScoreboard() 
	{
		// The URL is the base, then selectedModelID, then the timestamp: with selectedModelID "7"
		// and a timestamp of 1500 it ends in weekly/7?timestamp=1500.
		var weeklyResult = GET_weeklyScoreboard (resourceURL_scoreboardWeekly + selectedModelID + "?timestamp=" + TimeStamp() , GameToken);
		JSONNode node = JSON.Parse (weeklyResult);
		if (node["message"] == null) {
			return weeklyResult;
		} else{
			string error = "errorWeeklyScoreboard";
			PlayerPrefs.SetString("errorWeeklyScoreboard",node["message"]);
			return error;
		}
	 }
	//DAILY
	public string GetDailyScoreboard() 
	{
			// Same URL pattern as the weekly board, built on the daily base URL.
			var dailyResult = GET_dailyScoreboard (resourceURL_scoreboardDaily + selectedModelID +"?timestamp="+ TimeStamp(), GameToken);
			JSONNode node = JSON.Parse (dailyResult);
		if (node["message"] == null) {
			return dailyResult;
		} else{
			string error = "errorDailyScoreboard";
			PlayerPrefs.SetString("errorDailyScoreboard",node["message"]);
			return error;
		}

	}
	//ALLTIME
	public string GetAllTimeScoreboard() 
	{
			var allTimeResult = GET_allTimeScoreboard (resourceURL_scoreboardAllTime + selectedModelID +"?timestamp="+TimeStamp(), GameToken);
			JSONNode node = JSON.Parse (allTimeResult);
		if (node["message"] == null) {
			return allTimeResult;
		} else{
			string error = "errorAllTimeScoreboard";
			PlayerPrefs.SetString("errorAllTimeScoreboard",node["message"]);
			return error;
		}
	}

	//MODELI
	public string GetModels() 
	{
		string vratiServer = GET_Models(resourceURL_modeli,GameToken);
		Debug.Log ("Modeliiiiiiiiiiiiiiiiiiiiii"+vratiServer);
		JSONNode node = JSON.Parse (vratiServer);
		if (node["message"] == null) {
			return vratiServer;
		} else{
			string error = "errorItems";
			PlayerPrefs.SetString("errorItems",node["message"]);
			return error;
		}
	}

    //BUNDLE VERSION
    public string GetBundleVersion() {
        var bundleVersion = GET_BundleVersion(resourceURL_bundleVersion, GameToken);
        Debug.Log("Bundle versionnn : " + bundleVersion);
        JSONNode node = JSON.Parse(bundleVersion);
        if (node["message"] == null)
        {
            return bundleVersion;
        }
        else
        {
            string error = "errorItems";
            PlayerPrefs.SetString("errorItems", node["message"]);
            return error;
        }
    }


	private string POST_LoginPlayer(string url, string fbToken) 
	{
		// A network failure or an HTTP error status is thrown by WebClient as a WebException;
		// nothing in this class catches it, so it reaches the caller of the public method.
		using (var wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers[HttpRequestHeader.ContentType] = "application/json";
			wb.Headers.Add ("facebooktoken", fbToken);
				
			string parametri = "";
			
			return wb.UploadString (url, "POST", parametri);
		}

	}

	/// <summary>
	/// Every GET helper follows this pattern: a new WebClient per call, UTF-8 decoding of the
	/// reply, and the bare token as the authorization header value with no scheme prefix.
	/// </summary>
	private string GET_Models(string url, string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("Authorization", gameToken);
			return wb.DownloadString(url);
		}

	}

	private string GET_MyScore(string url,string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("authorization", gameToken);
			return wb.DownloadString(url);
		}

	}

	private string GET_Me(string url,string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("authorization", gameToken);
			return wb.DownloadString(url);
		}
		
	}

	private string GET_Markers(string url, string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("authorization", gameToken);
			return wb.DownloadString(url);
		}
		
	}

    private string GET_Links(string url, string gameToken)
    {
        using (WebClient wb = new WebClient())
        {
            wb.Encoding = Encoding.UTF8;
            wb.Headers.Add("authorization", gameToken);
            return wb.DownloadString(url);
        }
    }

    private string GET_NajbliziTrofej(string url, string gameToken)
    {
		Debug.Log ("tu smo ----------------<");
        using (WebClient wb = new WebClient())
        {
            wb.Encoding = Encoding.UTF8;
            wb.Headers.Add("authorization", gameToken);
			var odgovor = wb.DownloadString(url);
			Debug.Log ("tu smo ------------" + odgovor);

            return odgovor;
        }
    }

	private string POST_CollectMarker(string url, string gameToken) 
	{
		using (WebClient wb = new WebClient ())
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers [HttpRequestHeader.ContentType] = "application/json";
			wb.Headers.Add ("authorization", gameToken);

			string temp = "{";
			string temp2 = "}";

			// A literal brace inside a format string would have to be doubled, so here the braces
			// come in as arguments {2} and {3}. With playerID 5 and markerID 9 the body is {
			// "userAccount": { "id": 5 },  "item": { "id": 9 } }. PlayerPrefs.GetInt yields 0 for
			// a missing key, so either id falls back to 0.
			string parametri = String.Format("{2} \"userAccount\": {2} \"id\": {0} {3},  \"item\": {2} \"id\": {1} {3} {3}",PlayerPrefs.GetInt("playerID"), PlayerPrefs.GetInt("markerID"),temp,temp2);
			return wb.UploadString (url, "POST", parametri);
		}
	}

	private string GET_weeklyScoreboard(string url,string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("authorization", gameToken);
			return wb.DownloadString(url);
		}
		
	}
	private string GET_dailyScoreboard(string url,string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("authorization", gameToken);
			return wb.DownloadString(url);
		}
		
	}
	private string GET_allTimeScoreboard(string url, string gameToken) 
	{
		using (WebClient wb = new WebClient()) 
		{
			wb.Encoding = Encoding.UTF8;
			wb.Headers.Add("authorization", gameToken);
			return wb.DownloadString(url);
		}
		
	}
    private string GET_BundleVersion(string url, string gameToken) {
        using (WebClient wb = new WebClient())
        {
            wb.Encoding = Encoding.UTF8;
            wb.Headers.Add("Authorization", gameToken);
            return wb.DownloadString(url);
        }
    }
}
