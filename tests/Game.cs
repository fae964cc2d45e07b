// Test helper: a fresh server stand-in on a free local port, and the game started on it through examples/Player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    public const string AtPlace = "gps 18.4131 43.8563";
    public readonly List<string> Log = new List<string>();
    private readonly WebApplication server;

    public Game(string fbToken = "fb-amra", string dataFile = "game.json")
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = GameServer.Start(Path.Combine(AppContext.BaseDirectory, "data", dataFile), port);
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        // The device trusts the stand-in's certificate for scores.example, and no other unknown one.
        ServicePointManager.ServerCertificateValidationCallback = (_, certificate, _, errors) => errors == SslPolicyErrors.None
            || errors == SslPolicyErrors.RemoteCertificateChainErrors && certificate.GetCertHashString() == GameServer.Certificate.Thumbprint;
        Prijenos.selectedModelID = "3372";
        prikaziScoreboard.dnevniOtvoren = prikaziScoreboard.sedmicniOtvoren = prikaziScoreboard.ukupniOtvoren = false;
        Host.Output = Log.Add;
        Player.Start(fbToken);
    }

    // Started, bundles downloaded, on the map at the place of the default data's items.
    public static Game OnMap(string gps = AtPlace) => new Game().Run("wait 0.1", gps, "load 1", "wait 3");

    // A copy of the default data, changed, beside it (the asset files are served from the data file's folder, so a
    // name in a folder of its own has none).
    public static string Variant(string name, Action<JsonNode> change)
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "data");
        JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "game.json")));
        change(data);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, name)));
        File.WriteAllText(Path.Combine(folder, name + ".json"), data.ToJsonString());
        return name + ".json";
    }

    public Game Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Execute(command);
        }
        return this;
    }

    public static string Text(string name) => Host.Find(name).GetComponent<Text>().text;

    public static bool Shown(string name) => Host.Find(name) != null;

    public void Dispose() => server.DisposeAsync().AsTask().Wait();
}
