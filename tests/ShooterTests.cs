/*
 * Drives the shooter game end to end through a scripted player and checks scenes, UI objects,
 * saved PlayerPrefs values, log lines and Time.timeScale. Each test starts the game with
 * Host.Start, then sends text commands through Run (buttons, clicks, keys, waits, scene loads, ad
 * switches) and inspects the result. Shared helpers look objects up by name, start a battle with a
 * chosen coin count and wait for the game-over panel. Tests that depend on saved values write them
 * to PlayerPrefs before calling Host.Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShooterTests : Play
{
    /// <summary>
    /// GameObject.Find returns null for a missing object, so this throws instead of returning empty
    /// text when the object is absent.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// GameObject.Find only finds active objects, so this reports whether an object is shown, not
    /// just whether it exists.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Unity names spawned prefab copies with a "(Clone)" suffix, so callers count spawned shots
    /// and monsters by that name; inactive copies are left out.
    /// </summary>
    static GameObject[] Named(string name) => Player.Scene().Where(g => g.name == name && g.activeInHierarchy).ToArray();

    /// <summary>
    /// Fixes the coin balance before the game starts so shop and revive tests begin from a known
    /// amount; the 0.1 s wait lets the battle scene load before callers look up its objects.
    /// </summary>
    static void Battle(int coins = 0)
    {
        PlayerPrefs.SetInt("cionNumber", coins);
        Host.Start("shooter");
        Run("button ButtonStart", "wait 0.1");
    }

    static void WaitForGameOver()
    {
        // Polls at most 100 times 0.1 s, about 10 s of game time, until time stops; a stopped
        // clock is the sign of game over, and the assert fails cleanly instead of looping forever.
        for (int i = 0; i < 100 && Time.timeScale > 0; i++)
            Player.Wait(0.1f);
        Assert.True(Active("PanelGameOver"));
    }

    /// <summary>
    /// Turns a world position into screen pixels so a click command can aim at a moving object.
    /// </summary>
    static Vector3 OnScreen(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

    [Fact]
    public void SplashOpensTheStartMenuAfterTwoSeconds()
    {
        Host.Start("shooter");
        // The checks at 1.9 s and 2.1 s bracket the two-second switch from splash to start.
        Run("scene splash", "wait 1.9");
        Assert.Equal("splash", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("start", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void StartMenuSetsUpTheSdksShowsRemoveAdWhileAdsStayAndStartsTheBattle(int adRemoved, bool removeAdShown)
    {
        // A value of 0 means ads were not removed, so the remove-ad button must show; 1 hides it.
        PlayerPrefs.SetInt("admove", adRemoved);
        Host.Start("shooter");

        Assert.Contains("GoogleIAB: billing set up", Player.Lines);
        Assert.Equal(removeAdShown, Active("ButtonRemoveAd"));
        Run("button ButtonStart");
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemoveAdPurchaseRemovesAdsOnlyWhenPaid(bool paid)
    {
        Host.Start("shooter");
        Player.Click("ButtonRemoveAd");
        if (paid)
            GoogleIAB.purchaseSucceededEvent(AdSDKParams.SKUs[3]);
        // One step lets the purchase outcome be handled before the checks.
        Player.Step();

        Assert.Equal(!paid, Player.Lines.Contains("Purchase products fail!"));
        Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("admove"));
        // Reloading the start scene checks that the button's visibility follows the saved admove
        // value.
        Run("scene start");
        Assert.Equal(!paid, Active("ButtonRemoveAd"));
    }

    [Fact]
    public void LinksOpenTheirMarketPages()
    {
        Host.Start("shooter");
        Run("button ButtonDanDan", "button ButtonJiJia", "button ButtonRate");

        // Only "Open URL" lines are compared, in order, so each button must open its own page in
        // click order.
        Assert.Equal(new[] { "Open URL: market://details?id=example.game.one", "Open URL: market://details?id=example.game.two", "Open URL: market://details?id=com.example.shooter" },
            Player.Lines.Where(l => l.StartsWith("Open URL")));
    }

    [Fact]
    public void BackKeyGoesToStartAppFirstThenQuits()
    {
        Host.Start("shooter");
        // The first Escape shows an ad and must not quit; only the second Escape quits.
        Run("key Escape");
        Assert.Contains("StartApp: ad shown on back key", Player.Lines);
        Assert.False(Player.Quitted);
        Run("key Escape");
        Assert.True(Player.Quitted);
    }

    [Fact]
    public void MonstersComeInGrowingWavesFromTheBordersTowardThePlayer()
    {
        Battle();
        GameControlle game = GameObject.FindWithTag("GameController").GetComponent<GameControlle>();
        // Steps frame by frame until the first monster spawns; it must appear on a border, at x of
        // ±9.5 or y of ±5.5.
        while (Named("Monster(Clone)").Length == 0)
            Player.Step();
        GameObject first = Named("Monster(Clone)").Single();
        Vector3 start = first.transform.position;
        Assert.True(Mathf.Abs(start.x) == 9.5f || Mathf.Abs(start.y) == 5.5f);
        Assert.Contains("StartApp: STANDARD banner at BOTTOM", Player.Lines);
        // After 2.1 s, three monsters exist and the first is closer to the centre than where it
        // started.
        Run("wait 2.1");
        Assert.Equal(3, Named("Monster(Clone)").Length);
        Assert.True(((Vector2)first.transform.position).magnitude < ((Vector2)start).magnitude);

        // Revived by video each time a monster gets through, until the next wave starts.
        while (Time.time < 8.2f)
        {
            Run("wait 0.1");
            // A time scale of 0 means a monster got through; the 0.3 s wait comes before the
            // revive button is pressed, as in the other revive tests.
            if (Time.timeScale == 0)
                Run("wait 0.3", "button ButtonVideoRevive");
        }
        // By 8.2 s the wave has grown to 8 monsters and spawnwait has dropped to 0.8, compared to
        // 3 decimal places.
        Assert.Equal(8, game.mosterCount);
        Assert.Equal(0.8f, game.spawnwait, 3);
    }

    [Fact]
    public void TapFiresTheActiveGunTowardItAtMostOncePerFireRate()
    {
        Battle();
        // Two clicks in quick succession leave a single shot, so the second is held back by the
        // fire rate; a click at x 700 sends the shot toward +x with the gun at about 0 degrees.
        Run("click 700 240", "click 100 240");
        Vector3 shotAt = Named("Shot(Clone)").Single().transform.position;
        Run("wait 0.2");
        GameObject shot = Named("Shot(Clone)").Single();
        Assert.True(shot.transform.position.x > shotAt.x + 1);
        Assert.Equal(0f, GameObject.Find("Gun").transform.eulerAngles.z, 1);
        Run("wait 1");
        Assert.Empty(Named("Shot(Clone)"));

        // A press held for only 0.01 s, followed by a release, still fires exactly one shot.
        Player.Press(700, 240);
        Player.Step(0.01f);
        Player.Release();
        Player.Step();
        Assert.Single(Named("Shot(Clone)"));
    }

    [Fact]
    public void BlueGunFiresASecondShotBackwards()
    {
        Battle(200);
        // 200 coins is exactly the blue gun's price, so the purchase goes through.
        Run("button ButtonBlueGun", "button ButtonBuyBlue", "click 700 240", "wait 0.1");

        Assert.True(Named("Shot(Clone)").Single().GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(Named("BlueShot(Clone)").Single().GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    static GameObject ShootFirstMonster()
    {
        Run("wait 1");
        GameObject monster = Named("Monster(Clone)").Single();
        Vector3 at = OnScreen(monster);
        Host.Run("click " + (int)at.x + " " + (int)at.y);
        // Steps at most 50 frames until the monster's sprite changes to its sp sprite, the visible
        // sign of a hit; the monster is returned even if the limit runs out.
        for (int i = 0; i < 50 && monster.GetComponent<SpriteRenderer>().sprite != monster.GetComponent<DestroyByContact>().sp; i++)
            Player.Step();
        return monster;
    }

    [Fact]
    public void ShotHittingAMonsterShowsTheEffectAndScoresAfterAboutTenFrames()
    {
        Battle();
        GameObject monster = ShootFirstMonster();

        Assert.Empty(Named("Shot(Clone)"));
        Assert.Single(Named("Death(Clone)"));
        // The score is still "0" right after the hit; after 0.24 s the monster is destroyed
        // (Unity's == treats it as null) and the score is 10.
        Assert.Equal("0", Text("ScoreText"));
        Run("wait 0.24");
        Assert.True(monster == null);
        Assert.Equal("10", Text("ScoreText"));
        Run("wait 2");
        Assert.Empty(Named("Death(Clone)"));
    }

    [Theory]
    [InlineData("on", "ButtonVideoRevive", "ButtonGameOver")]
    [InlineData("off", "ButtonGameOver", "ButtonVideoRevive")]
    public void MonsterReachingThePlayerEndsTheGameAndSavesTheTopScore(string ads, string shown, string hidden)
    {
        Battle();
        // With ads on, the video revive button shows; with ads off, only the coin revive button
        // shows.
        Run("ads " + ads);
        ShootFirstMonster();
        WaitForGameOver();

        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.Equal("Whether spent 200 gold coins to revive ？", Text("GameOverText"));
        Assert.True(Active(shown));
        Assert.False(Active(hidden));
        // The single kill of 10 points is saved as topstr.
        Assert.Equal(10, PlayerPrefs.GetInt("topstr"));
    }

    [Theory]
    [InlineData(300, 100, true)]
    [InlineData(199, 199, false)]
    public void ReviveWithCoinsTakes200ElseOpensTheCoinShop(int coins, int left, bool revived)
    {
        Battle(coins);
        Run("ads off");
        WaitForGameOver();
        Run("wait 0.3", "button ButtonGameOver");

        Assert.Equal(left, PlayerPrefs.GetInt("cionNumber"));
        Assert.Equal(revived, GameObject.FindWithTag("Player") != null);
        Assert.Equal(revived, Time.timeScale == 1);
        Assert.Equal(!revived, Active("PanelCion"));
    }

    [Fact]
    public void ReviveWithAVideoBringsThePlayerBack()
    {
        Battle();
        WaitForGameOver();
        Run("wait 0.3", "button ButtonVideoRevive");

        Assert.NotNull(GameObject.FindWithTag("Player"));
        Assert.False(Active("PanelGameOver"));
        Assert.Equal(1, Time.timeScale);
        // Pausing after the revive stops time again, which shows time was running.
        Run("button ButtonPause");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GivingUpShowsTheScoresAndTheNextBattleShowsTheTopScore()
    {
        // A saved top score of 30 stays when the run scores 0, and the next battle shows it.
        PlayerPrefs.SetInt("topstr", 30);
        Battle();
        WaitForGameOver();
        Run("button ButtonClose");

        Assert.Equal("score：0", Text("FailScoreText"));
        Assert.Equal("highest score：30", Text("HighScoreText"));
        Assert.Contains("Chartboost: interstitial shown at Default", Player.Lines);
        Run("button ButtonOk");
        Assert.Equal("start", Application.loadedLevelName);
        Run("button ButtonStart", "wait 0.1");
        Assert.Equal("30", Text("TopText"));
    }

    [Theory]
    [InlineData("Hand", "hund", "Hund", "HundGun", 100)]
    [InlineData("Blue", "blue", "Blue", "BlueGun", 200)]
    [InlineData("Red", "red", "Red", "RedGun", 300)]
    public void GunShopSellsEachGunAtItsPrice(string button, string panel, string buy, string gun, int price)
    {
        Battle(price);
        Run("button Button" + button + "Gun");
        Assert.Equal("Whether spent " + price + " gold coins to buy the gun ？", Text("TextBuy" + buy));
        // Opening a gun's buy panel stops time until the purchase or close.
        Assert.Equal(0, Time.timeScale);
        Run("button ButtonBuy" + buy);

        Assert.Equal(0, PlayerPrefs.GetInt("cionNumber"));
        // Afterwards, of the four guns only the one just bought is active, including the case
        // where "Gun", the default, is replaced.
        Assert.Equal(new[] { gun }, new[] { "Gun", "RedGun", "HundGun", "BlueGun" }.Where(Active));
        Assert.False(Active("PanelBuy" + panel));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GunShopWithTooFewCoinsOpensTheCoinShopAndCloseResumes()
    {
        // 99 coins is one short of the hand gun's 100, so the buy opens the coin shop and leaves
        // the balance alone.
        Battle(99);
        Run("button ButtonHandGun", "button ButtonBuyHund");
        Assert.True(Active("PanelCion"));
        Assert.Equal(99, PlayerPrefs.GetInt("cionNumber"));
        Run("button ButtonClosePanelCion", "button ButtonBuyClose");

        Assert.False(Active("PanelBuyhund"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("Gun"));
    }

    [Theory]
    [InlineData("on", true)]
    [InlineData("off", false)]
    public void CoinShopPurchasesAnswerUnpaid(string ads, bool videoShown)
    {
        Battle(50);
        Run("ads " + ads, "button ButtonBuyCion");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(videoShown, Active("ButtonWatchVideo"));
        Run("button ButtonBuyone", "button ButtonBuytwo", "button ButtonBuythree");

        // Each of the three coin packs logs a failed purchase, and the balance stays at 50.
        Assert.Equal(3, Player.Lines.Count(l => l == "Purchase products fail!"));
        Assert.Equal(50, PlayerPrefs.GetInt("cionNumber"));
        Run("button ButtonClosePanelCion");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WatchingAVideoAdds100Coins()
    {
        Battle(50);
        Run("button ButtonBuyCion", "button ButtonWatchVideo");

        // 50 coins plus the 100 from the video gives 150, both saved and shown.
        Assert.Equal(150, PlayerPrefs.GetInt("cionNumber"));
        Assert.Equal("150", Text("CionText"));
    }

    [Fact]
    public void PauseStopsTimeWithAnInterstitialAndStartpResumes()
    {
        Battle();
        Run("button ButtonPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PanelPause") && Active("ButtonStartp") && !Active("ButtonPause"));
        Assert.Contains("Chartboost: interstitial shown at Default", Player.Lines);
        Run("button ButtonStartp");

        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("PanelPause"));
    }

    [Fact]
    public void CoinsTopScoreAndAdRemovalSurviveASceneLoadAndARestart()
    {
        PlayerPrefs.SetInt("topstr", 40);
        Battle(50);
        // The 150 coins from the video must still show after going back to the start scene and
        // into a new battle.
        Run("button ButtonBuyCion", "button ButtonWatchVideo", "scene start", "button ButtonStart", "wait 0.1");
        Assert.Equal("150", Text("CionText"));
        PlayerPrefs.SetInt("admove", 1);

        // Restarting the game checks that coins, the top score of 40 and admove set to 1 all carry
        // over, with the last hiding the remove-ad button.
        Host.Start("shooter");
        Assert.False(Active("ButtonRemoveAd"));
        Run("button ButtonStart", "wait 0.1");
        Assert.Equal("150", Text("CionText"));
        Assert.Equal("40", Text("TopText"));
    }
}
