// The engine player's part: builds the scenes that the scripts name, reads typed keys and clicks,
// runs frames and prints what the screen would show.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Status and the tests tell a heart's state by comparing its Image.sprite, as a reference,
    /// with these two instances.
    /// </summary>
    public static readonly Sprite fullHeart = new Sprite(), emptyHeart = new Sprite();

    public static void Main()
    {
        // This must be set before the first Load, because Host.Load passes every scene name to
        // this callback to build the scene.
        Host.build = Build;
        Host.Load("MainMenu");
        // Reads one command per line and prints one status line after each. The loop stops at the
        // end of input, or once Application.Quit has set quitAsked, which is checked before the
        // next read.
        for (string line; !Host.quitAsked && (line = Console.ReadLine()) != null;)
        {
            Play(line);
            Console.WriteLine(Status());
        }
    }

    // "N key+key" holds the keys for N frames, "N" runs N frames, "click NAME" presses a button.
    public static void Play(string line)
    {
        // Splitting into at most two parts keeps spaces in the second part, so "5 right+left
        // shift" gives the frame count "5" and the keys "right" and "left shift".
        var words = line.Trim().Split(' ', 2);
        if (words[0] == "click")
        {
            // Takes the first scene object that has a Menu or mainmenu component; the cast gives
            // both sides of ?? the same type. The button name is then called as a method by
            // reflection, so a name with no such method does nothing.
            var button = Host.scene.Select(g => (MonoBehaviour)g.GetComponent<Menu>() ?? g.GetComponent<mainmenu>()).FirstOrDefault(b => b != null);
            if (button != null) Host.Call(button, words[1]);
            // Two frames are run: a scene asked for by the button is loaded at the end of the
            // first, and the second runs Start and one frame in the new scene.
            Host.Step();
            Host.Step();
            return;
        }
        Host.keys = words.Length > 1 ? words[1].Split('+').ToHashSet() : new();
        // A first word that is not a number gives 0 frames, so such a line only sets and clears
        // keys. For example, "3 d" holds d for three frames.
        for (int i = int.TryParse(words[0], out int frames) ? frames : 0; i > 0; i--) Host.Step();
        Host.keys.Clear();
    }

    public static void Build(string scene)
    {
        // Any other name than MainLevel, such as GameOver or Win, gets the Menu buttons.
        if (scene == "MainMenu") new GameObject("Buttons").AddComponent<mainmenu>();
        else if (scene != "MainLevel") new GameObject("Buttons").AddComponent<Menu>();
        else MainLevel();
    }

    static void MainLevel()
    {
        // The ground is 42 wide and 2 high at y -1, so its top is at y 0. The walls at ±20.5, each
        // 1 wide, leave inner faces at ±20.
        Box("Ground", null, 0, -1, 42, 2).tag = "Ground";
        Box("Wall", null, -20.5f, 5, 1, 10);
        Box("Wall", null, 20.5f, 5, 1, 10);

        var player = Box("Player", null, 0, 0.5f, 1, 1);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        var move = player.AddComponent<PlayerMove>();
        move.walkSpeed = 3;
        move.runSpeed = 5;
        move.jumpSpeed = 8;
        move.force = 300;
        move.audioPrefab = Sound("jump");
        var health = player.AddComponent<Health>();
        health.numOfHearts = 3;
        health.hearts = Enumerable.Range(0, 3).Select(i => new GameObject("Heart").AddComponent<Image>()).ToArray();
        health.fullHeart = fullHeart;
        health.emptyHeart = emptyHeart;
        health.audioPrefab = Sound("hit");
        player.AddComponent<Objectives>().goal = 3;
        Point("Chick", player, 0, 0.6f).AddComponent<SpriteRenderer>();
        // This trigger spans y -0.5 to -0.4 relative to the player, so its bottom edge meets the
        // ground top while the player stands; boxes that only touch still count as a contact in
        // Physics2D.
        Box("Feet", player, 0, -0.45f, 0.8f, 0.1f, true).AddComponent<CheckOnGround>();

        Box("Nest", null, -4, 0.5f, 1, 1, true).AddComponent<Nest>();
        // The prefab is a root with a trigger PickUp child. It is taken out of the scene, so only
        // the spawner's copies are played.
        var chick = new GameObject("LostChick");
        Box("PickUp", chick, 0, 0, 0.5f, 0.5f, true).AddComponent<ChickPickUp>().audioPrefab = Sound("pickup");
        Host.Remove(chick);
        var spawner = new GameObject("Spawner").AddComponent<SpawnChicks>();
        spawner.chickPrefab = chick;
        spawner.chicksToSpawn = 3;
        // Five spawn points at x 2 to 6 serve three chicks. The spawner sits at the origin, so
        // local and world x match.
        for (int x = 2; x <= 6; x++) Point("SpawnPoint", spawner.gameObject, x, 0.5f);

        // A platform with a wall at its left end and a ledge at its right end.
        Box("Platform", null, 10, 1.75f, 6, 0.5f).tag = "Ground";
        // The platform spans x 7 to 13 and y 1.5 to 2. This wall spans x 7 to 7.5 above it, and
        // the walker starts at x 10 with its bottom on the platform top.
        Box("Wall", null, 7.25f, 2.75f, 0.5f, 1.5f);
        var walker = Enemy("Walker", 10, 2.5f).AddComponent<EnemyMovement>();
        walker.speed = 1.5f;
        walker.distance = 0.2f;
        walker.groundDetection = Point("GroundDetection", walker.gameObject, 0.6f, -0.4f).transform;
        walker.wallDetection = Point("WallDetection", walker.gameObject, 0.6f, 0).transform;

        // The flyer goes between the left wall and a block that the player walks under.
        Box("Wall", null, -14, 2, 0.5f, 1.9f);
        // The block spans y 1.05 to 2.95. The flyer's box, y 1.1 to 2.1, meets it, while a
        // standing player's top at y 1 passes under it.
        var flyer = Enemy("Flyer", -17, 1.6f).AddComponent<FlyingEnemyMovement>();
        flyer.speed = 2;
        flyer.distance = 0.2f;
        flyer.wallDetection = Point("WallDetection", flyer.gameObject, 0.6f, 0).transform;

        var score = new GameObject("Score");
        score.AddComponent<TextMeshProUGUI>();
        score.AddComponent<ScoreOutput>().totalChicks = 3;
    }

    static GameObject Point(string name, GameObject parent, float x, float y)
    {
        var obj = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent; a null
        // parent makes a root object.
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y);
        return obj;
    }

    static GameObject Box(string name, GameObject parent, float x, float y, float width, float height, bool trigger = false)
    {
        var obj = Point(name, parent, x, y);
        var box = obj.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return obj;
    }

    static GameObject Enemy(string name, float x, float y)
    {
        var enemy = Box(name, null, x, y, 1, 1);
        enemy.tag = "Enemy";
        enemy.layer = 9;
        return enemy;
    }

    // A blank sound prefab, counted in the status line while its copies are in the scene.
    static GameObject Sound(string name)
    {
        // The prefab is removed at once so it never counts; only copies made during play appear in
        // Host.scene.
        var sound = new GameObject(name);
        Host.Remove(sound);
        return sound;
    }

    public static string Status()
    {
        // Scenes other than MainLevel print only their name. MainLevel needs a Player-tagged
        // object and a TextMeshProUGUI, or [0] and First throw.
        if (Host.sceneName != "MainLevel") return Host.sceneName;
        var player = GameObject.FindGameObjectsWithTag("Player")[0];
        var health = player.GetComponent<Health>();
        var hearts = health.hearts.Select(h => !h.enabled ? "hidden" : h.sprite == fullHeart ? "full" : "empty");
        var sounds = Host.scene.Where(g => g.name is "jump" or "pickup" or "hit").Select(g => g.name);
        // Facing comes from the sign of transform.right.x, which a half turn about Y makes
        // negative.
        var enemies = GameObject.FindGameObjectsWithTag("Enemy").Select(e => $"{e.name} {At(e.transform.position)} {(e.transform.right.x > 0 ? "right" : "left")}");
        return $"MainLevel player {At(player.transform.position)} v {At(player.GetComponent<Rigidbody2D>().velocity)}"
            + $" ground={player.GetComponent<PlayerMove>().onGround} hearts={string.Join(",", hearts)}"
            + $" half={player.GetComponent<Renderer>().material.color.a < 1} chick={player.GetComponent<Objectives>().playerHasChick()}"
            + $" score=\"{Host.scene.Select(g => g.GetComponent<TextMeshProUGUI>()).First(t => t != null).text}\""
            + $" sounds=[{string.Join(",", sounds)}] {string.Join(" ", enemies)}";
    }

    /// <summary>
    /// Two decimals, e.g. (0.5, -0.304) prints as (0.50, -0.30).
    /// </summary>
    static string At(Vector3 v) => $"({v.x:0.00}, {v.y:0.00})";
}
