/*
 * Builds the runner's two scenes in code. Run makes the character with its shadow and platform
 * children, the background, and a camera that has a CameraController. It hands the ground tiles,
 * the line drawer, ten monsters, two balloons and a burst effect to Player.Prefab under path
 * names, then adds the level and monster creators, Core and the HUD. Record makes only a camera
 * and a Record object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The runner's scenes: runner (level 0) and record.</summary>
static class Runner
{
    static GameObject Prefab(string path, GameObject go) => Player.Prefab(go, path);

    static void Hud()
    {
        Make.EventSystem();
        GameObject canvas = Make.Obj("Canvas");
        Transform c = canvas.transform;
        GameObject pause = Make.Obj("PausePanel", c);
        foreach (string b in new[] { "ResumeButton", "RestartButton", "HomeButton" })
            Make.Button(b, pause.transform);
        Make.Obj("MusicToggle", pause.transform).With<Toggle>();
        Make.Obj("SoundToggle", pause.transform).With<Toggle>();
        // The buttons and toggles are created first and the panel is switched off afterwards, so
        // they exist but are inactive in the hierarchy until the panel is shown.
        pause.SetActive(false);
        // One blank atlas of 110 by 20 pixels is shared by all three labels. At a glyph width of
        // 10 it holds 11 glyphs, the same count as the 11 characters of the char map.
        Sprite atlas = Make.Blank(1.1f, 0.2f);
        atlas.name = "atlas";
        foreach (string label in new[] { "ScoreLabel", "DistanceLabel", "GoldLabel" })
        {
            AtlasLabel a = Make.Obj(label, c).With<AtlasLabel>();
            Make.Field(a, "_sprite", atlas);
            Make.Field(a, "_fontWidth", 10);
            Make.Field(a, "_fontHeight", 20);
            Make.Field(a, "_charMap", "0123456789p");
        }
        Make.Button("PauseButton", c);
        foreach (string b in new[] { "CtrlJumpButton", "CtrlAttackButton" })
            Make.Button(b, c).gameObject.With<EventTrigger>().triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
        canvas.With<HudHandler>();
    }

    public static void Run()
    {
        // The character starts at x = -5. Its 0.6 by 1 trigger is centred 0.9 above the pivot, and
        // its body has a gravity scale of 3.
        GameObject character = Make.Obj("Character", null, null, -5, 0).Box(0.6f, 1, true, 0, 0.9f).Body(3);
        character.With<Animator>();
        Make.Obj("Shadow", character.transform).Art(0.6f, 0.1f);
        Make.Obj("Platform", character.transform).Box(0.6f, 0.2f, false, 0, 0.1f);
        character.With<Character>();
        Make.Obj("RepeatBackground").Art(20, 10);
        Make.MainCamera().gameObject.With<CameraController>();

        // Tiles are half a unit wide before the level scales them; their trigger box on Ground,
        // flush with the top of the run's collider, is what the character's shadow finds.
        for (int i = 0; i < 3; i++)
        {
            GameObject tile = Make.Obj("map_tile_" + i).Art(0.5f, 0.5f).Box(0.5f, 0.5f, true, 0.25f, 0.175f);
            // Ground is the name Host.Start gives layer 8.
            tile.layer = LayerMask.NameToLayer("Ground");
            Prefab("map_tile_" + i, tile);
        }
        // TileLayer is made inline at the origin as Start's parent, so Start ends up at (-8, -4)
        // in the world.
        Make.Obj("Start", Make.Obj("TileLayer").transform, null, -8, -4);
        Make.Obj("CollisionLayer");
        Make.Obj("LevelCreator").With<LevelCreator>();

        Make.Obj("Outer", null, null, 0, 2);
        GameObject line = Make.Obj("LineDrawer");
        line.With<LineRenderer>();
        line.With<LineDrawer>();
        Prefab("Prefabs/LineDrawer", line);
        // The letters A to J give ten monsters, Prefabs/MonsterA to Prefabs/MonsterJ, each tagged
        // Monster and placed on the Monster layer.
        for (char m = 'A'; m <= 'J'; m++)
        {
            GameObject monster = Make.Obj("Monster" + m, null, "Monster").Art(1, 1).Box(1, 1, true);
            monster.layer = LayerMask.NameToLayer("Monster");
            monster.With<Monster>();
            Prefab("Prefabs/Monster" + m, monster);
        }
        // This makes Balloon1 and Balloon2, each with a String child 1 unit long and 0.05 units
        // thick.
        for (int i = 1; i <= 2; i++)
        {
            GameObject balloon = Make.Obj("Balloon" + i).Art(0.4f, 0.5f);
            Make.Obj("String", balloon.transform).Art(1, 0.05f);
            balloon.With<Balloon>();
            Prefab("Prefabs/Balloon" + i, balloon);
        }
        Prefab("Prefabs/BalloonExplode", Make.Obj("BalloonExplode").Art(0.5f, 0.5f)).With<Effect>();
        Make.Obj("Core").With<Core>();
        Make.Obj("MonsterCreator").With<MonsterCreator>();
        Hud();
    }

    public static void Record()
    {
        Make.MainCamera();
        Make.Obj("Record").With<Record>();
    }
}
