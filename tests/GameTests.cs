/*
 * Runs the game through whole rounds and checks its rules: catching and stealing followers,
 * steering by drag, growth driven by score, knockouts, the round clock and the scenes it moves
 * through. Round builds the scene once and resets to a fresh, seeded round before each test.
 * Because of that, every test shares one set of players, scenes and static game state, and the
 * assembly attribute makes the tests run one at a time. Tests move time forward with Program.Wait
 * and Engine.Frame, place objects directly, and read the printed sound and ad lines through
 * Round.Output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, built once; each test starts a fresh round in it.</summary>
static class Round
{
    /// <summary>
    /// Runs on first use of Round, so the scene is built once per test run, whichever test comes
    /// first.
    /// </summary>
    static Round() { Program.BuildScene(); }

    public static Player You => GameCtrl.ListPlayers[0];
    public static Player Rival(int id) => GameCtrl.ListPlayers[id];
    /// <summary>
    /// Casts the scene name to an index into ArrayScene, so this relies on the enum order matching
    /// the array order; FinishScene is later read at index 2.
    /// </summary>
    public static bool Shown(SceneManager.SceneName name) => SceneManager.instance.ArrayScene[(int)name].gameObject.activeSelf;

    /// <summary>Back to the title, wherever the last test left the game, and its start button.</summary>
    public static void Open()
    {
        // Switches to the title whatever scene the previous test ended on, so the start button is
        // there to press.
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
        // A fixed seed makes the random choices repeat between tests and runs.
        UnityEngine.Random.InitState(7);
        Program.Press<TitleScene>(s => s.ChangeToGame());
    }

    /// <summary>A round whose first followers are caught, with the rivals held still far apart.</summary>
    public static void Start()
    {
        Open();
        Program.Wait(.05f);
        for (int i = 1; i < GameCtrl.ListPlayers.Count; i++)
        {
            // Kinematic rivals are not moved by physics, and spacing them 20 units apart at z 40
            // keeps them away from you and from each other; a test that needs a rival moves it
            // back itself.
            Rival(i).PlayerRig.isKinematic = true;
            Rival(i).transform.position = new Vector3(20 * i, 0, 40);
        }
        Program.Wait(.6f);
    }

    /// <summary>Puts one thing on another's spot for a frame, so their triggers meet.</summary>
    public static void Meet(Component a, Component b)
    {
        a.transform.position = b.transform.position;
        Engine.Frame();
    }

    public static string Output(Action action)
    {
        // Swaps the console writer and restores it in finally, so an assertion failing inside
        // action still leaves Console.Out as it was.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}

public class GameTests
{
    static Player You => Round.You;

    [Fact]
    public void StartButtonPlacesColouredNamedCharactersAndGivesYouFollowers()
    {
        Round.Open();
        Assert.True(Round.Shown(SceneManager.SceneName.Game));
        Assert.False(Round.Shown(SceneManager.SceneName.Title));
        Assert.True(GameCtrl.isStart);
        // The teaching overlay is fully shown until a drag long enough to steer.
        Assert.Equal(1, GameScene.instance.TeachCG.alpha);
        for (int i = 0; i < 7; i++)
        {
            Player p = Round.Rival(i);
            Assert.Equal(new Vector3(i, 0, i), p.transform.position);
            // ListColor holds one-based indices into ArrayCircleColor, hence the minus one.
            Assert.Equal(GameCtrl.instance.ArrayCircleColor[GameCtrl.ListColor[i] - 1], p.RangeCircle.color);
            Assert.Equal(p.RangeCircle.color, p.mName.color);
            Assert.False(string.IsNullOrEmpty(p.mName.text));
        }
        Assert.Equal(7, GameCtrl.ListPlayers.Select(p => p.RangeCircle.color).Distinct().Count());
        // ListName lines up with the rivals only, so your own character at index 0 is skipped.
        Assert.Equal(GameCtrl.ListName, GameCtrl.ListPlayers.Skip(1).Select(p => p.mName.text));

        // The starting followers are counted only after a frame has run.
        Engine.Frame();
        Assert.Equal(TitleScene.StartNPCCount, You.ListNPC.Count);
        Assert.Equal(TitleScene.StartNPCCount, You.Score);
    }

    [Fact]
    public void DragSteersYourCharacterShortDragAndLiftStopIt()
    {
        Round.Start();
        // A 10 by 10 drag moves nothing and keeps the overlay, so short drags fall below the
        // steering threshold.
        Program.Drag(10, 10, .5f);
        Assert.Equal(Vector3.zero, You.transform.position);
        Assert.Equal(1, GameScene.instance.TeachCG.alpha);

        Program.Drag(-60, 80, 1);
        // A drag of (-60, 80) is a 3-4-5 direction: the expected position keeps x/z near -0.75,
        // and the heading of -36.87 degrees is atan2(-60, 80).
        Assert.InRange(You.transform.position.x, -2f, -1.6f);
        Assert.InRange(You.transform.position.z, 2.2f, 2.6f);
        Assert.Equal(-36.87f, You.RoleTran.eulerAngles.y, 2);
        Assert.Equal(Vector3.zero, You.PlayerRig.velocity);
        Assert.Equal(0, GameScene.instance.TeachCG.alpha);
    }

    [Fact]
    public void TouchingAFreeFollowerMakesItYoursAndHandsRivalsNewOnes()
    {
        Round.Start();
        NPC npc = You.ListNPC[0];
        // Freeing a follower, parking it 3 units out and running a frame gives a free follower
        // that is not yet touching you.
        npc.RemoveMaster();
        npc.transform.position = new Vector3(3, 0, 0);
        Engine.Frame();
        float score = You.Score, playerScore = You.PlayerScore;
        int rivalFollowers = GameCtrl.ListPlayers.Skip(1).Sum(p => p.ListNPC.Count);
        // Rivals together are expected to gain 7 minus your rank in new followers, for example six
        // when you rank first.
        int handedOut = 7 - You.Rank;

        // Meet runs the frame in which the trigger fires, and the printed lines are kept to check
        // the sound.
        string printed = Round.Output(() => Round.Meet(npc, You));
        Engine.Frame();
        Assert.Same(You, npc.Master);
        Assert.Contains(npc, You.ListNPC);
        Assert.Equal(score + 1, You.Score);
        Assert.Equal(playerScore + 1, You.PlayerScore);
        Assert.Same(You.mMaterial, npc.GetComponent<MeshRenderer>().material);
        Assert.Contains("sound: Devoured", printed);
        Assert.Equal(rivalFollowers + handedOut, GameCtrl.ListPlayers.Skip(1).Sum(p => p.ListNPC.Count));
    }

    [Fact]
    public void ARivalTakesYourFollowerWhenLargerOrEqualWithAHigherScore()
    {
        Round.Start();
        Player rival = Round.Rival(1);
        rival.transform.position = new Vector3(3, 0, 0);
        NPC[] npcs = You.ListNPC.ToArray();
        // With equal scores at equal size, the rival cannot take the follower.
        You.Score = 3;
        rival.Score = 3;
        Round.Meet(npcs[0], rival);
        Assert.Same(You, npcs[0].Master);

        // One point more at the same size is enough: your Score drops from 3 to 2 and your
        // PlayerScore drops by one.
        rival.Score = 4;
        float playerScore = You.PlayerScore;
        Round.Meet(npcs[1], rival);
        Assert.Same(rival, npcs[1].Master);
        Assert.Equal(2, You.Score);
        Assert.Equal(playerScore - 1, You.PlayerScore);

        // With no score but a larger size, the rival still takes the follower.
        rival.Score = 0;
        rival.Size = 1.5f;
        Round.Meet(npcs[2], rival);
        Assert.Same(rival, npcs[2].Master);

        // Once you are the larger one, even a rival score of 9 does not win the follower.
        You.Size = 2;
        rival.Score = 9;
        Round.Meet(npcs[3], rival);
        Assert.Same(You, npcs[3].Master);
    }

    [Fact]
    public void FollowersArePulledTurnedLetGoBeyondFiveUnitsAndHop()
    {
        Round.Start();
        NPC npc = You.ListNPC[0];
        // Followers are expected to copy their master's heading, here 90 degrees.
        You.RoleTran.SetEulerAnglesY(90);
        npc.transform.position = new Vector3(4, 0, 0);
        Program.Wait(.1f);
        Assert.InRange(npc.transform.position.x, 0, 3.9f);
        Assert.Equal(90, npc.transform.eulerAngles.y);

        // At 7 units the follower is past the five-unit limit, so it is released and gets the
        // shared free material back.
        npc.transform.position = new Vector3(7, 0, 0);
        Engine.Frame();
        Assert.Null(npc.Master);
        Assert.DoesNotContain(npc, You.ListNPC);
        Assert.Same(GameCtrl.instance.NpcMaterial, npc.GetComponent<MeshRenderer>().material);

        // Tracks the highest y reached by any of your followers over 300 frames; a value between
        // 0.4 and 1 shows that they hop and come back down.
        float highest = 0;
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
            highest = Math.Max(highest, You.ListNPC.Max(n => n.transform.position.y));
        }
        Assert.InRange(highest, .4f, 1);
    }

    [Fact]
    public void ScoreGrowsAndShrinksYourCharacterOnlyWhileTheRoundRuns()
    {
        Round.Start();
        // Score 9 plus one reaches 10, which is expected to reset Score to 0 and grow you to size
        // 1.5, with mass 30, zoom 4.75 and scale 5.5.
        You.Score = 9;
        You.Score++;
        Program.Wait(.6f);
        Assert.Equal(0, You.Score);
        Assert.Equal(1.5f, You.Size);
        Assert.Equal(30, You.PlayerRig.mass);
        Assert.Equal(4.75f, You.FollowCamera.ZoomFactor);
        Assert.Equal(5.5f, You.RoleTran.localScale.x);

        // Going below zero at size 1.5 shrinks you back to size 1 with Score 9; at size 1, a
        // further -1 only clamps Score to 0.
        You.Score = -1;
        Program.Wait(.6f);
        Assert.Equal(1, You.Size);
        Assert.Equal(9, You.Score);
        You.Score = -1;
        Assert.Equal(0, You.Score);
        Assert.Equal(1, You.Size);

        You.Score = 4;
        // After game over, a rise in Score is ignored, yet setting it to 0 still takes effect.
        GameCtrl.GameOverEvent();
        You.Score = 9;
        Assert.Equal(4, You.Score);
        You.Score = 0;
        Assert.Equal(0, You.Score);
        Program.Wait(1.2f);
    }

    [Fact]
    public void RivalsWanderAndHideTheirFollowersFarFromYou()
    {
        Round.Start();
        Vector3[] before = GameCtrl.ListPlayers.Select(p => p.transform.position).ToArray();
        // Letting physics move the rivals again sets them wandering; each should cover between 0.5
        // and 1.6 units in half a second.
        foreach (Player p in GameCtrl.ListPlayers.Skip(1)) p.PlayerRig.isKinematic = false;
        Program.Wait(.5f);
        for (int i = 1; i < 7; i++)
        {
            Assert.InRange((Round.Rival(i).transform.position - before[i]).magnitude, .5f, 1.6f);
        }

        Player rival = Round.Rival(1);
        rival.PlayerRig.isKinematic = true;
        rival.transform.position = new Vector3(3, 0, 3);
        // AddChild gives the rival one more follower, and the checks below track it as the last
        // one in the list.
        rival.AddChild();
        Program.Wait(.1f);
        NPC npc = rival.ListNPC.Last();
        Assert.True(npc.gameObject.activeSelf);
        // Eight units from you at the origin, the rival's follower is hidden; at four units it
        // shows again and stays within one unit of the rival.
        rival.transform.position = new Vector3(8, 0, 0);
        Engine.Frame();
        Assert.False(npc.gameObject.activeSelf);
        rival.transform.position = new Vector3(0, 0, 4);
        Engine.Frame();
        Assert.True(npc.gameObject.activeSelf);
        Assert.InRange((npc.transform.position - rival.transform.position).magnitude, 0, 1);
    }

    [Fact]
    public void TouchingASmallerCharacterKnocksItOutAndLosingYoursEndsTheRound()
    {
        Round.Start();
        Player small = Round.Rival(1), big = Round.Rival(2);
        small.Size = 1;
        You.Size = 1.5f;
        // The larger size wins on contact: you at 1.5 knock out the rival at 1 and the kill is
        // counted, while the beaten character is deactivated only after a delay.
        Round.Meet(small, You);
        Assert.False(small.isAlive);
        Assert.True(You.isAlive);
        Assert.Equal(1, GameCtrl.KillCount);
        Program.Wait(.6f);
        Assert.False(small.gameObject.activeSelf);

        big.Size = 2;
        Round.Rival(3).Size = 1;
        // A knockout between rivals leaves your KillCount at 1, and equal sizes knock no one out.
        Round.Meet(Round.Rival(3), big);
        Assert.False(Round.Rival(3).isAlive);
        Assert.Equal(1, GameCtrl.KillCount);
        Round.Rival(4).Size = Round.Rival(5).Size = 1;
        Round.Meet(Round.Rival(4), Round.Rival(5));
        Assert.True(Round.Rival(4).isAlive && Round.Rival(5).isAlive);

        string printed = Round.Output(() =>
        {
            Round.Meet(big, You);
            Assert.False(You.isAlive);
            Assert.False(GameCtrl.isStart);
            Program.Wait(1.2f);
        });
        // The fail sound is printed only once, even though frames keep running for 1.2 s after
        // your loss.
        Assert.Single(printed.Split('\n'), l => l.Contains("sound: fail"));
        Assert.Contains("sound: lose", printed);
        FinishScene finish = (FinishScene)SceneManager.instance.ArrayScene[2];
        Assert.True(Round.Shown(SceneManager.SceneName.Finish));
        // With rivals 1 and 3 out, four rivals still stand, which matches the expected fifth
        // place.
        Assert.Equal("5", finish.Rank.text);
        Assert.Equal("0", finish.Score.text);
        Assert.Equal("1", finish.KillCount.text);
    }

    [Fact]
    public void TheClockEndsTheRoundOnResultsThenTheTitleAndACleanRound()
    {
        Round.Start();
        // Waits out the whole round clock plus the results delay, capturing the sound and ad lines
        // printed along the way.
        string printed = Round.Output(() => Program.Wait(GameCtrl.instance.GameTime + 1.2f));
        FinishScene finish = (FinishScene)SceneManager.instance.ArrayScene[2];
        Assert.True(Round.Shown(SceneManager.SceneName.Finish));
        Assert.False(Round.Shown(SceneManager.SceneName.Game));
        Assert.Equal(You.Rank.ToString(), finish.Rank.text);
        // No follower was caught during the round, so the score shown equals the starting follower
        // count.
        Assert.Equal(TitleScene.StartNPCCount.ToString(), finish.Score.text);
        Assert.Equal("0", finish.KillCount.text);
        Assert.Contains("sound: win", printed);
        Assert.Contains("ad: ", printed);

        NPC[] old = You.ListNPC.ToArray();
        // Going through results to the title and back starts a new round: the old followers are
        // deactivated and PlayerScore is back to 0.
        Program.Press<FinishScene>(s => s.ChangeToTitle());
        Assert.True(Round.Shown(SceneManager.SceneName.Title));
        Program.Press<TitleScene>(s => s.ChangeToGame());
        Assert.All(old, n => Assert.False(n.gameObject.activeSelf));
        Assert.True(GameCtrl.isStart);
        Assert.Equal(0, You.PlayerScore);
        Engine.Frame();
        Assert.Equal(TitleScene.StartNPCCount, You.ListNPC.Count);
    }
}
