// The game's scenes are not written; each builder makes the objects that a scene would hold: those the
// scripts find by name or are attached to, with the scene's field values and button bindings.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. Names, tags and nesting here are contracts with the
/// scripts, which look objects up by name or tag, so renaming only one side makes the lookup fail.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Copied into CrossSceneScript's stats URL field each time persistent() runs, so it must be
    /// set before any scene is built.
    /// </summary>
    public static string statsUrl = "";

    public static void register() {
        Engine.RegisterScene("ufoStartScreen", startScreen);
        Engine.RegisterScene("ufoLevels", levels);
        Engine.RegisterScene("ufoSettings", settings);
        Engine.RegisterScene("ufoAboutCredits", about);
        // Levels 1 to 105 share one builder. The names must keep the form "ufoLevel" + number,
        // which loadNextLevel builds to load the next level. A level above 105 has no scene here.
        for (int i = 1; i <= 105; i++) {
            Engine.RegisterScene("ufoLevel" + i, level);
        }
        // This name must match the explore check in UfoScript.Start, which turns on explore mode
        // only for it.
        Engine.RegisterScene("ufoLevelExplore1", level);
        Engine.RegisterScene("ufoXnet", persistent);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false before the position is written, so x and y
    /// are local to the parent. With no parent they are world coordinates.
    /// </summary>
    static GameObject add(string name, GameObject parent = null, float x = 0, float y = 0) {
        GameObject o = new GameObject(name);
        if (parent != null) { o.transform.SetParent(parent.transform, false); }
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static Text text(string name, GameObject parent, string value = "") {
        Text t = add(name, parent).AddComponent<Text>();
        t.text = value;
        return t;
    }

    static Image image(string name, GameObject parent, string sprite) {
        Image i = add(name, parent).AddComponent<Image>();
        i.sprite = new Sprite(sprite, new Vector2(1, 1));
        return i;
    }

    static Button button(string name, GameObject parent, UnityAction onClick = null) {
        Button b = add(name, parent).AddComponent<Button>();
        if (onClick != null) { b.onClick.AddListener(onClick); }
        return b;
    }

    static SpriteRenderer sprite(string name, GameObject parent, float width = 1, float height = 1) {
        SpriteRenderer s = add(name, parent).AddComponent<SpriteRenderer>();
        s.sprite = new Sprite(name, new Vector2(width, height));
        return s;
    }

    /// <summary>
    /// Each call adds another collider, so one object can carry several boxes, as the wall objects
    /// and landing pads do. The offset is local to the object.
    /// </summary>
    static BoxCollider2D box(GameObject o, float width, float height, bool trigger, float x = 0, float y = 0) {
        BoxCollider2D b = o.AddComponent<BoxCollider2D>();
        b.size = new Vector2(width, height);
        b.offset = new Vector2(x, y);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>
    /// BlackHoleScript finds bh_top, bh_center and bh_bottom with transform.Find, so they must be
    /// direct children of the object the script goes on. Returns the parent so the script can be
    /// added in the same expression.
    /// </summary>
    static GameObject blackHoleCogs(GameObject parent) {
        add("bh_top", parent);
        add("bh_center", parent);
        add("bh_bottom", parent);
        return parent;
    }

    // The objects that every scene holds and that persist across loads.
    static void persistent() {
        GameObject data = add("crossSceneData");
        AudioSource music = data.AddComponent<AudioSource>();
        music.clip = Resources.Load("track1") as AudioClip;
        music.Play();
        CrossSceneScript cross = data.AddComponent<CrossSceneScript>();
        cross.currentLevel = 1;
        cross.urlSYVEZOStatsPost = statsUrl;
        // Built in every scene. AdsManagerScript.Awake keeps the first manager across loads and
        // destroys each later copy, so repeating it here does not stack managers.
        add("adsManager").AddComponent<AdsManagerScript>();
    }

    static void startScreen() {
        persistent();
        GameObject canvas = add("Canvas");
        StartGameScreenScript script = blackHoleCogs(add("startGameScreen")).AddComponent<StartGameScreenScript>();
        script.versionText = text("versionText", canvas);
        script.debugText = text("debugText", canvas);
        script.ufoAnimator = add("ufo").AddComponent<Animator>();
        script.rotateTop = script.rotateCenter = script.rotateBottom = true;
        script.rotationSpeedTop = 1;
        script.rotationSpeedCenter = -2;
        script.rotationSpeedBottom = 3;
        button("btnPlay", canvas, script.play);
        button("btnLevels", canvas, script.levels);
        button("btnAbout", canvas, script.openAbout);
        button("btnSettings", canvas, script.openSettings);
        button("btnWebsite", canvas, script.openLink);
        text("alsoAvailableText", canvas, "Also available on");
        button("btnAppStore", canvas, script.openLinkIOS);
        button("btnGooglePlay", canvas, script.openLinkAndroid);
        add("fadePanel", canvas);
    }

    static void levels() {
        persistent();
        GameObject canvas = add("Canvas");
        LevelSelectionScript script = add("levelSelection").AddComponent<LevelSelectionScript>();
        script.lvlBtnGreen = new Sprite("lvlBtnGreen", new Vector2(1, 1));
        script.lvlBtnBlue = new Sprite("lvlBtnBlue", new Vector2(1, 1));
        script.lvlStarBlack = new Sprite("lvlStarBlack", new Vector2(1, 1));
        script.lvlStarGold = new Sprite("lvlStarGold", new Vector2(1, 1));
        text("totalStarsDisplay", canvas);
        image("difficulty", canvas, "difficulty");
        text("difficultyText", canvas);
        button("btnLeft", canvas);
        button("btnRight", canvas);
        button("btnBack", canvas);
        GameObject panel = add("PanelLevels", canvas);
        for (int i = 1; i <= 15; i++) {
            Button level = button("btnLevel" + i, panel);
            level.interactable = false;
            image("Image", level.gameObject, "lvlBtnBlue");
            text("levelNumber", level.gameObject);
            text("levelRecord", level.gameObject);
            image("star1", level.gameObject, "lvlStarBlack");
            image("star2", level.gameObject, "lvlStarBlack");
            image("star3", level.gameObject, "lvlStarBlack");
        }
        for (int i = 1; i <= 3; i++) {
            text("TextLocked" + i, add("locked" + i, canvas));
        }
        add("fadePanel", canvas);
    }

    static void settings() {
        persistent();
        GameObject canvas = add("Canvas");
        SettingsScript script = blackHoleCogs(add("settings")).AddComponent<SettingsScript>();
        script.btnOn = new Sprite("btnOn", new Vector2(1, 1));
        script.btnOff = new Sprite("btnOff", new Vector2(1, 1));
        script.track1 = button("track1", canvas, script.setTrack1).gameObject;
        script.track2 = button("track2", canvas, script.setTrack2).gameObject;
        script.track3 = button("track3", canvas, script.setTrack3).gameObject;
        foreach (GameObject track in new[] { script.track1, script.track2, script.track3 }) {
            track.AddComponent<Image>();
        }
        add("slider", canvas).AddComponent<Slider>();
        add("invertToggle", canvas).AddComponent<Toggle>();
        button("btnClose", canvas, script.closeSettings);
    }

    static void about() {
        persistent();
        GameObject canvas = add("Canvas");
        aboutScreenScript script = blackHoleCogs(add("about")).AddComponent<aboutScreenScript>();
        button("btnClose", canvas, script.closeCredits);
        button("btnRate", canvas, script.rateThisGame);
        button("btnWebsite", canvas, script.visitOurWebsite);
        button("btnSettings", canvas, script.openSettings);
    }

    // One plain layout serves every level: the UFO on the green pad, the fuel-up zone above it, the blue
    // pad to the right; the black hole to the left, the EMP field high above the start, the brick block
    // and the turret far to the right; walls around the map.
    static void level() {
        persistent();

        // tile1 is 60 by 32 at (10, 10), spanning x -20..40 and y -6..26. Each wall box is one
        // unit thick along an edge: floor y -6..-5, ceiling 25..26, sides x -20..-19 and 39..40.
        GameObject wrapper = add("levelWrapper", add("map"));
        sprite("tile1", wrapper, 60, 32).transform.localPosition = new Vector3(10, 10, 0);
        GameObject floorAndCeiling = add("col1", wrapper);
        GameObject sides = add("col2", wrapper);
        // The boxes are triggers tagged "wall", so the UFO enters them and explodes through
        // UfoScript's trigger handlers rather than bouncing off.
        box(floorAndCeiling, 60, 1, true, 10, -5.5f);
        box(floorAndCeiling, 60, 1, true, 10, 25.5f);
        box(sides, 1, 32, true, -19.5f, 10);
        box(sides, 1, 32, true, 39.5f, 10);
        floorAndCeiling.tag = sides.tag = "wall";

        landingPad("landingPadGreen", 0);
        landingPad("landingPadBlue", 12);

        // "Ufo1" is the name BlackHoleScript finds. At y 0.75 its 2 by 1 box has its bottom at
        // 0.25, exactly the top of the green pad's 0.5-high solid box at y 0.
        GameObject ufo = add("Ufo1", null, 0, 0.75f);
        Rigidbody2D body = ufo.AddComponent<Rigidbody2D>();
        body.mass = 8;
        // Not a trigger, so the UFO collides physically with the pads' solid boxes, and that
        // contact drives landing in OnCollisionStay2D.
        box(ufo, 2, 1, false);
        ufo.AddComponent<Animator>();
        // UfoScript.Start takes the first three AudioSources as thrust, explosion and success, in
        // that order. Fewer than three makes it throw.
        for (int i = 0; i < 3; i++) {
            ufo.AddComponent<AudioSource>();
        }
        // Fuel starts at 100, so one thruster lasts 1000 fixed steps and both together 500. With
        // the default 0.02 s step that is 20 s and 10 s, not counting refuelling.
        ufo.AddComponent<UfoScript>().fuelConsumption = 0.1f;
        add("particleLeftThrust", ufo, -0.9f, -0.8f).AddComponent<ParticleSystem>();
        add("particleRightThrust", ufo, 0.9f, -0.8f).AddComponent<ParticleSystem>();
        // The lights sit at the root, not under the UFO. UfoScript finds them by name and toggles
        // them every fixed step.
        add("thrusterLightLeft").AddComponent<LightScript>().leftThruster = true;
        add("thrusterLightRight").AddComponent<LightScript>().rightThruster = true;

        GameObject camera = add("MainCamera", null, 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>();

        // The 4 by 3 trigger spans x -2..2 and y 5.5..8.5, right above the green pad. Entering it
        // saves this object's position as the checkpoint, so a checkpoint restart puts the UFO at
        // (0, 7).
        GameObject fuelUp = add("fuelUpZone", null, 0, 7);
        fuelUp.tag = "fuelUpZone";
        box(fuelUp, 4, 3, true);
        // Silent until UfoScript raises the volume while the UFO is inside.
        fuelUp.AddComponent<AudioSource>().volume = 0;
        fuelUp.AddComponent<FuelUpZoneScript>();
        sprite("fuel_outter", fuelUp, 3, 3);
        text("checkpointActive", add("Canvas", fuelUp), "CHECKPOINT").color = new Color(0.5f, 0.5f, 0.5f, 1);

        // The cloud at (0, 15) spans x -3..3 and y 13..17. It carries the "emp" tag while
        // EmpScript sits on its parent, which UfoScript reaches with GetComponentInParent.
        GameObject emp = add("emp", null, 0, 15);
        GameObject coil = add("teslaCoil", emp, 3.5f, 0);
        add("tesla_cog_upper", coil);
        add("tesla_cog_bottom", coil);
        add("tesla_coil", coil).AddComponent<Animator>();
        GameObject cloud = add("empCloud", emp);
        cloud.tag = "emp";
        box(cloud, 6, 4, true);
        sprite("emp_field_active1", cloud, 6, 4);
        sprite("emp_field_active2", cloud, 6, 4);
        sprite("emp_field_lightning", cloud, 6, 4);
        emp.AddComponent<EmpScript>();

        // Pull is forceMultiplier / distance² within 5 units: 4 at the edge, 25 at 2 units. The
        // green pad is 12 units away, so the start lies outside the pull.
        BlackHoleScript blackHole = blackHoleCogs(add("blackHole", null, -12, 3)).AddComponent<BlackHoleScript>();
        blackHole.pullDistance = 5;
        blackHole.forceMultiplier = 100;
        blackHole.rotateTop = blackHole.rotateCenter = blackHole.rotateBottom = true;
        blackHole.rotationSpeedTop = 1;
        blackHole.rotationSpeedCenter = -2;
        blackHole.rotationSpeedBottom = 3;

        GameObject brick = add("brickBlock", null, 20, 18);
        brick.tag = "wall";
        // Kinematic, so gravity and forces do not move it. Its trigger box and "wall" tag make
        // contact fatal.
        brick.AddComponent<Rigidbody2D>().isKinematic = true;
        box(brick, 2, 2, true);
        add("block_inner", brick);
        add("block_outter", brick);
        BrickBlock block = brick.AddComponent<BrickBlock>();
        block.moveHorizontal = block.rotateInnerCog = block.rotateOutterCog = true;
        block.moveDistance = 4;
        block.moveSpeed = 0.05f;
        block.rotationSpeedInner = 3;
        block.rotationSpeedOutter = -1;

        GameObject turret = add("turret", null, 28, 21);
        GameObject turretWrapper = add("turretWrapper", turret);
        turretWrapper.transform.localEulerAngles = new Vector3(0, 0, 180);
        // The bullet carries the "wall" tag and the turretScript, so touching it explodes the UFO.
        // The wrapper is turned 180° about z.
        GameObject bullet = add("bullet", null, 28, 20);
        bullet.tag = "wall";
        bullet.AddComponent<Rigidbody2D>().isKinematic = true;
        box(bullet, 0.4f, 0.4f, true);
        turretScript gun = bullet.AddComponent<turretScript>();
        gun.turretWrapper = turretWrapper;
        gun.turretHead = add("turretHead", turretWrapper);
        gun.turretBase = add("turretBase", turret);
        gun.rateOfFire = 2;
        gun.firstShotDelay = 1;
        gun.bulletSpeed = 0.35f;

        // Everything these build must exist and be active when UfoScript.Start runs.
        // GameObject.Find skips inactive objects, and Start uses its results directly.
        hud();
        deathScreens();
        levelCompleteScreen();
    }

    /// <summary>
    /// The tag doubles as the object name. UfoScript tells the pads apart by tag, and only the blue
    /// one completes the level.
    /// </summary>
    static void landingPad(string tag, float x) {
        GameObject pad = add(tag, null, x, 0);
        pad.tag = tag;
        // A dynamic body with gravity off, so the pad does not fall. Its mass of 50 against the
        // UFO's 8 keeps pushes small.
        Rigidbody2D body = pad.AddComponent<Rigidbody2D>();
        body.mass = 50;
        body.gravityScale = 0;
        // A solid 3 by 0.5 box to stand on, plus a 3 by 1.5 trigger from y -0.25 to 1.25 that
        // overlaps a resting UFO. UfoScript explodes on that trigger only above speed 5.
        box(pad, 3, 0.5f, false);
        box(pad, 3, 1.5f, true, 0, 0.5f);
        pad.AddComponent<LandingPadScript>();
    }

    static void hud() {
        GameObject canvas = add("HUD");
        text("levelTimer", canvas).gameObject.AddComponent<LevelTimerScript>();
        GameObject fuel = add("fuel", canvas);
        // Made with a RectTransform from the start instead of through add(). fuel_bar goes under
        // fuel_mask.
        GameObject hudLeft = new GameObject("hud_left", typeof(RectTransform));
        hudLeft.transform.SetParent(fuel.transform, false);
        GameObject mask = new GameObject("fuel_mask", typeof(RectTransform));
        mask.transform.SetParent(hudLeft.transform, false);
        image("fuel_bar", mask, "fuel_bar");
        image("fuel_img", hudLeft, "fuel_img");
        // Handed to fuelScript directly rather than found by name.
        GameObject fuelLow = add("fuelLow", hudLeft);
        fuelLow.AddComponent<Animator>();
        fuel.AddComponent<fuelScript>().fuelLow = fuelLow;
        text("levelIndicator", canvas).gameObject.AddComponent<levelIndicatorScript>();
        text("levelRecordTime", canvas).gameObject.AddComponent<LevelRecordTimeScript>();
        text("deathCount", canvas).gameObject.AddComponent<DeathCountHUD>();
        text("fpsText", canvas).gameObject.AddComponent<fpsScript>();
        // UfoScript hides "Controls" above level 3, always hides "ControlsPC", and hides every
        // object tagged "pc_keys".
        GameObject controls = add("Controls", canvas);
        add("keyHint", controls).tag = "pc_keys";
        add("ControlsPC", canvas);
        // UfoScript writes "level N" here and hides startScreen on the first thrust.
        text("startScreenLevel", add("startScreen", canvas));
    }

    /// <summary>
    /// No listeners are bound here. UfoScript.Start calls setListeners on the canvas scripts, hides
    /// the panels, and on a crash picks which replay buttons stay visible.
    /// </summary>
    static void deathScreens() {
        GameObject death = add("DeathScreen");
        add("fadePanel", death);
        GameObject panel = add("deathPanel", death);
        button("deathBtnReplay", panel);
        button("deathBtnReplay2", panel);
        button("deathBtnCheckpoint", panel);
        button("deathBtnLevels", panel);
        death.AddComponent<DeathCanvasScript>();

        GameObject deathAd = add("DeathAdScreen");
        GameObject adPanel = add("deathAdPanel", deathAd);
        text("pleaseWatchText", adPanel, "Please watch an ad to support us");
        text("buddhaQuote", adPanel, "Every morning we are born again.");
        text("awesomeText", adPanel, "Awesome! Thank you!");
        button("deathBtnAdPlayAd", adPanel);
        button("deathBtnAdReplayLevel", adPanel);
        button("deathBtnAdCheckpoint", adPanel);
        button("deathBtnAdLevels", adPanel);
        deathAd.AddComponent<DeathAdCanvasScript>();
    }

    static void levelCompleteScreen() {
        GameObject screen = add("LevelCompleteScreen");
        add("fadePanel", screen);
        GameObject panel = add("levelCompletePanel", screen);
        image("star1", panel, "starGold");
        image("star2", panel, "starBlack");
        image("star3", panel, "starBlack");
        text("twoStarsText", panel);
        text("threeStarsText", panel);
        text("levelCompleteTime", panel);
        text("LevelNewRecord", panel, "NEW RECORD!");
        GameObject share = add("shareBar", panel);
        button("twitter", share);
        button("facebook", share);
        button("btnRateThisGame", panel);
        button("btnContinue", panel);
        button("btnReplay", panel);
        button("btnLevels", panel);
        screen.AddComponent<levelCompleteCanvasScript>();
    }
}
