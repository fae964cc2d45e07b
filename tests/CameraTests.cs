using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// The same click that MapTests shows opens the camera scene for item 101, the marker near
    /// enough to the default position.
    /// </summary>
    private const string AtTheNearItem = "click trofej(Clone)(Clone)";

    /// <summary>
    /// Reads the alpha that CrossFadeAlpha drives frame by frame in the UI stub's Graphic.Update.
    /// </summary>
    private static float PointsAlpha() => Host.Find("BodoviImage").GetComponent<Image>().canvasRenderer.GetAlpha();

    [Fact]
    public void The_tapped_item_appears_in_front_of_the_camera_after_two_and_a_half_seconds()
    {
        // Waiting 2.4 s and then 0.2 s more brackets the 2.5 s delay: the item must be absent at
        // 2.4 s and present at 2.6 s.
        using var game = Game.OnMap().Run(AtTheNearItem, "wait 2.4");
        Assert.False(Game.Shown("trofej(Clone)"));
        game.Run("wait 0.2");
        GameObject item = Host.Find("trofej(Clone)");
        // The dot product with the camera's forward axis is the item's distance along the view
        // direction, not its full distance from the origin.
        Assert.InRange(Vector3.Dot(item.transform.position, Camera.main.transform.forward), 28, 42);
        Assert.Equal("trofej", item.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(0.03f, item.GetComponent<CapsuleCollider>().radius);
        Assert.NotNull(item.GetComponent<OnClickTest>());
    }

    [Fact]
    public void Tapping_the_item_collects_it_and_continue_goes_back_to_the_map()
    {
        // After the item is shown at 3 s, this click is the tap on the item itself, not on the map
        // marker.
        using var game = Game.OnMap().Run(AtTheNearItem, "wait 3", "click trofej(Clone)");
        Assert.False(Game.Shown("trofej(Clone)"));
        // markerID being gone shows the collected marker is no longer kept as the chosen one.
        Assert.False(PlayerPrefs.HasKey("markerID"));
        Assert.Equal((1, 15), (PlayerPrefs.GetInt("itemCollected"), PlayerPrefs.GetInt("ukupniRezultat")));
        // Asks the server for markers around the same point Game.AtPlace uses; item 101 must no
        // longer be among them.
        Assert.DoesNotContain("\"id\":101", new Prijenos().GetMarkers(18.4131f, 43.8563f, 140));
        Assert.False(Game.Shown("BackButton"));
        // Alpha is still 0 right after collecting. At 0.25 s it must read 0.5 to 3 digits: a fade
        // from 0 to 1 over 0.5 s gives 0 + 1 × 0.25 / 0.5 = 0.5 in the stub's linear Update.
        Assert.Equal(0, PointsAlpha());
        game.Run("wait 0.25");
        Assert.Equal(0.5f, PointsAlpha(), 3);
        // Continuing returns to scene 1 and clears the itemCollected counter set above.
        game.Run("wait 0.5", "click NastaviSaIgrom");
        Assert.Equal(1, Host.sceneIndex);
        Assert.False(PlayerPrefs.HasKey("itemCollected"));
    }

    [Fact]
    public void A_refused_collection_keeps_the_server_message()
    {
        // No commands are run; the collection request is made directly with a markerID the server
        // refuses.
        using var game = new Game();
        PlayerPrefs.SetInt("markerID", 106);
        Assert.False(new Prijenos().CollectItem());
        Assert.Equal("Item already collected", PlayerPrefs.GetString("errorCollectItem"));
    }

    [Fact]
    public void A_touch_that_hits_the_AR_object_collects_the_item()
    {
        // markerID is set only after the AR scene (3) has loaded and run briefly, so the touches
        // below use it.
        using var game = new Game().Run("wait 0.1", "load 3", "wait 0.05");
        PlayerPrefs.SetInt("markerID", 102);
        // A touch at the corner misses the object: the scene stays 3 and nothing is collected.
        game.Run("touch 0 0");
        Assert.Equal(3, Host.sceneIndex);
        Assert.False(PlayerPrefs.HasKey("itemCollected"));
        game.Run("touch 540 960");
        Assert.Equal(1, PlayerPrefs.GetInt("itemCollected"));
        Assert.DoesNotContain("\"id\":102", new Prijenos().GetMarkers(18.4131f, 43.8563f, 140));
        // The camera scene opens on the points, before its own item has been placed.
        game.Run("wait 0.1");
        Assert.Equal(2, Host.sceneIndex);
        Assert.True(Game.Shown("BodoviImage") && !Game.Shown("BackButton"));
        // Assert.DoesNotContain with a predicate scans every log line for the word, so any logged
        // exception fails the test.
        Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void The_AR_object_orbits_the_camera_and_grows()
    {
        // Checks the object's state after 2 s of the AR scene.
        using var game = new Game().Run("load 3", "wait 2");
        Transform ar = Host.Find("ARObject").transform;
        // A distance of 10 from the origin with z not equal to 10 shows the object is no longer at
        // (0, 0, 10), while its radius is unchanged.
        Assert.Equal(10, ar.position.magnitude, 3);
        Assert.NotEqual(10, ar.position.z);
        Assert.InRange(ar.localScale.x, 2, 5);
    }

    [Fact]
    public void Escape_goes_back_to_the_map_from_the_camera_and_AR_scenes()
    {
        using var game = Game.OnMap().Run(AtTheNearItem, "wait 3", "key Escape");
        Assert.Equal(1, Host.sceneIndex);
        // activeScene is set to 2 before the AR scene's Escape, and the map (1) is still the
        // expected result.
        PlayerPrefs.SetInt("activeScene", 2);
        game.Run("load 3", "wait 0.05", "key Escape");
        Assert.Equal(1, Host.sceneIndex);
        // Leaving through Escape also clears the chosen marker.
        Assert.False(PlayerPrefs.HasKey("markerID"));
    }

    [Fact]
    public void The_front_camera_fills_the_background_upright()
    {
        // Checks the background set up by the camera scene (2) after 0.1 s.
        using var game = new Game().Run("load 2", "wait 0.1");
        RawImage background = Host.Find("Background").GetComponent<RawImage>();
        Assert.Equal("Front Camera", background.texture.name);
        // 1280 / 720 ≈ 1.778, the width over height of the front camera's frame.
        Assert.Equal(1280f / 720f, background.GetComponent<AspectRatioFitter>().aspectRatio);
        // A y scale of −1 mirrors the image vertically.
        Assert.Equal(-1, background.rectTransform.localScale.y);
        // The stub's eulerAngles maps each angle into [0, 360): a −90° turn gives (−90 % 360 +
        // 360) % 360 = 270. The comparison keeps 3 digits because the value comes through
        // quaternion float math.
        Assert.Equal(270, background.rectTransform.localEulerAngles.z, 3);
    }

    [Fact]
    public void Without_a_camera_the_default_background_stays()
    {
        using var game = new Game();
        // The device list is emptied before the camera scene loads, so the scene finds no camera
        // from the start.
        Host.webCams = new WebCamDevice[0];
        game.Run("load 2", "wait 0.1");
        // Assert.Contains on the list of strings looks for a line equal to the message, not one
        // merely containing it.
        Assert.Contains("No camera detected", game.Log);
        Assert.Equal("DefaultBackground", Host.Find("Background").GetComponent<RawImage>().texture.name);
    }
}
