/*
 * Plays MainLevel through Program.Play commands and by moving the player directly, then checks
 * velocities, facing, hearts, sounds, the carried chick, the score text and scene loads. The
 * constructor rebuilds the level for each test and runs one frame, so every Start has run and the
 * chicks have spawned before anything is read. The helpers look objects up by name in Host.scene,
 * and Sounds counts the copies of a sound prefab that are present in the scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;

// The engine state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's MainLevel through typed commands, as a player does.
public class GameTests
{
    readonly GameObject player;

    public GameTests()
    {
        Host.build = Program.Build;
        Host.Load("MainLevel");
        Program.Play("1");
        player = Find("Player");
    }

    static GameObject Find(string name) => Host.scene.First(g => g.name == name);

    static GameObject[] Chicks() => Host.scene.Where(g => g.name == "LostChick").ToArray();

    static int Sounds(string name) => Host.scene.Count(g => g.name == name);

    [Fact]
    public void KeysWalkRunAndTurnThePlayerAndTheCarriedChick()
    {
        var body = player.GetComponent<Rigidbody2D>();
        var sprite = player.GetComponent<SpriteRenderer>();
        var chick = Find("Chick").GetComponent<SpriteRenderer>();
        Program.Play("5 d");
        // Holding d walks at walkSpeed 3 and flips both sprites; right with left shift gives
        // runSpeed 5.
        Assert.Equal(3, body.velocity.x);
        Assert.True(sprite.flipX && chick.flipX);
        Program.Play("5 right+left shift");
        Assert.Equal(5, body.velocity.x);
        Program.Play("5 a");
        Assert.Equal(-3, body.velocity.x);
        Assert.False(sprite.flipX || chick.flipX);
        Program.Play("5 left+right shift");
        Assert.Equal(-5, body.velocity.x);
        Program.Play("5 d+a");
        // With d and a both held, left wins and gives -3.
        Assert.Equal(-3, body.velocity.x);
        Program.Play("1");
        Assert.Equal(0, body.velocity.x);
        // The position is the sum of five frames of 0.02 s each at 3, 5, -3, -5 and -3 units/s:
        // 0.3 + 0.5 - 0.3 - 0.5 - 0.3 = -0.3.
        Assert.Equal(-0.3f, player.transform.position.x, 3);
    }

    [Fact]
    public void SpaceJumpsOnlyFromTheGroundAndReleasingItCutsTheJump()
    {
        var move = player.GetComponent<PlayerMove>();
        var body = player.GetComponent<Rigidbody2D>();
        Assert.True(move.onGround);
        Program.Play("1 space");
        // The check is for above 7, not 8, because one frame of gravity takes 9.81 × 0.02 ≈ 0.2
        // off jumpSpeed 8.
        Assert.True(body.velocity.y > 7);
        Assert.False(move.onGround);
        Program.Play("10 space");
        Assert.Equal(1, Sounds("jump"));
        // Ten more frames of gravity take about 7.8 down to about 5.8, so holding space adds no
        // speed and plays no second sound.
        Assert.InRange(body.velocity.y, 5, 6);
        Program.Play("1");
        // One frame of gravity alone would leave about 5.6, so a negative value shows that the
        // release cut the jump.
        Assert.True(body.velocity.y < 0);
        Program.Play("60");
        Assert.True(move.onGround);
        // Back on the ground top at y 0, the centre of the 1-high box is at 0.5.
        Assert.Equal(0.5f, player.transform.position.y, 2);
        // Leaving one of two Ground boxes under the feet keeps the player on the ground.
        var step = new GameObject("Step");
        step.tag = "Ground";
        // A default 1-by-1 box at y -0.5 has its top at 0, level with the ground, so the feet
        // touch both.
        step.AddComponent<Collider2D>().transform.position = new Vector3(0, -0.5f);
        Program.Play("1");
        Host.Remove(step);
        Program.Play("1");
        Assert.True(move.onGround);
    }

    // Runs frames until the enemy turns, and gives where it turned.
    static float Turn(Transform enemy)
    {
        float facing = enemy.right.x;
        for (int i = 0; i < 1000 && enemy.right.x == facing; i++) Program.Play("1");
        return enemy.position.x;
    }

    [Fact]
    public void EnemiesTurnAtLedgesAndAtWallsOnEitherSide()
    {
        var walker = Find("Walker").transform;
        // Going right from x 10, the walker turns near 12.4, where the probe 0.6 ahead passes the
        // platform end at 13. Going left, it turns near 8.3: the wall face at 7.5 plus the 0.6
        // offset and the 0.2 distance.
        Assert.InRange(Turn(walker), 12.3f, 12.5f);
        Assert.InRange(Turn(walker), 8.2f, 8.4f);
        var flyer = Find("Flyer").transform;
        // The flyer turns near -15.05 (the block face at -14.25 less 0.8) and near -19.2 (the wall
        // face at -20 plus 0.8), then again at the block.
        Assert.InRange(Turn(flyer), -15.2f, -14.9f);
        Assert.InRange(Turn(flyer), -19.3f, -19.1f);
        Assert.InRange(Turn(flyer), -15.2f, -14.9f);
    }

    [Fact]
    public void EnemyContactCostsAHeartOnceInThreeSecondsAndTheLastLoadsGameOver()
    {
        var health = player.GetComponent<Health>();
        var body = player.GetComponent<Rigidbody2D>();
        var material = player.GetComponent<Renderer>().material;
        var walker = Find("Walker").transform;
        Program.Play("1 d");
        // The two 1-wide boxes, with centres 0.9 apart, overlap by 0.1, which starts a contact.
        player.transform.position = walker.position + new Vector3(-0.9f, 0);
        Program.Play("1");
        Assert.Equal(2, health.health);
        Assert.Equal(new[] { Program.fullHeart, Program.fullHeart, Program.emptyHeart }, health.hearts.Select(h => h.sprite));
        Assert.True(body.velocity.x < -5 && body.velocity.y > 5);
        Assert.Equal(1, Sounds("hit"));
        Assert.Equal(0.5f, material.color.a);
        player.transform.position = walker.position;
        // At 140 frames, 2.8 s, after the hit, renewed contact costs nothing and alpha stays 0.5;
        // ten frames later, at 3 s, alpha is back to 1.
        Program.Play("140");
        Assert.Equal(2, health.health);
        Assert.Equal(0.5f, material.color.a);
        Program.Play("10");
        Assert.Equal(1f, material.color.a);
        health.health = 1;
        player.transform.position = walker.position;
        Program.Play("1");
        // The last heart asks for GameOver, which loads at the end of the same frame.
        Assert.Equal("GameOver", Host.sceneName);
    }

    [Fact]
    public void APickedUpChickLeavesTheLevelAndASecondIsPassedBy()
    {
        var chicks = Chicks();
        player.transform.position = chicks[0].transform.position;
        Program.Play("1");
        // The touched copy is destroyed at the end of the frame and its chick shows on the player.
        Assert.DoesNotContain(chicks[0], Host.scene);
        Assert.True(Find("Chick").GetComponent<Renderer>().enabled);
        player.transform.position = chicks[1].transform.position;
        Program.Play("1");
        // While a chick is carried, a second one stays and plays no pickup sound.
        Assert.Contains(chicks[1], Host.scene);
        Assert.Equal(1, Sounds("pickup"));
    }

    [Fact]
    public void DeliveriesAtTheNestCountAndTheGoalLoadsWin()
    {
        var objectives = player.GetComponent<Objectives>();
        var score = Find("Score").GetComponent<TextMeshProUGUI>();
        var nest = Find("Nest").transform.position;
        player.transform.position = nest;
        Program.Play("1");
        // Reaching the nest with no chick delivers nothing.
        Assert.Equal(0, objectives.chicksDelivered);
        foreach (var chick in Chicks())
        {
            Assert.NotEqual("Win", Host.sceneName);
            player.transform.position = chick.transform.position;
            Program.Play("1");
            player.transform.position = nest;
            Program.Play("1");
            if (objectives.chicksDelivered == 1)
            {
                Assert.False(Find("Chick").GetComponent<Renderer>().enabled);
                Assert.Equal("1 / 3", score.text);
            }
        }
        Assert.Equal("Win", Host.sceneName);
    }

    [Fact]
    public void ChicksSpawnAtDistinctSpawnPoints()
    {
        // The points are drawn at random, so a few levels are spawned.
        for (int i = 0; i < 10; i++)
        {
            Host.Load("MainLevel");
            Program.Play("1");
            var points = Host.scene.Where(g => g.name == "SpawnPoint").Select(g => g.transform.position.x);
            var spots = Chicks().Select(g => g.transform.position.x).ToArray();
            // The three spawned x values must differ, and each must be one of the spawn points at
            // x 2 to 6.
            Assert.Equal(3, spots.Distinct().Count());
            Assert.All(spots, x => Assert.Contains(x, points));
        }
        // With more chicks than points, each point gets one and the level goes on.
        var spawner = new GameObject("Spawner").AddComponent<SpawnChicks>();
        spawner.chickPrefab = Chicks()[0];
        spawner.transform.position = new Vector3(0, 5);
        for (int i = 0; i < 2; i++) new GameObject("SpawnPoint").transform.parent = spawner.transform;
        // Play runs on a task so that a spawner that never finishes fails the test after 5 s
        // instead of hanging it.
        Assert.True(Task.Run(() => Program.Play("1")).Wait(5000));
        // Three chicks from the level plus one for each of the two new points.
        Assert.Equal(5, Chicks().Length);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEndsTheProgram()
    {
        Host.Load("MainMenu");
        Program.Play("click PlayGame");
        Assert.Equal("MainLevel", Host.sceneName);
        Host.Load("GameOver");
        Program.Play("click PlayAgain");
        Assert.Equal("MainLevel", Host.sceneName);
        Host.Load("Win");
        Program.Play("click MainMenu");
        Assert.Equal("MainMenu", Host.sceneName);
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("click quit\n10\n"));
        Program.Main();
        // "click quit" sets quitAsked, so Main prints one status line and stops before it reads
        // "10".
        Assert.Equal("MainMenu", output.ToString().Trim());
    }
}
