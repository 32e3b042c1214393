/*
 * Plays runs through Game.Load and its helpers and checks what a hit does, how a run ends, the
 * game over screen and buying boost levels with gold. Each test starts with empty PlayerPrefs, so
 * saved ranks, gold and levels come only from what the test sets or the run earns. Buttons are
 * pressed by object name and texts read by name.
 */
using UnityEngine;
using Xunit;
using Status = Run_GameManger.GameStatus;

// Hits, the game over screen and the boosts screen.
public class GameOverTests
{
    [Fact]
    public void SideHit_PushesBackToTheLaneWithShakeEffectAndSound()
    {
        var game = Game.Load();
        Game.Press(KeyCode.D);
        Game.RunTo(482);
        int children = Game.player.transform.childCount;
        Game.Press(KeyCode.A);
        // Steering into the wall from the right lane leaves the player at x 4, back in that lane
        // and still running.
        Assert.Equal(4, Game.position.x);
        Assert.Equal(Status.Gaming, game.gameStatus);
        Assert.Contains("CameraShake", Run_Camera.instance.GetComponent<Animation>().played);
        Assert.Contains("Hit", Game.sounds);
        // The hit adds one child under the player.
        Assert.Equal(children + 1, Game.player.transform.childCount);

        // Reversed, D moves left into the wall; the push still goes right.
        Game.PutAhead(Run_PropsType.OperationReversed);
        Runner.Frame();
        Game.Press(KeyCode.D);
        Assert.Equal(4, Game.position.x);
    }

    [Fact]
    public void HeadOnHit_KillsThenAfterTwoSecondsShowsHighScoreAndKeepsScoreAndGold()
    {
        var game = Game.Load();
        Game.CollectTheGold();
        Game.RunUntil(() => game.gameStatus == Status.WaitGameOver);
        Assert.Equal("death", Game.animator.state);
        float diedAt = Time.time;

        Assert.Equal(Status.HighScore, Game.Die());
        // The high score screen comes about 2 s after death, checked to one decimal.
        Assert.Equal(2, Time.time - diedAt, 1);
        Assert.Equal(game.getGamingData.getScore, PlayerPrefs.GetInt("PlayerRank1"));
        // The row of gold gives 5, which is kept in the player data after the run.
        Assert.Equal(5, PlayerDataManger.inter.gold);
    }

    [Fact]
    public void HeadOnHit_BelowTheBestScoreEndsInGameOver()
    {
        var game = Game.Load();
        PlayerPrefs.SetInt("PlayerRank1", 5000);
        PlayerPrefs.SetInt("PlayerRank2", 100);
        Assert.Equal(Status.GameOver, Game.Die());
        // The run's score takes second place between 5000 and 100, so 100 moves to third; being
        // below 5000 it ends in GameOver, not HighScore.
        Assert.Equal(new[] { 5000, game.getGamingData.getScore, 100 }, PlayerDataManger.inter.rankScore);
    }

    [Fact]
    public void GameOverScreen_ShowsTheRunWithACryingModelAndItsButtonsWork()
    {
        var game = Game.Load();
        Game.CollectTheGold();
        Game.Die();
        var root = UI_GameOverUI.instance.playerRoot;
        Assert.Equal(game.getGamingData.getScore.ToString(), Game.Text("Score"));
        Assert.Equal("5", Game.Text("Gold"));
        Assert.Equal(Game.Text("Score"), Game.Text("Rank1"));
        // With no earlier runs the score is first and the empty second place shows 0.
        Assert.Equal("0", Game.Text("Rank2"));
        Assert.Equal("Cry", root.GetComponentInChildren<Animator>().state);

        Runner.Click("Boosts");
        Assert.True(UI_BoostsUI.instance.gameObject.activeInHierarchy);
        Assert.False(root.gameObject.activeSelf);
        Runner.Click("Close");
        Assert.False(UI_BoostsUI.instance.gameObject.activeInHierarchy);
        Assert.True(root.gameObject.activeSelf);

        Runner.Click("Home");
        // Run(1) gives time for the return to the waiting state with the player back at z 0.
        Runner.Run(1);
        Assert.Equal(Status.Wait, Run_GameManger.instance.gameStatus);
        Assert.Equal(0, Game.position.z);
        Assert.False(UI_GameOverUI.instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PlayButton_StartsANewRunAtOnce()
    {
        Game.Load();
        Game.Die();
        Runner.Click("Play");
        Runner.Frame();
        Assert.Equal(Status.StartGame, Run_GameManger.instance.gameStatus);
    }

    [Fact]
    public void Boosts_BuyALevelWithGoldKeptPerProp()
    {
        Game.Load();
        Game.Die();
        PlayerDataManger.inter.gold = 5000;
        Runner.Click("Boosts");
        Assert.Equal("0", Game.Text("MagnetLevel"));
        Assert.Equal("2000", Game.Text("MagnetPrice"));

        // One level costs 2000 of the 5000 gold; the next is priced 3500, and the new level and
        // gold are saved and shown at once.
        Runner.Click("BuyMagnet");
        Assert.Equal(3000, PlayerDataManger.inter.gold);
        Assert.Equal("1", Game.Text("MagnetLevel"));
        Assert.Equal("3500", Game.Text("MagnetPrice"));
        Assert.Equal("3000", Game.Text("BoostsGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("MagnetLevel"));
    }

    [Fact]
    public void Boosts_RefusedWithoutEnoughGoldOrAtTheMaximumLevel()
    {
        Game.Load();
        Game.Die();
        PlayerPrefs.SetInt("JetCansLevel", 4);
        PlayerDataManger.inter.gold = 3000;
        Runner.Click("Boosts");
        // Level 4 shows as Max, and buying then changes nothing.
        Assert.Equal("Max", Game.Text("JetCansPrice"));
        Runner.Click("BuyJetCans");
        Assert.Equal(3000, PlayerDataManger.inter.gold);

        Runner.Click("BuyMagnet");
        // The first buy costs 2000, leaving 1000, short of the next level's 3500, so the second
        // click is refused.
        Runner.Click("BuyMagnet");
        Assert.Equal(1000, PlayerDataManger.inter.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("MagnetLevel"));
    }
}
