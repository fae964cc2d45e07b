/*
 * xUnit tests that drive a Game harness with scripted commands such as wait, load, click and pref,
 * then check what the run leaves behind in AssetManager, Prijenos, PlayerPrefs, the Host scene
 * state and the game log. Each Game is disposed by its using declaration at the end of the test.
 * Several checks read static fields, such as Prijenos.selectedModelID and Host.isEditor, so a test
 * sets those fields itself when its result depends on them. The last test checks OnlineMapsXMLList
 * by itself, with no game running.
 */
using System.Linq;
using System.Xml;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_downloads_the_models_and_materials_and_selects_the_last_model()
    {
        using var game = new Game();
        // selectedModelID is static, so it is set to "none" first; the check against "3372" can
        // then pass only if the start-up run changed it.
        Prijenos.selectedModelID = "none";
        // The short wait lets the start-up downloads finish before the asserts run.
        game.Run("wait 0.1");
        AssetManager assets = AssetManager.instance;
        Assert.True(assets.ucitano && assets.ucitanoMat);
        Assert.Equal(new[] { "trofej", "zvijezdica" }, assets.listaItema.Select(i => i.name));
        Assert.Equal(new[] { "trofej", "zvijezdica", "tamno" }, assets.listaMateriala.Select(m => m.name));
        // Assert.Equal on two sequences compares them item by item, so publicModeli must hold the
        // same items in the same order.
        Assert.Equal(assets.listaItema, AssetManager.publicModeli);
        Assert.Equal("3372", Prijenos.selectedModelID);
    }

    [Fact]
    public void Bundles_that_fail_to_download_leave_the_asset_lists_empty_and_loaded()
    {
        // The edit lambda leaves the data as it is; only the variant name differs from the default
        // data.
        using var game = new Game(dataFile: Game.Variant("no-assets/game", d => { }));
        game.Run("wait 0.2");
        Assert.True(AssetManager.instance.ucitano && AssetManager.instance.ucitanoMat);
        Assert.Empty(AssetManager.instance.listaItema);
        Assert.Empty(AssetManager.instance.listaMateriala);
        // A failed download must be handled without any exception reaching the log.
        Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void An_empty_models_answer_keeps_the_selected_model_and_leaves_the_model_menu_empty()
    {
        // The variant replaces the models answer with an empty JsonArray.
        using var game = new Game(dataFile: Game.Variant("no-models", d => d["models"] = new System.Text.Json.Nodes.JsonArray()));
        game.Run("wait 0.1", Game.AtPlace, "load 1", "click MenuButton", "wait 0.1");
        Assert.True(AssetManager.instance.ucitano);
        Assert.Equal("3372", Prijenos.selectedModelID);
        // With no models, the Modeli menu gets no child entries.
        Assert.Equal(0, Host.Find("Modeli").transform.childCount);
    }

    [Fact]
    public void Login_stores_the_game_token_and_my_id()
    {
        using var game = new Game("fb-kenan");
        Assert.NotEmpty(PlayerPrefs.GetString("gameToken"));
        Assert.Equal(2, PlayerPrefs.GetInt("playerID"));
        // The Prijenos that the engine builds with scene 0 has the stored token too.
        Assert.Equal(PlayerPrefs.GetString("gameToken"), Host.Find("Prijenos").GetComponent<Prijenos>().GameToken);
        Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void An_unknown_facebook_token_gives_the_server_message()
    {
        using var game = new Game("fb-nobody");
        // On failure LoginPlayer returns the PlayerPrefs key that holds the server's message,
        // which the next line reads.
        Assert.Equal("errorLogin", new Prijenos().LoginPlayer("fb-nobody"));
        Assert.Equal("Unknown Facebook token", PlayerPrefs.GetString("errorLogin"));
        // A failed login stores no game token.
        Assert.False(PlayerPrefs.HasKey("gameToken"));
    }

    [Fact]
    public void Links_come_from_the_server_and_a_server_message_gives_errorItems()
    {
        using var game = new Game();
        Assert.Contains("\"Pravila\"", new Prijenos().GetLinks());
        // With the token "expired", GetLinks returns the error key instead of the links text.
        Assert.Equal("errorItems", new Prijenos { GameToken = "expired" }.GetLinks());
        Assert.Equal("Unauthorized", PlayerPrefs.GetString("errorItems"));
    }

    [Fact]
    public void Terms_opens_the_terms_page()
    {
        // Run returns the Game, so it can be chained into the using declaration.
        using var game = new Game().Run("click TermsButton");
        Assert.Contains("OpenURL http://www.gamesite.example/terms", game.Log);
    }

    [Fact]
    public void Log_out_ends_the_facebook_session_and_goes_back_to_the_start()
    {
        using var game = new Game().Run("load 1", "click LogoutButton");
        Assert.Null(FB.accessToken);
        Assert.Equal(0, Host.sceneIndex);
        Assert.True(Game.Shown("TermsButton"));
    }

    [Fact]
    public void View_app_opens_the_store_page_and_only_logs_in_the_editor()
    {
        using var game = new Game().Run("load 3", "click ViewApp");
        Assert.Contains("OpenURL market://details?id=com.example.app", game.Log);
        // The log is cleared after the switch to editor mode, so the checks that follow see only
        // the second click.
        Host.isEditor = true;
        game.Log.Clear();
        game.Run("click ViewApp");
        Assert.Contains("AppstoreTestScene:: Cannot view app in Editor.", game.Log);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("OpenURL"));
    }

    [Fact]
    public void The_spawn_test_places_the_named_item_with_the_dark_material_after_ten_seconds()
    {
        // This first pass sets no pref and only checks that spawning after ten seconds logs no
        // exception.
        using var game = new Game().Run("wait 0.1", "load 3", "wait 10.1");
        Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
        // The 9.9 second wait stops just before the ten-second mark, so the item must not exist
        // yet.
        game.Run("pref tamno trofej", "load 3", "wait 9.9");
        Assert.False(Game.Shown("trofej(Clone)"));
        // The extra 0.2 seconds crosses ten seconds, which triggers the spawn.
        game.Run("wait 0.2");
        GameObject item = Host.Find("trofej(Clone)");
        Assert.InRange((item.transform.position - Host.Find("Spawner").transform.position).magnitude, 0, 4);
        Assert.Equal("tamno", item.GetComponent<MeshRenderer>().material.name);
        // Only one copy may be spawned, so no clone of the clone exists.
        Assert.False(Game.Shown("trofej(Clone)(Clone)"));
    }

    [Fact]
    public void Xml_list_counts_indexes_and_enumerates_its_nodes()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<r><a/><b/></r>");
        var list = new OnlineMapsXMLList(doc.DocumentElement.ChildNodes);
        Assert.Equal(2, list.count);
        Assert.Equal("b", list[1].element.Name);
        // An index past the end returns a wrapper whose isNull is true instead of throwing; a list
        // built with no nodes behaves the same way.
        Assert.True(list[2].isNull);
        Assert.True(new OnlineMapsXMLList()[0].isNull);
        // The list enumerates OnlineMapsXML wrappers in document order.
        Assert.Equal(new[] { "a", "b" }, list.Cast<OnlineMapsXML>().Select(x => x.element.Name));
    }
}
