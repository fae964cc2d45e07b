// The start: logs in with a Facebook token, loads scene 0 and feeds the game the commands read from standard
// input, one a line, printing the game's Debug.Log lines as they come. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public static class Player
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Player FBTOKEN (with http_proxy pointing at the server stand-in)");
            return 2;
        }
        Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
        return 0;
    }

    public static void Start(string fbToken)
    {
        Host.Reset();
        Scenes.Register();
        FB.accessToken = fbToken;
        var prijenos = new Prijenos();
        if (prijenos.LoginPlayer(fbToken) == "errorLogin")
        {
            Debug.Log("Login failed: " + PlayerPrefs.GetString("errorLogin"));
        }
        else
        {
            Debug.Log("Logged in: " + prijenos.GetMe());
        }
        Host.LoadScene(0);
    }

    // Runs one command; false once the player has quit.
    public static bool Execute(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a.FirstOrDefault())
        {
            case null:
                break;
            case "gps":
                Host.gpsEnabled = a[1] != "off";
                if (Host.gpsEnabled)
                {
                    Host.gpsLon = Number(a[1]);
                    Host.gpsLat = Number(a[2]);
                }
                break;
            case "wait":
                Host.Run(Number(a[1]));
                break;
            case "click":
                GameObject target = Host.Find(string.Join(" ", a.Skip(1)));
                if (target == null)
                {
                    Host.Output("No active object named " + string.Join(" ", a.Skip(1)));
                    break;
                }
                Host.Tap(target);
                Host.Frame();
                break;
            case "touch":
                Touch(TouchPhase.Began, a[1], a[2]);
                break;
            case "drag":
                Touch(TouchPhase.Began, a[1], a[2]);
                Touch(TouchPhase.Moved, a[3], a[4]);
                break;
            case "key":
                Host.keysDown.Add(Enum.Parse<KeyCode>(a[1]));
                Host.Frame();
                Host.keysDown.Clear();
                break;
            case "pref":
                PlayerPrefs.SetString(a[1], string.Join(" ", a.Skip(2)));
                break;
            case "load":
                Host.LoadScene(int.Parse(a[1]));
                break;
            case "show":
                Host.Show();
                break;
            case "quit":
                return false;
            default:
                Host.Output("Unknown command: " + line);
                break;
        }
        return !Host.quitRequested;
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static void Touch(TouchPhase phase, string x, string y)
    {
        Host.touches.Add(new Touch { position = new Vector2(Number(x), Number(y)), phase = phase });
        Host.Frame();
        Host.touches.Clear();
    }
}
