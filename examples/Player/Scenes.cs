// The game's scenes, built in code as a Unity scene file would hold them: objects, the game's scripts, their
// fields, and buttons wired to the scripts' public methods.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.Scenes[0] = Start;
        Host.Scenes[1] = Map;
        Host.Scenes[2] = CameraScene;
        Host.Scenes[3] = Tests;
        // The built-in marker model; the others come from the downloaded bundle.
        GameObject star = Host.MakeAsset(new GameObject("zvijezdica", typeof(MeshRenderer)));
        star.transform.localScale = Vector3.one * 0.5f;
        Host.resources.Add(star);
    }

    private static void Start()
    {
        new GameObject("AssetManager", typeof(AssetManager));
        new GameObject("Prijenos", typeof(Prijenos));
        var terms = new GameObject("Terms").AddComponent<TermsOfUserScript>();
        Button("TermsButton", Ui("Canvas", null, typeof(Canvas)), terms.RedirectTermsOfUse, "Uslovi korištenja");
    }

    private static void Map()
    {
        new GameObject("Map", typeof(OnlineMaps), typeof(OnlineMapsControlBase3D));
        var player = new GameObject("Player");
        Camera camera = MainCamera(new Vector3(0, 400, -400), 45);
        var rotate = camera.gameObject.AddComponent<MapRotate>();
        rotate.player = player;
        rotate.main = camera;
        Transform canvas = Ui("Canvas", null, typeof(Canvas));

        var spawn = new GameObject("MarkerSpawnMap").AddComponent<MarkerSpawnMap>();
        spawn.errorImage = Image("ErrorImage", canvas, false);
        spawn.error = Text("Error", spawn.errorImage.transform, "");
        spawn.najbliziTrofejText = Text("NajbliziTrofej", canvas, "");
        Transform loading = Ui("LoadingCanvas", canvas, typeof(Canvas));
        spawn.loadingCanvas = loading.GetComponent<Canvas>();
        spawn.loadingText = Text("LoadingText", loading, "");
        spawn.errorImageLoading = Image("ErrorImageLoading", loading, false);
        spawn.errorLoading = Text("ErrorLoading", spawn.errorImageLoading.transform, "");

        var score = new GameObject("MapScore").AddComponent<MapScore>();
        score.pozicijaText = Text("Pozicija", canvas, "");
        score.PoeniText = Text("Poeni", canvas, "");
        score.najbliziTrofej = spawn.najbliziTrofejText;

        var board = new GameObject("Scoreboard").AddComponent<prikaziScoreboard>();
        Transform panel = Ui("ScorePanel", canvas);
        panel.gameObject.SetActive(false);
        for (int i = 0; i < 13; i++)
        {
            Text("Ime" + i, panel, "");
            Text("Bodovi" + i, panel, "");
        }
        Button("Zatvori", panel, board.zatvoriPanel, "Zatvori");
        Text("Naslov", panel, "");
        board.panel = panel.gameObject;
        board.errorImage = Image("ScoreError", canvas, false).gameObject;
        board.error = Text("ScoreErrorText", board.errorImage.transform, "");
        Transform donjiDio = Ui("DonjiDio", canvas);
        board.DonjiDio = donjiDio.gameObject;
        Button("TogglePanel", donjiDio, board.togglePanel, "Rezultati");
        Button("DnevniPanel", donjiDio, board.otvoriDnevniPanel, "Dnevni ulov");
        Button("SedmicniPanel", donjiDio, board.otvoriSedmicniPanel, "Sedmični ulov");
        Button("AllTimePanel", donjiDio, board.otvoriAllTimePanel, "Ukupni ulov");
        Button("DnevnaLista", donjiDio, board.prikaziDnevnuRankListu, "Dnevna");
        Button("SedmicnaLista", donjiDio, board.prikaziSedmicnuRankListu, "Sedmična");
        Button("UkupnaLista", donjiDio, board.prikaziAllTimeRankListu, "Ukupna");
        Transform rankLista = Ui("RankLista", canvas);
        rankLista.gameObject.SetActive(false);
        board.RankLista = rankLista.gameObject;
        board.NazivRankListe = Text("NazivRankListe", rankLista, "");
        board.Content = Ui("Content", rankLista);
        Button("Nastavi", rankLista, board.nastaviButton, "Nastavi");
        Transform row = Ui("RankRow", null, typeof(RankRowScript));
        var rowScript = row.GetComponent<RankRowScript>();
        rowScript.Pozicija = Text("Pozicija", row, "");
        rowScript.Ime = Text("Ime", row, "");
        rowScript.Score = Text("Score", row, "");
        board.RowPref = Host.MakeAsset(row.gameObject);

        Button("MenuButton", canvas, board.MenuButton, "Modeli");
        Transform menu = Ui("MenuDrop", canvas);
        menu.gameObject.SetActive(false);
        board.MenuDrop = menu.gameObject;
        var models = Ui("Modeli", menu, typeof(MenuPanelScript)).GetComponent<MenuPanelScript>();
        models.scoreSkripta = board;
        Transform modelButton = Button("ModelButton", null, null).transform;
        Image("Slika", modelButton, true);
        models.slikaPrefab = Host.MakeAsset(modelButton.gameObject);

        var help = new GameObject("Help").AddComponent<HelpScript>();
        Button("HelpButton", canvas, help.ToggleHelp, "Pomoć");
        Transform helpPanel = Ui("HelpPanel", canvas);
        helpPanel.gameObject.SetActive(false);
        help.helpPanel = helpPanel.gameObject;
        help.bosnianVersion = new[] { Text("PomocTekst", helpPanel, "Pronađite trofeje na mapi, priđite im i dodirnite ih.").gameObject };
        help.englishVersion = new[] { Text("HelpText", helpPanel, "Find the trophies on the map, walk up to them and tap them.").gameObject };
        help.englishVersion[0].SetActive(false);
        Button("Bosanski", helpPanel, help.TranslateBosnian, "Bosanski");
        Button("English", helpPanel, help.TranslateEnglish, "English");
        Button("ZatvoriPomoc", helpPanel, help.ToggleHelp, "Zatvori");

        var logout = new GameObject("Logout").AddComponent<FbLogout>();
        Button("LogoutButton", canvas, logout.LogOutOfFacebook, "Odjava");
    }

    private static void CameraScene()
    {
        MainCamera(Vector3.zero, 0);
        Transform canvas = Ui("Canvas", null, typeof(Canvas));
        var phone = new GameObject("PhoneCamera").AddComponent<PhoneCamera>();
        Transform background = Ui("Background", canvas, typeof(RawImage), typeof(AspectRatioFitter));
        phone.backgorund = background.GetComponent<RawImage>();
        phone.backgorund.texture = new Texture2D(1, 1) { name = "DefaultBackground" };
        phone.fit = background.GetComponent<AspectRatioFitter>();

        var item = new GameObject("SetItem").AddComponent<SetItemOnPositionCamera>();
        item.backButton = Button("BackButton", canvas, item.nastaviSaIgrom, "Nazad");
        item.error = Text("Error", canvas, "");
        item.bodoviImage = Image("BodoviImage", canvas, false);
        Text("BodoviText", item.bodoviImage.transform, "Bravo! Predmet je skupljen.");
        Button("NastaviSaIgrom", item.bodoviImage.transform, item.nastaviSaIgrom, "Nastavi");
        item.cameraPermission = Image("CameraPermission", canvas, false);
    }

    private static void Tests()
    {
        MainCamera(Vector3.zero, 0);
        var store = new GameObject("AppstoreTest").AddComponent<AppstoreTestScene>();
        Button("ViewApp", Ui("Canvas", null, typeof(Canvas)), () => store.OnButtonClick("ViewApp"), "View app");
        new GameObject("Spawner", typeof(testInstanciraja));
        var ar = new GameObject("ARObject", typeof(MeshRenderer), typeof(CapsuleCollider), typeof(obrisatiTestdodavanjaKomponenti));
        ar.transform.position = new Vector3(0, 0, 10);
    }

    private static Camera MainCamera(Vector3 position, float pitch)
    {
        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.transform.position = position;
        camera.transform.rotation = Quaternion.Euler(pitch, 0, 0);
        return camera.GetComponent<Camera>();
    }

    private static Transform Ui(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go.transform;
    }

    private static Text Text(string name, Transform parent, string text)
    {
        var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    private static Image Image(string name, Transform parent, bool active)
    {
        Transform t = Ui(name, parent, typeof(Image));
        t.gameObject.SetActive(active);
        return t.GetComponent<Image>();
    }

    private static Button Button(string name, Transform parent, UnityAction onClick, string label = null)
    {
        var button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        if (label != null)
        {
            Text(name + "Text", button.transform, label);
        }
        return button;
    }
}
