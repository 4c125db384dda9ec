/*
 * Builds the shooter's three scenes in code. StartMenu makes a camera, five buttons under a canvas
 * with a UIController, and a back-key object, and Splash makes only a camera and a Splash object.
 * Battle makes prefabs for two effects, the monster, four shots and the player. It then makes a
 * player object and four guns that each hold every shot prefab, plus a boundary and a canvas of
 * texts and panels. Last comes a GameController whose fields are set to those prefabs, guns and
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The shooter's scenes: start (level 0), main and splash.</summary>
static class Shooter
{
    public static void StartMenu()
    {
        Make.MainCamera();
        Make.EventSystem();
        GameObject canvas = Make.Obj("Canvas");
        Make.Button("ButtonStart", canvas.transform);
        Make.Button("ButtonRemoveAd", canvas.transform, "RemoveAd");
        Make.Button("ButtonDanDan", canvas.transform);
        Make.Button("ButtonJiJia", canvas.transform);
        Make.Button("ButtonRate", canvas.transform);
        canvas.With<UIController>();
        Make.Obj("StartAppBack").With<StartAppBackPlugin>();
    }

    public static void Splash()
    {
        Make.MainCamera();
        Make.Obj("Splash").With<Splash>();
    }

    /// <summary>
    /// This builds a 1 by 1 sprite object, hands it to Player.Prefab without a path, and adds
    /// DestroyByTime to the object that comes back.
    /// </summary>
    static GameObject Effect(string name) => Player.Prefab(Make.Obj(name).Art(1, 1)).With<DestroyByTime>().gameObject;

    /// <summary>
    /// Every shot is a 0.2-unit trigger with a body of gravity scale 0, so gravity does not pull it
    /// down. The T parameter picks the mover: Mover for three shots and Moverblue for BlueShot.
    /// </summary>
    static GameObject Shot<T>(string name) where T : Component
    {
        GameObject shot = Make.Obj(name).Art(0.2f, 0.2f).Box(0.2f, 0.2f, true).Body(0);
        shot.With<T>();
        return Player.Prefab(shot);
    }

    public static void Battle()
    {
        Make.MainCamera();
        Make.EventSystem();

        GameObject death = Effect("Death"), boom = Effect("Boom");
        // The tag here is lower-case monster, and gravity scale 0 keeps the body from falling.
        GameObject monster = Player.Prefab(Make.Obj("Monster", null, "monster").Art(1, 1).Box(1, 1, true).Body(0));
        monster.With<Rock>();
        monster.With<DestroyByContact>(d =>
        {
            d.Death = death;
            d.Boom = boom;
            d.sp = Make.Blank(1, 1);
            d.scoreValue = 10;
        });
        GameObject shot = Shot<Mover>("Shot"), redShot = Shot<Mover>("RedShot"), rocket = Shot<Mover>("Rocket"), blueShot = Shot<Moverblue>("BlueShot");
        // Speed 10 is set only on the three Mover shots; BlueShot's Moverblue is left as it is.
        foreach (GameObject s in new[] { shot, redShot, rocket })
            s.GetComponent<Mover>().speed = 10;
        GameObject people = Player.Prefab(Make.Obj("People", null, "Player").Art(1, 1).Box(1, 1, true));

        // Besides the People prefab above, a second People object is placed in the scene itself,
        // also tagged Player.
        Make.Obj("People", null, "Player").Art(1, 1).Box(1, 1, true);
        GameObject[] guns = new GameObject[4];
        string[] tags = { "gun", "RedGun", "HundGun", "BlueGun" };
        // The tag order fixes the guns: guns[0] is gun (named Gun), then RedGun, HundGun and
        // BlueGun. This matches gun, redgun, hundgun and bluegun on the controller below.
        for (int i = 0; i < 4; i++)
        {
            guns[i] = Make.Obj(tags[i] == "gun" ? "Gun" : tags[i], null, tags[i]).Art(1, 0.3f);
            Transform spawn = Make.Obj("ShotSpawn", guns[i].transform, "ShotSpawn", 0.6f).transform;
            // Every gun has a ShotSpawn at local x 0.6. Only BlueGun (i == 3) also has a BlueSpawn
            // at -0.6, so the other guns get a null blueshotpawn.
            Transform blueSpawn = i == 3 ? Make.Obj("BlueSpawn", guns[i].transform, "BlueSpawn", -0.6f).transform : null;
            guns[i].With<GunChange>(g =>
            {
                g.shot = shot;
                g.redshot = redShot;
                g.rocketshot = rocket;
                g.blueshot = blueShot;
                g.shotpawn = spawn;
                g.blueshotpawn = blueSpawn;
            });
        }
        // The main camera has size 5 at 800 by 480, so it shows about 16.7 by 10 units. This 20 by
        // 13 trigger around the origin reaches past the view on every side.
        Make.Obj("Boundary", null, "cube").Box(20, 13, true).With<DestryByBoudary>();

        GameObject canvas = Make.Obj("Canvas");
        Transform c = canvas.transform;
        Text score = Make.Text("ScoreText", c), top = Make.Text("TopText", c), coins = Make.Text("CionText", c);
        Transform panel = Make.Obj("PanelGameOver", c, "panel").transform;
        Text gameOver = Make.Text("GameOverText", panel);
        Button gameOverButton = Make.Button("ButtonGameOver", panel);
        Make.Button("ButtonVideoRevive", panel);
        Make.Button("ButtonClose", panel);
        Transform fail = Make.Obj("FailPanel", c, "FailPanel").transform;
        Text failScore = Make.Text("FailScoreText", fail), highScore = Make.Text("HighScoreText", fail);
        Make.Button("ButtonOk", fail);
        Text[] prices = new Text[3];
        string[] gunNames = { "Hund", "Red", "Blue" };
        for (int i = 0; i < 3; i++)
        {
            // Buy panels take lower-cased names and tags, such as PanelBuyhund, while their texts
            // and buttons keep the capital, as in TextBuyHund. The prices array follows Hund, Red,
            // Blue, which feeds textbuyhund, textbuyred and textbuyblue.
            Transform buy = Make.Obj("PanelBuy" + gunNames[i].ToLower(), c, "PanelBuy" + gunNames[i].ToLower()).transform;
            prices[i] = Make.Text("TextBuy" + gunNames[i], buy);
            Make.Button("ButtonBuy" + gunNames[i], buy);
            // Every buy panel gets its own ButtonBuyClose, so three objects share that name.
            Make.Button("ButtonBuyClose", buy);
        }
        Transform coinShop = Make.Obj("PanelCion", c, "panelcion").transform;
        Make.Button("ButtonBuyone", coinShop);
        Make.Button("ButtonBuytwo", coinShop);
        Make.Button("ButtonBuythree", coinShop);
        Make.Button("ButtonWatchVideo", coinShop, "WatchVideo");
        Make.Button("ButtonClosePanelCion", coinShop);
        Make.Button("ButtonPause", c, "ButtonPause");
        Make.Button("ButtonStartp", c, "ButtonStartp");
        Make.Obj("PanelPause", c, "PanelPause");
        Make.Button("ButtonRedGun", c);
        Make.Button("ButtonHandGun", c);
        Make.Button("ButtonBlueGun", c);
        Make.Button("ButtonBuyCion", c);
        canvas.With<UIController>();

        // The controller is made last, after every prefab, gun and text assigned to it exists.
        Make.Obj("GameController", null, "GameController").With<GameControlle>(g =>
        {
            g.monster = monster;
            g.spawnVolue = new Vector3(9.5f, 5.5f, 0);
            g.mosterCount = 3;
            g.spawnwait = 1;
            g.spawnstart = 1;
            g.wavewait = 4;
            g.People = people;
            g.gun = guns[0];
            g.redgun = guns[1];
            g.hundgun = guns[2];
            g.bluegun = guns[3];
            g.scoretext = score;
            g.gameover = gameOver;
            g.toptext = top;
            g.highscore = highScore;
            g.failscore = failScore;
            g.textbuyhund = prices[0];
            g.textbuyred = prices[1];
            g.textbuyblue = prices[2];
            g.ciontext = coins;
            g.gameoverButton = gameOverButton;
        });
    }
}
