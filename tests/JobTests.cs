/*
 * Drives whole game scenes from text commands and checks the console log, saved prefs and object
 * state each command leaves. Each test builds a fresh instance, so the constructor resets prefs
 * and scenes before any command. Play sends commands in order and returns only the output written
 * since its previous call. The Get and Count helpers find scene objects by name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {

    /// <summary>
    /// Console output is redirected here for the whole run, and read marks how much of it Play has
    /// already returned.
    /// </summary>
    StringWriter output = new StringWriter();
    int read;

    public JobTests () {
        System.Console.SetOut(output);
        // Clears saved progress, so a test starts at the first level unless it sets AppNightmare
        // itself.
        PlayerPrefs.DeleteAll();
        Scenes.Start();
        // Takes up the startup output, so the first Play in a test returns only what its own
        // commands print.
        Play();
    }

    /// <summary>
    /// Lines starting with "load " switch scene and then step the engine once; every other line
    /// goes to Program.Run, so "click", "wait", "stick" and "key" are handled there.
    /// </summary>
    string Play (params string[] lines) {
        foreach (string line in lines) {
            if (line.StartsWith("load ")) {
                Application.LoadLevel(line.Substring(5));
                Engine.Step();
            } else {
                Program.Run(line);
            }
        }
        string log = output.ToString().Substring(read);
        read += log.Length;
        return log;
    }

    static GameObject Get (string name) {
        // First throws when no object has this name, so a missing object fails the test here.
        return Engine.objects.First(o => o.name == name);
    }

    static T Get<T> (string name) where T : Component {
        return Get(name).GetComponent<T>();
    }

    static int Count (string name) {
        // Does not filter on activeSelf, so inactive objects with the name are counted too.
        return Engine.objects.Count(o => o.name == name);
    }

    [Fact]
    public void MainMenu () {
        string log = Play("prefs", "click Rate", "click Quit", "click Play");
        // One exact string, so the order of output from each click matters as much as the lines
        // themselves.
        Assert.Equal("AppNightmare=1\nAppNightmareHealth=10\nopen market://details?id=com.example.game\nquit\nsound click\nscene 2Intro\n", log);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void Sound () {
        Play("click Sound");
        Assert.Equal("SOUND = OFF", Get<Text>("SoundText").text);
        // MainMenu logs "sound click" before the scene change; with sound off, only the scene line
        // appears.
        Assert.Equal("scene 2Intro\n", Play("click Play"));
        Play("load Level1", "key Escape", "click Sound");
        Assert.Equal("SOUND = ON", Get<Text>("SoundText").text);
    }

    [Fact]
    public void Intro () {
        Play("click Play", "wait 1.5");
        Assert.Equal(7.84, Get("Back4").transform.position.x, 2);
        Play("wait 4");
        float x = Get("Back1").transform.position.x;
        // Back1 holds still from 5.5 s to 6.4 s with no output, and the scene change comes before
        // 6.6 s.
        Assert.Equal("", Play("wait 0.9"));
        Assert.Equal(x, Get("Back1").transform.position.x);
        Assert.Equal("scene 3Levels\n", Play("wait 0.2"));
    }

    [Fact]
    public void LevelSelect () {
        PlayerPrefs.SetInt("AppNightmare", 3);
        // Contains is used because the scene load prints its own lines; with AppNightmare at 3,
        // the Level4 button cannot be clicked.
        Assert.Contains("no button Level4\nscene Level3\n", Play("load 3Levels", "click Level4", "click Level3"));
        Assert.EndsWith("scene 1Main\n", Play("load 3Levels", "key Escape"));
    }

    [Fact]
    public void Music () {
        Assert.Equal("scene 1Main\n", Play("load 1Main"));
        // Reloading the menu after startup must leave exactly one object named Ads.
        Assert.Equal(1, Count("Ads"));
        // Level5 prints no sound line after Level2, so area1 keeps playing there; Level6 switches
        // to area2.
        Assert.Equal("scene Level2\nsound area1\nscene Level5\nscene Level6\nsound area2\n", Play("load Level2", "load Level5", "load Level6"));
    }

    [Fact]
    public void AdAtMenu () {
        PlayerPrefs.SetInt("AppNightmare", 2);
        // Fresh prefs gave no ad line in Music; with AppNightmare at 2, the menu load ends with an
        // interstitial.
        Assert.EndsWith("ad test-interstitial\n", Play("load 1Main"));
    }

    [Fact]
    public void Moving () {
        Play("load Level1", "stick 1 1", "wait 1", "stick -1 0", "wait 0.02", "stick 0 0", "wait 0.04");
        Transform player = Get("Player").transform;
        Assert.Equal(3.44, player.position.x, 2);
        Assert.Equal(2.54, player.position.z, 2);
        Assert.True(Get("Body").transform.position.x < player.position.x);
        Assert.Equal(0, Get("Main Camera").transform.position.x);
        Assert.Equal(8.89, Get("Right").transform.position.x, 2);
    }

    [Fact]
    public void Attack () {
        // Enemies shows that none is active at 2.94 s and one is by 3.0 s, so 3.02 s is enough for
        // a spawn.
        Play("load Level1", "wait 3.02");
        Transform enemy = GameObject.Find("Enemy(Clone)").transform;
        enemy.position = new Vector3(1, -1);
        Assert.Contains("sound swing1", Play("click Attack", "wait 0.1"));
        // Starting at x = 1, one hit leaves the enemy at 1.33.
        Assert.Equal(1.33, enemy.position.x, 2);
        Assert.Contains("currentHealth=2", Play("show Enemy(Clone)"));
        Play("wait 0.3", "click Attack");
        // A second click within 0.4 s moves to the next combo state; after a 1 s pause, the combo
        // starts again at Attack1.
        Assert.Equal("Attack2", Get<Animator>("Body").state);
        Play("wait 1", "click Attack");
        Assert.Equal("Attack1", Get<Animator>("Body").state);
    }

    [Fact]
    public void Special () {
        Play("load Level1", "wait 3.02");
        GameObject.Find("Enemy(Clone)").transform.position = new Vector3(1, -1);
        Assert.Contains("sound enemyDead", Play("click Special", "wait 0.7"));
        Assert.True(Get("Fire").activeSelf);
        Play("wait 0.4", "click Special", "wait 1", "click Special", "wait 1", "click Special");
        Assert.False(Get("Fire").activeSelf);
        Assert.True(Get("NoMana").activeSelf);
        // Three more casts leave mana at 0.16 and the NoMana marker shown; a further second clears
        // the marker.
        Assert.Equal(0.16, Get<Image>("Mana").fillAmount, 2);
        Play("wait 1");
        Assert.False(Get("NoMana").activeSelf);
    }

    [Fact]
    public void Enemies () {
        Play("load Level1", "wait 2.94");
        Assert.Equal(0, Engine.objects.Count(o => o.name == "Enemy(Clone)" && o.activeSelf));
        Play("wait 0.06");
        Transform enemy = GameObject.Find("Enemy(Clone)").transform;
        // 8.89 matches the Right object's x in Moving, so the enemy appears beyond that edge.
        Assert.True(Mathf.Abs(enemy.position.x) > 8.89f);
        Play("wait 9");
        Assert.InRange(enemy.position.x, -1.2f, 1.2f);
        Assert.InRange(enemy.position.y, -1.3f, -0.7f);
        Assert.True(Get<Image>("Health").fillAmount < 1);
        Play("click Special", "wait 2", "stick 1 0", "wait 3.1", "stick 0 0", "wait 5");
        // Count also includes inactive clones.
        Assert.Equal(3, Count("Enemy(Clone)"));
    }

    [Fact]
    public void Defeat () {
        Play("load Level1");
        Player player = Get<Player>("Player");
        player.TakeDamage(4);
        // A fill of 0.6 after 4 damage fits a maximum of 10: (10 - 4) / 10 = 0.6.
        Assert.Equal(0.6, Get<Image>("Health").fillAmount, 2);
        Assert.True(Get("Flash").activeSelf);
        Assert.Equal(Color.red, player.rndr.color);
        Play("stick 1 0", "wait 0.1");
        player.TakeDamage(6);
        Assert.EndsWith("sound playerDead\nsound lose\nad test-interstitial\n", Play("wait 2.3"));
        // 0.1 s of full stick to the right moved the player to x = 0.5 before death.
        Assert.Equal(0.5, player.transform.position.x, 2);
        Assert.True(Get("Lose").activeSelf);
        Assert.Equal("scene Level1\n", Play("click Retry"));
        Get<Player>("Player").TakeDamage(10);
        Assert.Contains("scene 3Levels", Play("wait 2.3", "click Levels"));
    }

    [Fact]
    public void Potion () {
        Play("load Level1");
        Get<Player>("Player").TakeDamage(5);
        Assert.Contains("sound potion", Play("stick 1 0", "wait 0.7"));
        Assert.Equal(Color.green, Get<SpriteRenderer>("Player").color);
        Assert.False(Get("Potion").activeSelf);
        // From 5 of 10 health, a fill of 0.8 means the potion restored 3.
        Assert.Equal(0.8, Get<Image>("Health").fillAmount, 2);
        Play("load Level1", "stick 1 0", "wait 0.8");
        // With the player at full health, the potion keeps it at 10; the trailing space stops a
        // longer number from matching.
        Assert.Contains("currentHealth=10 ", Play("show Player"));
    }

    [Fact]
    public void Waves () {
        Play("load Level1", "wait 12", "click Special", "wait 2");
        CameraFollow follow = Get<CameraFollow>("Main Camera");
        // Vector2 equality here uses the stub's tolerance, not exact floats.
        Assert.Equal(new Vector2(0, 15), follow.minMaxX);
        Assert.True(Get("Go").activeSelf);
        Play("stick 1 0", "wait 3.1", "stick 0 0", "wait 1");
        Assert.Equal(new Vector2(15, 15), follow.minMaxX);
        Assert.Equal(28, Get("NextLap").transform.position.x);
        Assert.Equal(15, follow.transform.position.x, 1);
        Assert.Contains("livingEnemies=3 ", Play("wait 1.7", "show UIManager"));
        // The fourth enemy appears between 1.7 s and 1.9 s after this point, along with the Boss
        // object.
        Assert.Contains("livingEnemies=4 ", Play("wait 0.2", "show UIManager"));
        Assert.True(Get("Boss").activeSelf);
    }

    /// <summary>
    /// Reports five enemy deaths and calls LapStart before the third, enough for the Victory test
    /// to reach a win.
    /// </summary>
    static void ClearWaves () {
        UIManager manager = Get<UIManager>("UIManager");
        for (int i = 0; i < 5; i++) {
            if (i == 2) {
                manager.LapStart();
            }
            manager.EnemyDead();
        }
    }

    [Fact]
    public void Victory () {
        PlayerPrefs.SetInt("AppNightmare", 15);
        Play("load Level2");
        ClearWaves();
        Assert.EndsWith("sound win\nad test-interstitial\n", Play("wait 2.4"));
        Assert.True(Get("Win").activeSelf);
        // Winning Level2 with AppNightmare already at 15 leaves it unchanged, while the saved
        // health becomes 12.
        Assert.Equal("AppNightmare=15\nAppNightmareHealth=12\n", Play("prefs"));
        Assert.Equal("scene Level3\n", Play("click Next"));
        Play("load Level15");
        ClearWaves();
        Play("wait 2.4");
        // Winning Level15 raises the value to 16, and Next then returns to the main menu.
        Assert.Equal(16, PlayerPrefs.GetInt("AppNightmare"));
        Assert.Contains("scene 1Main", Play("click Next"));
    }

    [Fact]
    public void Pause () {
        Play("load Level1", "key Escape", "wait 4");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get("Pause").activeSelf);
        // Unpaused, an enemy spawns by 3.0 s, so none after 4 s shows that time stopped.
        Assert.Equal(0, Count("Enemy(Clone)"));
        Play("key Escape");
        Assert.False(Get("Pause").activeSelf);
        Get<Player>("Player").TakeDamage(10);
        Play("key Escape");
        // After the player dies, Escape must leave timeScale at 1 rather than pause.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Hits () {
        Play("load Level1");
        UIManager manager = Get<UIManager>("UIManager");
        for (int i = 0; i < 4; i++) {
            manager.SendDamage(Vector3.up);
        }
        Assert.Equal(360 + 72, Get("Popup").transform.position.y, 2);
        // An empty Play returns the pending output; four hits give only three hit sounds.
        Assert.Equal(3, Play().Split("sound hit").Length - 1);
        Assert.Equal(9, Count("Hit(Clone)"));
        Play("wait 0.4");
        manager.SendDamage(Vector3.up);
        // 0.4 s after the burst, another hit adds no Hit(Clone) objects.
        Assert.Equal(9, Count("Hit(Clone)"));
    }

}
