/*
 * Checks pickup props on a loaded game driven frame by frame through the Game and Runner helpers:
 * gold and its streak sounds, the magnet, superman and jet cans flights, score doubling, reversed
 * controls, and picking a timed prop again. Each test loads the game, steers with key presses,
 * runs the track to given z positions, then reads state off the player, the animator and the
 * recorded sounds. AssertSpeed and AssertFallsWhenItEnds advance the game themselves, so they move
 * the position that later asserts see.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Pickups and timed props.
public class PropsTests
{
    [Fact]
    public void Gold_AddsToTheRunWithARisingStreakSound()
    {
        var game = Game.Load();
        Game.Press(KeyCode.A);
        Game.RunTo(45);
        Assert.Equal(5, game.getGamingData.getGold);
        Assert.False(Game.player.isMagnet);
        // The first three coins step through Gold1 to Gold3, and the fourth and fifth stay at
        // Gold3.
        Assert.Equal(new[] { "Gold1", "Gold2", "Gold3", "Gold3", "Gold3" }, Game.sounds.Where(s => s.StartsWith("Gold")));
    }

    [Fact]
    public void Magnet_DrawsGoldAheadUntilItsTimeEnds()
    {
        var game = Game.Load();
        Game.RunTo(16);
        Assert.True(Game.player.isMagnet);
        Assert.Equal(1, Game.animator.GetLayerWeight(1));

        // No lane change is made, yet the player at x 0 ends with the same five gold that the
        // first test reached by moving left.
        Game.RunTo(45);
        Assert.Equal(0, Game.position.x);
        Assert.Equal(5, game.getGamingData.getGold);

        // Holding D for three seconds lets the magnet time run out, so its flag, layer weight and
        // effect object are all checked as off.
        Game.Press(KeyCode.D, 3);
        Assert.False(Game.player.isMagnet);
        Assert.Equal(0, Game.animator.GetLayerWeight(1));
        Assert.False(Game.player.GetComponent<Run_PlayerEffect>().getMagnetEffect.gameObject.activeSelf);
    }

    [Fact]
    public void JetCansAndSuperman_FlyUpFasterAndEndWithFalling()
    {
        Game.Load();
        var controller = Game.player.GetComponent<CharacterController>();
        Game.Press(KeyCode.D);
        Game.RunTo(200);
        Game.Press(KeyCode.A);
        Game.RunTo(220);
        Assert.True(Game.player.isSuperMan);
        Assert.Equal("Superman", Game.animator.state);
        // Two seconds into superman the height should be 12 and the forward speed 18 units a
        // second.
        Runner.Run(2);
        Assert.Equal(12, Game.position.y);
        AssertSpeed(18);
        // A slide press during superman flight must leave the controller at its full height of 2.
        Game.Press(KeyCode.S, Runner.deltaTime);
        Assert.Equal(2, controller.height);
        AssertFallsWhenItEnds(() => Game.player.isSuperMan);

        Game.RunTo(360);
        Assert.True(Game.player.isJetCans);
        Runner.Run(1);
        Assert.Equal(3.5f, Game.position.y);
        // Jet cans fly at height 3.5 and move at 1.3 times 12, about 15.6 units a second.
        AssertSpeed(12 * 1.3f);
        AssertFallsWhenItEnds(() => Game.player.isJetCans);
    }

    [Fact]
    public void Superman_KeepsItsHeightWhenJetCansArePickedUp()
    {
        Game.Load();
        Game.PutAhead(Run_PropsType.Superman);
        Runner.Run(2);
        // Superman is already active here, so the jet cans pickup is checked to keep height 12
        // instead of 3.5.
        Game.PutAhead(Run_PropsType.JetCans);
        Runner.Run(1);
        Assert.True(Game.player.isJetCans);
        Assert.Equal(12, Game.position.y);
    }

    static void AssertSpeed(float speed)
    {
        // Measures the z distance covered in one second, compared to two decimal places.
        float z = Game.position.z;
        Runner.Run(1);
        Assert.Equal(speed, Game.position.z - z, 2);
    }

    // The animator gets OnFalling in the very frame the prop stops.
    static void AssertFallsWhenItEnds(System.Func<bool> flying)
    {
        while (flying())
        {
            // Clearing each frame keeps only the last frame's triggers, so the check sees whether
            // OnFalling fired in the frame the flag went false.
            Game.animator.triggers.Clear();
            Runner.Frame();
        }
        Assert.Contains("OnFalling", Game.animator.triggers);
    }

    [Fact]
    public void ScoreX2AndOperationReversed_DoubleTheScoreAndSwapLanes()
    {
        var game = Game.Load();
        Game.Press(KeyCode.D);
        Game.RunTo(105);
        Game.Press(KeyCode.A);
        Game.RunTo(131);
        Assert.True(Game.player.isScoreX2);
        int score = game.getGamingData.getScore;
        Runner.Run(1);
        // Doubling should add about 200 points a second, twice the 100 the run test expects.
        Assert.InRange(game.getGamingData.getScore - score, 199, 201);

        Game.RunTo(146);
        Assert.True(Game.player.isOperationReversed);
        // With operation reversed, A moves right into the x 4 lane.
        Game.Press(KeyCode.A);
        Assert.Equal(4, Game.position.x);
    }

    [Fact]
    public void TimedProp_PickedAgainOnlyRestartsItsTimer()
    {
        Game.Load();
        // Takes the first magnet prop on the track so it can be moved in front of the player and
        // shown again.
        var magnet = Run_GameManger.instance.gameObjectManger.GetComponentsInChildren<Run_Props>().First(p => p.propsType == Run_PropsType.Magnet);
        Game.RunTo(16);
        Game.Press(KeyCode.D, 3);
        magnet.transform.position = Game.position + new Vector3(0, 1, 1);
        magnet.gameObject.SetActive(true);
        Runner.Run(3);
        Assert.True(Game.player.isMagnet);
        // The magnet holds three seconds after the second pickup and is gone 2.5 seconds later.
        Runner.Run(2.5f);
        Assert.False(Game.player.isMagnet);
    }
}
