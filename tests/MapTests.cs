/*
 * Checks the map scene through Game's commands: centring on the GPS position, one 3D marker per
 * nearby item, GPS errors, following the player and reloading markers after a move, taps on near
 * and far markers, camera dragging, Escape, and the position and points shown from the last score
 * fetch. Marker finds a marker by the id kept in its MarkerSpawnMap.MarkerCustomData, and
 * MarkerLoads counts log lines starting with "nooooo" as marker loads. After Game.OnMap that count
 * is already 1, and a GPS error leaves it at 0.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// First throws if no marker has the id, and the cast throws if a marker's customData is
    /// another type. For id 103, which has two markers, the first one found is used.
    /// </summary>
    private static OnlineMapsMarker3D Marker(int id) =>
        OnlineMapsControlBase3D.instance.markers3D.First(m => ((MarkerSpawnMap.MarkerCustomData)m.customData).id == id);

    private static int MarkerLoads(Game game) => game.Log.Count(l => l.StartsWith("nooooo"));

    [Fact]
    public void The_map_centres_on_the_player_and_puts_a_marker_on_each_nearby_item()
    {
        // Where the device writes decimals with a comma, the query still carries the server's dots.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A copy of the invariant culture with only the decimal separator changed to a comma.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        using var game = Game.OnMap();
        // The culture is restored right after the map has loaded, so only the startup and marker
        // query run under the comma.
        CultureInfo.CurrentCulture = culture;
        // Both coordinates are compared at once as an exact float tuple.
        Assert.Equal((18.4131f, 43.8563f), (OnlineMaps.instance.position.x, OnlineMaps.instance.position.y));
        Assert.Equal("13 m.", Game.Text("NajbliziTrofej"));
        Assert.False(Game.Shown("LoadingCanvas"));
        // The star model is also in Resources, so its item gets a second marker.
        var ids = OnlineMapsControlBase3D.instance.markers3D.Select(m => ((MarkerSpawnMap.MarkerCustomData)m.customData).id);
        // Sorting first makes the check independent of the order in which markers were added.
        Assert.Equal(new[] { 101, 102, 103, 103 }, ids.OrderBy(i => i));
        Assert.Equal("trofej", Marker(102).instance.GetComponent<MeshRenderer>().material.name);
        Assert.True(Marker(102).instance.activeSelf);
    }

    [Fact]
    public void With_the_gps_off_the_map_asks_for_it_and_loads_nothing()
    {
        // No gps command is run, so the map loads with the location service off.
        using var game = new Game().Run("load 1", "wait 1");
        Assert.Equal("Molimo uključite GPS na Vašem uređaju.", Game.Text("ErrorLoading"));
        Assert.Empty(OnlineMapsControlBase3D.instance.markers3D);
    }

    [Theory]
    [InlineData(LocationServiceStatus.Failed, 1)]
    [InlineData(LocationServiceStatus.Initializing, 21)]
    public void Gps_that_fails_or_never_starts_shows_an_error(LocationServiceStatus status, float seconds)
    {
        using var game = new Game();
        // Set before the gps command and the map load, so the location service reports this status
        // when the map starts it. Failed is checked after 1 s and Initializing only after 21 s.
        Host.gpsStart = status;
        game.Run(Game.AtPlace, "load 1", "wait " + seconds);
        Assert.Equal("Došlo je do greške prilikom uključivanja GPS-a.", Game.Text("ErrorLoading"));
        Assert.Empty(OnlineMapsControlBase3D.instance.markers3D);
        // Zero marker loads means the marker request is never made, unlike a normal start, which
        // logs one.
        Assert.Equal(0, MarkerLoads(game));
    }

    [Fact]
    public void The_map_follows_the_player_and_reloads_the_markers_50_m_away()
    {
        using var game = Game.OnMap();
        // Marker 101's height changes within 0.1 s while marker 102 stays at y 30, so only marker
        // 101 moves up and down.
        float y = Marker(101).instance.transform.position.y;
        game.Run("wait 0.1");
        Assert.NotEqual(y, Marker(101).instance.transform.position.y);
        Assert.Equal(30, Marker(102).instance.transform.position.y);
        // A move of 0.00005° in each coordinate is about 5.6 m north and 4 m east at this
        // latitude, roughly 7 m. The map follows it, but no new marker load is logged.
        game.Run("gps 18.41315 43.85635", "wait 0.1");
        Assert.Equal(18.41315f, OnlineMaps.instance.position.x);
        Assert.Equal(1, MarkerLoads(game));
        // 0.001° of longitude at latitude 43.86° is about 111 320 × 0.001 × cos 43.86° ≈ 80 m,
        // past 50 m, so a second load is logged.
        game.Run("gps 18.4141 43.8563", "wait 0.5");
        Assert.Equal(2, MarkerLoads(game));
        // After the reload, marker 101 no longer carries the MarkerBounce0 component.
        Assert.Null(Marker(101).instance.GetComponent<MarkerBounce0>());
    }

    [Fact]
    public void Tapping_a_near_marker_keeps_it_and_opens_the_camera_scene()
    {
        using var game = Game.OnMap().Run("click trofej(Clone)(Clone)");
        Assert.Equal(2, Host.sceneIndex);
        // The chosen marker's id, score, title and model name are kept in PlayerPrefs for the
        // camera scene.
        Assert.Equal((101, 10, "Trofej kod fontane", "trofej"), (PlayerPrefs.GetInt("markerID"), PlayerPrefs.GetInt("markerScore"),
            PlayerPrefs.GetString("markerTitle"), PlayerPrefs.GetString("markerName")));
    }

    [Fact]
    public void Tapping_a_far_marker_says_so_for_two_seconds()
    {
        using var game = Game.OnMap();
        // Host.Tap goes straight to the marker object instead of through a click by name.
        Host.Tap(Marker(102).instance);
        game.Run("wait 1.9");
        Assert.Equal("Nalazite se predaleko od odabranog objekta.", Game.Text("Error"));
        // The message is still there at 1.9 s and gone at 2.1 s, bracketing its two seconds.
        game.Run("wait 0.2");
        Assert.False(Game.Shown("ErrorImage"));
        // The star's marker gives its own far message and likewise neither changes scene nor
        // stores a markerID.
        Host.Tap(Marker(103).instance);
        Assert.Equal("Nalazite se predaleko od zvijezdice.", Game.Text("Error"));
        Assert.Equal(1, Host.sceneIndex);
        Assert.False(PlayerPrefs.HasKey("markerID"));
    }

    [Fact]
    public void Dragging_turns_the_camera_around_the_player_and_escape_quits_from_the_map()
    {
        using var game = Game.OnMap();
        Vector3 before = Camera.main.transform.position;
        // A horizontal drag of 500 px must change x but keep the camera's distance from the
        // origin, to 2 digits.
        game.Run("drag 100 100 600 100");
        Vector3 after = Camera.main.transform.position;
        Assert.NotEqual(before.x, after.x);
        Assert.Equal(before.magnitude, after.magnitude, 2);
        game.Run("drag 100 100 100 600");
        // A vertical drag must change the height by 10 to 100 units, again at the same distance.
        Assert.InRange(System.Math.Abs(after.y - Camera.main.transform.position.y), 10, 100);
        Assert.Equal(before.magnitude, Camera.main.transform.position.magnitude, 2);
        // Escape on the map does not quit until activeScene is set to 1.
        game.Run("key Escape");
        Assert.False(Host.quitRequested);
        PlayerPrefs.SetInt("activeScene", 1);
        game.Run("key Escape");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void The_map_shows_my_position_and_points_from_the_last_score_fetch()
    {
        using var game = new Game();
        // The score is fetched before the map loads, and the map shows the rank and points from
        // that fetch.
        new Prijenos().GetMyScore();
        game.Run("load 1");
        Assert.Equal(("#2", "5"), (Game.Text("Pozicija"), Game.Text("Poeni")));
    }
}
