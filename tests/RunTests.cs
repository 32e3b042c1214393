/*
 * Checks the basic run on a loaded game: waiting and starting with camera and score, lane changes
 * from keys and touch swipes, jumping, sliding under the high bar, and the chaser copying the
 * player's jump. Tests press keys or feed touch positions, run frames or seconds, then read the
 * game manager status, player position, controller, animator triggers and recorded sounds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Status = Run_GameManger.GameStatus;

// The run, lanes, jump, slide, and the chaser.
public class RunTests
{
    [Fact]
    public void StartRun_WaitsThenCameraSettlesAndScoreGrows100ASecond()
    {
        // Loading without starting leaves the game in Wait, so the change through StartGame to
        // Gaming can be watched.
        var game = Game.Load(start: false);
        // From the right of the track the camera's yaw settles just under 360 degrees.
        Run_Camera.instance.transform.position = new Vector3(3, 2, 6);
        Runner.Run(1);
        Assert.Equal(Status.Wait, game.gameStatus);
        // While waiting the player does not move forward.
        Assert.Equal(0, Game.position.z);

        // Setting the static startGame flag moves the status to StartGame on the next frame.
        Run_GameManger.startGame = true;
        Runner.Frame();
        Assert.Equal(Status.StartGame, game.gameStatus);
        Game.RunUntil(() => game.gameStatus == Status.Gaming);
        Assert.True(Run_Camera.instance.isGamingView);
        // In the gaming view the camera sits 6 units behind the player in z, checked to three
        // decimals.
        Assert.Equal(Game.position.z - 6, Run_Camera.instance.transform.position.z, 3);

        int score = game.getGamingData.getScore;
        Runner.Run(1);
        // One second of running should add about 100 points.
        Assert.InRange(game.getGamingData.getScore - score, 99, 101);
    }

    [Fact]
    public void LaneChange_MovesOneLaneWithSoundAndDropsMovesPastTheEdge()
    {
        Game.Load();
        Game.Press(KeyCode.D);
        Assert.Equal(4, Game.position.x);
        Assert.Contains("LaneChange", Game.sounds);

        // x 4 is the rightmost lane, so a second D press leaves x unchanged.
        Game.Press(KeyCode.D);
        Assert.Equal(4, Game.position.x);
    }

    [Fact]
    public void LaneChange_OppositeQueuedMoveReplacesTheFirst()
    {
        Game.Load();
        Game.Press(KeyCode.A, Runner.deltaTime);
        // D comes while the A move is still pending and replaces it, so the player ends at x 0
        // rather than -4.
        Game.Press(KeyCode.D, 2 * Runner.deltaTime);
        Assert.Equal(0, Game.position.x);
    }

    [Fact]
    public void Swipes_OutsideTheEditorChangeLanesAndJump()
    {
        Game.Load();
        // The editor flag is cleared so the touch positions are read as swipes.
        Runner.SetEditor(false);
        Runner.Touch(new Vector3(500, 500, 0), true);
        Runner.Frame();
        // Moving the held touch 100 pixels left is a left swipe, ending in the x -4 lane.
        Runner.Touch(new Vector3(400, 500, 0), true);
        Runner.Run(0.6f);
        Assert.Equal(-4, Game.position.x);

        // Releasing and touching again starts a new swipe, and its 100 pixel rise is a jump.
        Runner.Touch(new Vector3(400, 500, 0), false);
        Runner.Frame();
        Runner.Touch(new Vector3(400, 500, 0), true);
        Runner.Frame();
        Runner.Touch(new Vector3(400, 600, 0), true);
        Runner.Run(0.2f);
        Assert.True(Game.position.y > 1);
    }

    [Fact]
    public void Jump_LeavesTheGroundAndLandsWithCameraEffectSoundAndTriggers()
    {
        Game.Load();
        var cameraAnimation = Run_Camera.instance.GetComponent<Animation>();
        // Clearing old camera animations leaves only those caused by this jump.
        cameraAnimation.played.Clear();
        int children = Game.player.transform.childCount;

        Game.Press(KeyCode.W, 0.3f);
        Assert.True(Game.position.y > 2);
        Runner.Run(1);
        Assert.Equal(0, Game.position.y, 3);
        Assert.Equal(new[] { "CameraGround" }, cameraAnimation.played);
        // Landing adds one child object to the player.
        Assert.Equal(children + 1, Game.player.transform.childCount);
        Assert.Contains("Jump", Game.sounds);
        Assert.Contains("Ground", Game.sounds);
        // After the first two triggers, repeats are collapsed and the rest must be Jump,
        // OnFalling, OnGround in that order.
        Assert.Equal(new[] { "Jump", "OnFalling", "OnGround" }, Game.animator.triggers.Skip(2).Distinct());
    }

    [Fact]
    public void Jump_AskedInTheAirFiresOnLanding()
    {
        Game.Load();
        Game.Press(KeyCode.W, 0.5f);
        // This W press comes while the player is still airborne, and the queued jump fires on
        // landing, giving a second Jump sound.
        Game.Press(KeyCode.W, 1);
        Assert.True(Game.position.y > 0.5f);
        Assert.Equal(2, Game.sounds.Count(s => s == "Jump"));
    }

    [Fact]
    public void Slide_ShrinksTheControllerToPassUnderTheHighBar()
    {
        var game = Game.Load();
        var controller = Game.player.GetComponent<CharacterController>();
        Game.RunTo(63.4f);
        // A jump is made at z 63.4, before the slide checked near z 98.
        Game.Press(KeyCode.W, 0);
        Game.RunTo(98);
        Game.Press(KeyCode.S, Runner.deltaTime);
        Assert.Equal(0.2f, controller.height);

        Game.RunTo(104);
        // Still Gaming at z 104 shows the high bar was passed, with the controller back at height
        // 2.
        Assert.Equal(Status.Gaming, game.gameStatus);
        Assert.Equal(2, controller.height);
        Assert.Equal("DownMove", Game.animator.state);
    }

    [Fact]
    public void Chaser_PlaysTheJumpOnItsOwnAnimatorWhenThePlayerJumps()
    {
        var game = Game.Load();
        var chaserAnimator = game.AIPlayer.GetComponentInChildren<Animator>();
        chaserAnimator.triggers.Clear();
        Game.Press(KeyCode.W, Runner.deltaTime);
        // One short W press should put two Jump triggers on the chaser's animator.
        Assert.Equal(2, chaserAnimator.triggers.Count(t => t == "Jump"));
    }
}
