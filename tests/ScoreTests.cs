/*
 * Checks the rank lists and the score panel through Game's commands. It covers the rows built from
 * the server's players, the error text when a board request brings back a server message, and the
 * panel's marking of the player's own row. It also covers how the panel cuts a long list down, the
 * model buttons that switch the rank list, and the help panel's languages. Rows turns each child
 * of the object named Content, each carrying a RankRowScript, into a "rank name score" string, and
 * gives an empty array when Content has no children.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class ScoreTests
{
    private static string[] Rows()
    {
        Transform content = Host.Find("Content").transform;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<RankRowScript>())
            .Select(r => r.Pozicija.text + " " + r.Ime.text + " " + r.Score.text).ToArray();
    }

    [Fact]
    public void A_rank_list_shows_a_row_per_player_and_continue_closes_it()
    {
        // Opening the all-time list hides DonjiDio; continuing from the menu closes both the list
        // and the menu and brings DonjiDio back.
        using var game = Game.OnMap().Run("click UkupnaLista");
        Assert.Equal("All time rank lista", Game.Text("NazivRankListe"));
        Assert.Equal(new[] { "1 Kenan null 25", "2 Amra Hodzic 5" }, Rows());
        Assert.False(Game.Shown("DonjiDio"));
        game.Run("click MenuButton");
        Assert.True(Game.Shown("MenuDrop"));
        game.Run("click Nastavi", "click MenuButton");
        Assert.False(Game.Shown("RankLista") || Game.Shown("MenuDrop"));
        Assert.True(Game.Shown("DonjiDio"));
        // The scoreboard's list of ranked players must be emptied when the list closes.
        Assert.Empty(Host.Find("Scoreboard").GetComponent<prikaziScoreboard>().listaIgracaNaRanku);
    }

    [Theory]
    [InlineData("DnevnaLista")]
    [InlineData("SedmicnaLista")]
    [InlineData("UkupnaLista")]
    [InlineData("DnevniPanel")]
    [InlineData("SedmicniPanel")]
    [InlineData("AllTimePanel")]
    public void A_server_message_on_a_board_asks_to_check_the_connection(string button)
    {
        // TogglePanel is clicked first so the panel buttons can be clicked too. Model id 9999 is
        // one the server answers with a message instead of a board.
        using var game = Game.OnMap().Run("click TogglePanel");
        Prijenos.selectedModelID = "9999";
        game.Run("click " + button);
        // The expected text is matched character for character, including the mark after
        // Provjerite.
        Assert.Equal("Provjerite¸Vašu internet konekciju.", Game.Text("ScoreErrorText"));
        Assert.False(Game.Shown("RankLista"));
    }

    [Fact]
    public void The_score_panel_lists_the_board_with_my_row_marked()
    {
        using var game = Game.OnMap();
        new Prijenos().GetMyScore();
        game.Run("click TogglePanel", "click AllTimePanel");
        // Rows carry two leading spaces before the rank and two trailing spaces after the score.
        Assert.Equal(("  1. Kenan null", "25  "), (Game.Text("Ime0"), Game.Text("Bodovi0")));
        // The player's own row is the one wrapped in colour, size and bold tags.
        Assert.Equal("<color=#FFFFFFFF><size=17><b>  2. Amra Hodzic</b></size></color>", Game.Text("Ime1"));
        // With two players, the third name field stays empty.
        Assert.Equal("", Game.Text("Ime2"));
        Assert.Equal("<color=#FFFFFF><b>AllTime ulov</b></color>", Game.Text("Naslov"));
        Assert.Equal("<color=#FFFFFF>Zatvori</color>", Game.Text("ZatvoriText"));
        game.Run("click Zatvori");
        Assert.False(Game.Shown("ScorePanel"));
    }

    [Theory]
    [InlineData("DnevniPanel")]
    [InlineData("SedmicniPanel")]
    [InlineData("AllTimePanel")]
    public void Ranked_eleventh_the_closed_panel_opens_on_the_top_five_and_my_row_among_its_true_ranks(string button)
    {
        // Players 2 to 11 score 25, I score 15, players 12 to 14 score 5: fourteen rows, mine the eleventh.
        string data = Game.Variant("eleventh", d =>
        {
            // Players 3 to 11 collect item 105 and players 12 to 14 item 106, and player 1 also
            // collects item 104, giving the scores in the comment above.
            for (int id = 3; id <= 14; id++)
            {
                d["players"].AsArray().Add(new JsonObject { ["id"] = id, ["facebookToken"] = "fb-" + id, ["firstName"] = "P" + id });
                d["collections"].AsArray().Add(new JsonObject { ["player"] = id, ["item"] = id <= 11 ? 105 : 106, ["daysAgo"] = 0 });
            }
            d["collections"].AsArray().Add(new JsonObject { ["player"] = 1, ["item"] = 104, ["daysAgo"] = 0 });
        });
        // Variant wrote eleventh.json beside game.json, so this Game's server reads the changed
        // data.
        using var game = new Game(dataFile: data).Run("load 1");
        new Prijenos().GetMyScore();
        game.Run("click " + button);
        Assert.True(Game.Shown("ScorePanel"));
        // Fields 0 to 4 hold ranks 1 to 5: Kenan, then P3 to P6. Field 5 is the "..." gap.
        Assert.Equal(("  5. P6 null", "   ..."), (Game.Text("Ime4"), Game.Text("Ime5")));
        // After the gap, the fields resume at rank 8: field 6 + (rank − 8), so rank 14 lands in
        // field 12 and rank 11, mine, in field 9. Tied scores still get consecutive numbers.
        Assert.Equal(("  8. P9 null", "  14. P14 null"), (Game.Text("Ime6"), Game.Text("Ime12")));
        Assert.Matches("<size=17>.*  11. Amra Hodzic<", Game.Text("Ime9"));
        Assert.Equal("  12. P12 null", Game.Text("Ime10"));
    }

    [Fact]
    public void A_model_button_shows_the_open_rank_list_for_that_model()
    {
        // The model menu is checked 0.1 s after it opens, with the daily list already open.
        using var game = Game.OnMap().Run("click DnevnaLista", "click MenuButton", "wait 0.1");
        Transform menu = Host.Find("Modeli").transform;
        Assert.Equal(new[] { "trofej.png", "zvijezdica.png" },
            Enumerable.Range(0, 2).Select(i => menu.GetChild(i).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name));
        // Tapping the second model switches selectedModelID to 3371, whose daily list has no rows.
        Host.Tap(menu.GetChild(1).gameObject);
        game.Run("wait 0.05");
        Assert.Equal("3371", Prijenos.selectedModelID);
        Assert.Empty(Rows());
        Host.Tap(menu.GetChild(0).gameObject);
        game.Run("wait 0.05");
        // Tapping the first model brings back its list, with only Kenan on the daily board.
        Assert.Equal(new[] { "1 Kenan null 25" }, Rows());
    }

    [Fact]
    public void Help_opens_closes_and_switches_language()
    {
        using var game = new Game().Run("load 1", "click HelpButton");
        // Help opens in Bosnian: PomocTekst is shown and HelpText is not.
        Assert.True(Game.Shown("PomocTekst") && !Game.Shown("HelpText"));
        game.Run("click English");
        Assert.True(Game.Shown("HelpText") && !Game.Shown("PomocTekst"));
        game.Run("click Bosanski");
        Assert.True(Game.Shown("PomocTekst") && !Game.Shown("HelpText"));
        game.Run("click ZatvoriPomoc");
        // Closing removes the whole help panel, not just its text.
        Assert.False(Game.Shown("HelpPanel"));
    }
}
