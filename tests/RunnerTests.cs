/*
 * Drives the runner scene through host commands such as wait, click, drag and button, then reads
 * the scene to check ground, camera, jumps, attacks, score labels, the pause menu, monster
 * balloons, strokes and gesture recording. The jump level is read from the animator's jumpLv
 * integer, and the ground from the BoxCollider2D children of CollisionLayer, where trigger
 * colliders mark gaps. Long tests play through RunJumpingGaps and ClearOfGaps, which click a jump
 * when a gap comes close so the character keeps running.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunnerTests : Play
{
    /// <summary>
    /// Only objects active in the hierarchy are counted, so inactive ones with the same name are
    /// left out.
    /// </summary>
    static GameObject[] Named(string name) => Player.Scene().Where(g => g.name == name && g.activeInHierarchy).ToArray();
    static Transform Hero => GameObject.Find("Character").transform;
    /// <summary>
    /// 0 on the ground, then 1 and 2 for the first and second jump, as the jump test checks.
    /// </summary>
    static int JumpLevel => Hero.GetComponent<Animator>().GetInteger("jumpLv");
    static BoxCollider2D[] LandColliders => GameObject.Find("CollisionLayer").transform.Cast<Transform>().Select(t => t.GetComponent<BoxCollider2D>()).ToArray();

    static void Runner()
    {
        Host.Start("runner");
        Run("wait 0.5");
    }

    /// <summary>Plays on, jumping each gap as a player would.</summary>
    static void RunJumpingGaps(float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end;)
        {
            float x = Hero.position.x;
            // A gap is a trigger collider whose box starts between 0 and 1.5 units ahead; a click
            // at 100, 240 jumps only from the ground, otherwise one frame is stepped.
            if (JumpLevel == 0 && LandColliders.Any(c => c.isTrigger && c.Box().x - x > 0 && c.Box().x - x < 1.5f))
                Run("click 100 240");
            else
                Player.Step();
        }
    }

    static GameObject WaitForMonster()
    {
        while (!Player.Scene().Any(g => g.CompareTag("Monster")))
            Player.Step();
        return Player.Scene().Single(g => g.CompareTag("Monster"));
    }

    [Fact]
    public void GroundIsAFirstRunOf30TilesThenShorterRunsWithGapsBetween()
    {
        Host.Start("runner");
        Assert.Equal(30, GameObject.Find("TileLayer").transform.childCount);
        // The level starts with a solid run of 30 tiles followed by a gap, so the first two
        // colliders are solid then trigger.
        Assert.Equal(new[] { false, true }, LandColliders.Select(c => c.isTrigger));

        Run("wait 12");
        BoxCollider2D[] colliders = LandColliders;
        Assert.True(colliders.Length >= 6);
        Assert.All(colliders, c => Assert.Equal("LandCollider", c.name));
        // After that, colliders keep alternating: solid at even places, trigger at odd ones.
        Assert.Equal(Enumerable.Range(0, colliders.Length).Select(i => i % 2 == 1), colliders.Select(c => c.isTrigger));
        // A run of n tiles half a unit wide is 0.49 n units long before the level's scale of 3.5.
        Assert.All(colliders.Where(c => !c.isTrigger).Skip(1), c => Assert.InRange(c.size.x / 0.49f, 7.9f, 17.1f));
        // More than twice the 30 starting tiles exist after 12 seconds, so new runs are added as
        // the character moves on.
        Assert.True(GameObject.Find("TileLayer").transform.childCount > 60);
    }

    [Fact]
    public void CameraAndBackgroundFollowTheCharacterAndTheViewWidensHigherUp()
    {
        Runner();
        Run("wait 1");
        Transform camera = Camera.main.transform;
        // The camera keeps 3 units ahead of the character, and the background follows the camera.
        Assert.Equal(Hero.position.x + 3, camera.position.x, 2);
        Assert.Equal(camera.position.x, GameObject.Find("RepeatBackground").transform.position.x, 2);

        Run("click 100 240", "wait 0.4", "click 100 240", "wait 0.3");
        Assert.True(Hero.position.y > 1);
        // Above y = 1 the view widens by 0.1 per unit: at y = 3 the size is 5 + 2 × 0.1 = 5.2, and
        // the camera rises by y − 1.
        Assert.Equal(5 + (Hero.position.y - 1) * 0.1f, Camera.main.orthographicSize, 2);
        Assert.Equal(Hero.position.y - 1, camera.position.y, 2);
        Run("wait 1.5");
        Assert.Equal(5, Camera.main.orthographicSize);
    }

    [Theory]
    [InlineData("click 100 240")]
    [InlineData("button CtrlJumpButton")]
    public void JumpTwiceInTheAirThenLandAndJumpAgain(string jump)
    {
        Runner();
        float ground = Hero.position.y;
        Run(jump);
        Assert.Equal(1, JumpLevel);
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y > 0);
        // The second jump is taken while the first is still in the air; 0.1 s later the character
        // is over 3 units up.
        Run("wait 0.3", jump, "wait 0.1");
        Assert.Equal(2, JumpLevel);
        Assert.True(Hero.position.y > ground + 3);
        // The shadow stays at ground height while the character is in the air.
        Assert.Equal(ground, GameObject.Find("Shadow").transform.position.y, 2);

        // 1.6 s more is enough to land, which resets the jump level to 0, so a jump works again.
        Run("wait 1.6");
        Assert.Equal(ground, Hero.position.y, 2);
        Assert.Equal(0, JumpLevel);
        Run(jump);
        Assert.Equal(1, JumpLevel);
    }

    [Theory]
    [InlineData("click 600 240")]
    [InlineData("click 100 240 1")]
    [InlineData("button CtrlAttackButton")]
    public void AttackSetsTheAttackTrigger(string attack)
    {
        Runner();
        Run(attack);

        // Each of the three inputs sets doAttack without jumping, even the click at 100, 240 with
        // the extra 1.
        Assert.Contains("doAttack", Hero.GetComponent<Animator>().triggers);
        Assert.Equal(0, JumpLevel);
    }

    [Fact]
    public void HudShowsTheWholeSecondsAsOneImagePerCharacter()
    {
        Host.Start("runner");
        Run("wait 2.5");

        AtlasLabel score = GameObject.Find("ScoreLabel").GetComponent<AtlasLabel>();
        // After 2.5 s each label shows the whole seconds, 2; the score adds a p, and its label has
        // one child image per character, two for "2p".
        Assert.Equal("2p", score.Text);
        Assert.Equal("2", GameObject.Find("DistanceLabel").GetComponent<AtlasLabel>().Text);
        Assert.Equal("2", GameObject.Find("GoldLabel").GetComponent<AtlasLabel>().Text);
        Assert.Equal(2, score.transform.childCount);
        Assert.All(score.transform.Cast<Transform>(), c => Assert.NotNull(c.GetComponent<UnityEngine.UI.Image>().sprite));

        Sprite old = score.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;
        // Changing FontWidth rebuilds the images on the next step: the old sprite then compares
        // equal to null, and each new one is 5 wide.
        score.FontWidth = 5;
        Player.Step();
        Assert.True(old == null);
        Assert.All(score.transform.Cast<Transform>(), c => Assert.Equal(5, c.GetComponent<UnityEngine.UI.Image>().sprite.rect.width));
    }

    [Fact]
    public void HudButtonsPauseResumeRestartAndGoHome()
    {
        Runner();
        Run("button PauseButton");
        // Pausing sets timeScale to 0 and shows PausePanel; resuming sets 1 and removes the panel.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PausePanel"));
        Run("button MusicToggle", "button MusicToggle");
        Assert.Equal(new[] { "OFF", "ON" }, Player.Lines.Where(l => l == "ON" || l == "OFF"));
        Run("button ResumeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PausePanel"));

        foreach (string leave in new[] { "button RestartButton", "button HomeButton", "click 400 240 2" })
        {
            GameObject before = Hero.gameObject;
            // The click needs no pause first, so wait 0 takes the pause's place; each way out
            // destroys the character, leaves level 0 loaded and time at scale 1.
            Run("wait 0.5", leave.StartsWith("button") ? "button PauseButton" : "wait 0", leave);
            Assert.True(before == null);
            Assert.Equal(0, Application.loadedLevel);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void MonsterComesAheadAtOuterWithTenBalloonsAroundIt()
    {
        Host.Start("runner");
        GameObject monster = WaitForMonster();
        // The monster comes between 10 and about 19 s in, over 100 units ahead of the camera, at
        // Outer's height above the camera's.
        Assert.InRange(Time.timeSinceLevelLoad, 10, 19.1f);
        Assert.True(monster.transform.position.x > Camera.main.transform.position.x + 100);
        Assert.Equal(GameObject.Find("Outer").transform.position.y + Camera.main.transform.position.y, monster.transform.position.y, 1);
        Player.Step();

        Balloon[] balloons = monster.GetComponentsInChildren<Balloon>();
        Assert.Equal(10, balloons.Length);
        // Ten balloons, five for gesture 1 and five for gesture 2, each 2 units from the monster,
        // with its first child scaled to 2.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 2 }, balloons.Select(b => b.GestureId).OrderBy(i => i));
        Assert.All(balloons, b => Assert.Equal(2, ((Vector2)b.transform.localPosition).magnitude, 2));
        Assert.All(balloons, b => Assert.Equal(2, b.transform.GetChild(0).localScale.x, 2));
    }

    /// <summary>Plays on until the character is on the ground with no gap close ahead, so a stroke can be drawn.</summary>
    static void ClearOfGaps()
    {
        // Loops while the character is in the air or a gap lies within 5 units ahead, playing on
        // in 0.02 s slices.
        while (JumpLevel != 0 || LandColliders.Any(c => c.isTrigger && c.Box().x - Hero.position.x > 0 && c.Box().x - Hero.position.x < 5))
            RunJumpingGaps(0.02f);
    }

    [Fact]
    public void StraightStrokesPopTheirBalloonsAndTheBareMonsterFallsAway()
    {
        Host.Start("runner");
        while (!Player.Scene().Any(g => g.CompareTag("Monster")))
            RunJumpingGaps(0.02f);
        GameObject monster = Player.Scene().Single(g => g.CompareTag("Monster"));

        ClearOfGaps();
        // This mostly level drag pops the five gesture 1 balloons, leaving the five gesture 2 ones
        // and making five explosions.
        Host.Run("drag 450 240 750 250");
        Assert.Equal(5, monster.GetComponentsInChildren<Balloon>().Length);
        Assert.All(monster.GetComponentsInChildren<Balloon>(), b => Assert.Equal(2, b.GestureId));
        Assert.Equal(5, Named("BalloonExplode(Clone)").Length);
        LineRenderer line = Named("LineDrawer(Clone)").Last().GetComponent<LineRenderer>();
        // The stroke's line has a green channel of 1, alpha 0.98 and 9 points; it fades to about
        // 0.5 alpha in 0.5 s and is gone 0.5 s later.
        Assert.Equal(1, line.startColor.g);
        Assert.Equal(0.98f, line.startColor.a, 2);
        Assert.Equal(9, line.positions.Length);
        RunJumpingGaps(0.5f);
        Assert.Equal(0.5f, line.endColor.a, 1);
        RunJumpingGaps(0.5f);
        Assert.True(line == null);

        ClearOfGaps();
        // A vertical drag pops the rest; the bare monster then sinks and is destroyed within 30
        // more seconds, while the character stays above y = −5.
        Host.Run("drag 600 100 610 400");
        Assert.Empty(monster.GetComponentsInChildren<Balloon>());
        float y = monster.transform.position.y;
        RunJumpingGaps(1);
        Assert.True(monster.transform.position.y < y);
        for (int i = 0; i < 30 && monster != null; i++)
            RunJumpingGaps(1);
        Assert.True(monster == null);
        Assert.True(Hero.position.y > -5);
    }

    [Theory]
    [InlineData(0.01f)]
    [InlineData(0.04f)]
    public void StrokeIsDrawnOnceWhetherItsFirstFrameRunsNoFixedStepOrTwo(float frame)
    {
        Runner();
        Player.Press(450, 240);
        Player.Step(frame);
        Run("wait 0.1");
        Player.Move(750, 250);
        Run("wait 0.1");
        Player.Release();
        Player.Step();

        // With either first frame length the log shows no exception, and there is exactly one
        // LineDrawer, with a single position and a line already fading.
        Assert.DoesNotContain(Player.Lines, l => l.Contains("Exception"));
        LineRenderer line = Named("LineDrawer(Clone)").Single().GetComponent<LineRenderer>();
        Assert.Single(line.positions);
        Assert.True(line.startColor.a < 1);
    }

    [Fact]
    public void RecordSavesAStrokeUnderItsNameAndRemovesItAfterARestart()
    {
        Host.Start("runner");
        // In the record scene a typed name and a drag, saved by Add, store ten points under that
        // name; the last is the drag's end.
        Run("scene record", "type circle", "drag 100 100 300 300", "gui Add");
        var saved = (System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Gestures));
        var points = (System.Collections.Generic.List<object>)saved["circle"];
        Assert.Equal(10, points.Count);
        // MiniJSON reads whole numbers as long, hence 300L.
        Assert.Equal(new object[] { 300L, 300L }, points[9]);

        Host.Start("runner");
        // Starting again must read the saved file without logging an error; Remove then leaves an
        // empty object in the file.
        Assert.DoesNotContain(Player.Lines, l => l.StartsWith("Error"));
        Run("scene record", "type circle", "gui Remove");
        Assert.Equal("{}", File.ReadAllText(Gestures));
    }
}
