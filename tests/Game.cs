using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the example's run scene afresh, with nothing saved, and drives it as the example does.
static class Game
{
    public static Run_GameManger Load(bool start = true)
    {
        Runner.Reset();
        PlayerPrefs.DeleteAll();
        Run_GameManger.startGame = start;
        Run_Props.getInfo = new Run_Props.PropsGetInfo();
        Runner.Load("Run", RunScene.Build);
        Runner.Frame();
        RunUntil(() => !start || Run_GameManger.instance.gameStatus == Run_GameManger.GameStatus.Gaming);
        return Run_GameManger.instance;
    }

    public static Run_Player player => Run_GameManger.instance.getPlayer;

    public static Vector3 position => player.transform.position;

    public static Animator animator => player.GetComponentInChildren<Animator>();

    public static List<string> sounds => AudionManger.inter.GetComponent<AudioSource>().played.Select(c => c.name).ToList();

    public static void RunUntil(Func<bool> done)
    {
        for (int frames = 0; !done(); frames++)
        {
            Assert.True(frames < 60 * 60, "the game did not get there within a minute");
            Runner.Frame();
        }
    }

    // Moves the track's pickup of this type, not yet taken, just ahead of the player.
    public static void PutAhead(Run_PropsType type)
    {
        Runner.Find(type.ToString()).transform.position = position + new Vector3(0, 1, 1);
    }

    public static void RunTo(float z) => RunUntil(() => position.z >= z);

    public static void Press(KeyCode key, float seconds = 0.7f)
    {
        Runner.Press(key);
        Runner.Run(seconds);
    }

    // Takes the row of gold in the left lane, then goes back to the middle lane.
    public static void CollectTheGold()
    {
        Press(KeyCode.A);
        RunTo(45);
        Press(KeyCode.D);
    }

    // Runs into the low block in the middle lane, then waits for the game over screen to be up.
    public static Run_GameManger.GameStatus Die()
    {
        RunUntil(() => Run_GameManger.instance.gameStatus >= Run_GameManger.GameStatus.HighScore);
        Runner.Frame();
        return Run_GameManger.instance.gameStatus;
    }

    public static string Text(string name) => Runner.Find(name).GetComponent<UnityEngine.UI.Text>().text;
}
