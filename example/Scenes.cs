/*
 * Builds every scene in code in place of scene files. Start resets the engine, registers eighteen
 * scene names with Build as Application's builder, loads scene 0 and takes one step. On each load
 * the engine calls Build with the scene name, and Build creates GameObjects and wires their
 * components' public fields by hand. Small shared helpers create positioned objects, buttons,
 * named clips and Animators whose states carry timed message events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

    public static void Start () {
        Engine.Reset();
        // Index 0 is 1Main, 1 is 2Intro and 2 is 3Levels, and Level n sits at index n + 2, so
        // Level15 is at 17.
        Application.levels = new[] { "1Main", "2Intro", "3Levels" }.Concat(Enumerable.Range(1, 15).Select(i => "Level" + i)).ToArray();
        Application.builder = Build;
        // Load runs at once because no step is in progress: it builds the scene, wakes the active
        // root objects and sends OnLevelWasLoaded. The Step that follows then runs their Start.
        Application.LoadLevel(0);
        Engine.Step();
    }

    static void Build (string scene) {
        switch (scene) {
            case "1Main": BuildMain(); break;
            case "2Intro": BuildIntro(); break;
            case "3Levels": BuildLevels(); break;
            // Any other name is read as Level plus a number: Substring(5) turns Level12 into 12.
            default: BuildLevel(int.Parse(scene.Substring(5))); break;
        }
    }

    static void BuildMain () {
        GameObject ads = Make("Ads");
        // Clips makes new clips on each call, so this clip and sounds[0] are separate objects that
        // only share the name menu.
        ads.AddComponent<AudioSource>().clip = Clips("menu")[0];
        Ads adsScript = ads.AddComponent<Ads>();
        adsScript.sounds = Clips("menu", "area1", "area2", "area3");
        adsScript.caPub = "test-interstitial";
        Main main = Make("Main").AddComponent<Main>();
        main.soundText = Make("SoundText").AddComponent<Text>();
        GameObject click = Make("Click");
        click.AddComponent<AudioSource>().clip = Clips("click")[0];
        PlaySound playSound = click.AddComponent<PlaySound>();
        MakeButton("Play", () => { playSound.PlayS(); main.GoIntro(); });
        MakeButton("Sound", main.SetSoundVolume);
        MakeButton("Rate", () => main.openUrl("market://details?id=com.example.game"));
        MakeButton("Quit", main.QuitGame);
    }

    static void BuildIntro () {
        GameObject go = Make("Intro");
        Intro intro = go.AddComponent<Intro>();
        intro.anim = Animate(go, "Intro", ("Intro", 4, Send("DisableAnim")));
        intro.scrolls = new Scroller[4];
        for (int i = 0; i < 4; i++) {
            intro.scrolls[i] = Make("Back" + (i + 1)).AddComponent<Scroller>();
            intro.scrolls[i].speed = 1 << i;
            intro.scrolls[i].point = -10;
            intro.scrolls[i].travel = 20;
        }
    }

    static void BuildLevels () {
        Levels levels = Make("Levels").AddComponent<Levels>();
        // There are fourteen slots for fifteen buttons: Level1 is left out and Level n goes to
        // slot n - 2, so Level15 lands in slot 13.
        levels.levels = new Button[14];
        for (int i = 1; i <= 15; i++) {
            // The loop value is copied into a local because a for loop has a single shared i;
            // capturing i directly would make every button pass 16.
            int level = i;
            Button button = MakeButton("Level" + i, () => levels.GoLevel(level));
            if (i > 1) {
                levels.levels[i - 2] = button;
            }
        }
    }

    static void BuildLevel (int level) {
        GameObject player = Make("Player", 0, -1);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>().radius = 0.4f;
        Player playerScript = player.AddComponent<Player>();
        playerScript.rndr = player.AddComponent<SpriteRenderer>();

        GameObject body = Make("Body", 0.7f, 0, player);
        List<(string, float, Action<GameObject>)> events = new List<(string, float, Action<GameObject>)>();
        // Each attack state, Attack1 to Attack3, gets three events. At 0.1 s the body hitbox turns
        // on and PlaySound receives index 0 to 2, at 0.2 s the hitbox turns off, and at 0.3 s
        // FightingFalse is sent. Turning the collider on while it overlaps an enemy counts as a
        // new contact, so OnTriggerEnter2D fires.
        for (int i = 0; i < 3; i++) {
            int sound = i;
            events.Add(("Attack" + (i + 1), 0.1f, go => { Hitbox(go, true); go.SendMessage("PlaySound", sound); }));
            events.Add(("Attack" + (i + 1), 0.2f, go => Hitbox(go, false)));
            events.Add(("Attack" + (i + 1), 0.3f, Send("FightingFalse")));
        }
        events.Add(("Special", 0.2f, Send("FireActive")));
        // Idle has no events, so this animator does nothing until a state such as Attack2 is
        // entered, for example by SetInteger with name Attack and value 2.
        playerScript.anim = Animate(body, "Idle", events.ToArray());
        PlayerAttack attack = body.AddComponent<PlayerAttack>();
        attack.plyr = playerScript;
        attack.damage = 1;
        attack.sounds = Clips("swing1", "swing2", "swing3");
        body.AddComponent<AudioSource>();
        body.AddComponent<Collider2D>().radius = 0.6f;
        Hitbox(body, false);

        GameObject fire = Make("Fire", 0, 0, player, false);
        fire.AddComponent<Damager>().damage = 1;
        fire.AddComponent<Collider2D>().radius = 2;
        attack.fire = fire;
        // objects[0] is the Fire object and objects[1] is a NoMana object; both are inactive
        // children of the player.
        playerScript.objects = new[] { fire, Make("NoMana", 0, 0, player, false) };

        GameObject boss = MakeEnemy("Boss", 24, 6, 2);
        boss.GetComponent<Enemy>().boss = true;

        GameObject camera = Make("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.target = player.transform;
        Make("Left", 0, 0, camera).AddComponent<Boundry>().f = 0;
        Make("Right", 0, 0, camera).AddComponent<Boundry>().f = 1;

        GameObject ui = Make("UIManager");
        ui.AddComponent<AudioSource>();
        UIManager manager = ui.AddComponent<UIManager>();
        manager.level = level;
        manager.enemy = new[] { MakeEnemy("Enemy", 0, 3, 1) };
        manager.enemyCounts = new[] { 2, 3 };
        manager.player = playerScript;
        manager.camScript = follow;
        manager.pooledObjects = Enumerable.Range(0, 3).Select(i => MakeEffect("Popup")).ToList();
        manager.soundText = Make("SoundText").AddComponent<Text>();
        manager.images = new[] { Make("Health").AddComponent<Image>(), Make("Mana").AddComponent<Image>() };
        manager.sounds = Clips("enemyDead", "hit", "playerDead", "lose", "win", "potion");
        playerScript.manager = manager;

        // All triggers sit at y = -1, like the player. A contact starts when the centres are
        // closer than the summed radii, so the Potion (0.5) and the player (0.4) meet once the
        // player is within 0.9 of x = 4.
        BossSender sender = MakeTrigger("BossSender", 16, 1).AddComponent<BossSender>();
        sender.boss = boss;
        sender.manager = manager;
        GameObject nextLap = MakeTrigger("NextLap", 13, 1.5f);
        nextLap.AddComponent<NextLap>().manager = manager;
        MakeTrigger("Potion", 4, 0.5f).AddComponent<Potion>().point = 3;

        // Pause, Lose and Win start inactive, so the click command cannot reach their buttons
        // until one of these panels is shown.
        GameObject pause = Make("Pause", 0, 0, null, false);
        MakeButton("Sound", manager.SetSoundVolume, pause);
        MakeButton("Restart", follow.RestartLevel, pause);
        MakeButton("Levels", follow.GoLevels, pause);
        GameObject lose = Make("Lose", 0, 0, null, false);
        MakeButton("Retry", follow.RestartLevel, lose);
        MakeButton("Levels", follow.GoLevels, lose);
        GameObject win = Make("Win", 0, 0, null, false);
        MakeButton("Next", manager.NextLevel, win);
        MakeButton("Levels", follow.GoLevels, win);
        // The index order is 0 Flash, 1 Pause, 2 Lose, 3 Win, 4 NextLap, 5 Go, 6 Hit.
        manager.objects = new[] { MakeEffect("Flash"), pause, lose, win, nextLap, Make("Go", 0, 0, null, false), MakeEffect("Hit") };

        MakeButton("Attack", playerScript.Attack);
        MakeButton("Special", playerScript.Special);
    }

    static GameObject MakeEnemy (string name, float x, int health, int damage) {
        GameObject go = Make(name, x, -1, null, false);
        go.tag = "Enemy";
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().radius = 0.4f;
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.health = health;
        enemy.speed = 1;
        enemy.stats = new[] { 0.3f, -0.3f, 1.2f };
        GameObject body = Make("Body", 0, 0, go);
        // These events are sent to the Body object's components, so SendDamage reaches EnemyAttack
        // and not the Enemy on the parent.
        enemy.anim = Animate(body, "Idle", ("Attacking", 1, Send("SendDamage")), ("Dead", 0.5f, Send("SetDisable")));
        body.AddComponent<EnemyAttack>().damage = damage;
        return go;
    }

    static GameObject MakeTrigger (string name, float x, float radius) {
        GameObject go = Make(name, x, -1);
        go.AddComponent<Collider2D>().radius = radius;
        return go;
    }

    /// <summary>
    /// Each activation wakes the Animator, whose OnEnable restarts Show, so the object is sent
    /// Disable 0.3 s after every SetActive(true).
    /// </summary>
    static GameObject MakeEffect (string name) {
        GameObject go = Make(name, 0, 0, null, false);
        go.AddComponent<SetDisable>();
        Animate(go, "Show", ("Show", 0.3f, Send("Disable")));
        return go;
    }

    /// <summary>
    /// This never wakes anything: a new object is already active when constructed, so
    /// SetActive(true) sees no change. During a scene build, the loader wakes the active root
    /// objects afterwards.
    /// </summary>
    static GameObject Make (string name, float x = 0, float y = 0, GameObject parent = null, bool active = true) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static Button MakeButton (string name, Action onClick, GameObject parent = null) {
        Button button = Make(name, 0, 0, parent).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    static AudioClip[] Clips (params string[] names) {
        return names.Select(n => new AudioClip { name = n }).ToArray();
    }

    /// <summary>
    /// Events are appended per state in argument order, and Tick stops at the first event whose
    /// time has not come, so each state's events must be listed in rising time.
    /// </summary>
    static Animator Animate (GameObject go, string defaultState, params (string state, float time, Action<GameObject> action)[] events) {
        Animator anim = go.AddComponent<Animator>();
        anim.defaultState = defaultState;
        foreach ((string state, float time, Action<GameObject> action) e in events) {
            if (!anim.clips.ContainsKey(e.state)) {
                anim.clips[e.state] = new List<(float, Action<GameObject>)>();
            }
            anim.clips[e.state].Add((e.time, e.action));
        }
        return anim;
    }

    static Action<GameObject> Send (string method) {
        return go => go.SendMessage(method);
    }

    static void Hitbox (GameObject go, bool on) {
        // This toggles the object's first Collider2D, and Physics ignores disabled colliders.
        go.GetComponent<Collider2D>().enabled = on;
    }

}
