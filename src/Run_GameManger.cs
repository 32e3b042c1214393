/*
 * Drives the run's state machine: Wait until the static startGame flag is set, StartGame until the
 * camera reports its gaming view, then Gaming, where the score grows each frame. GameOver holds in
 * WaitGameOver for two seconds, then ranks and stores the score, picks HighScore or GameOver and
 * banks the run's gold. Every state change goes through SetGameStatus, which notifies listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class Run_GameManger: Cyvotor_ComponentSingletonObject<Run_GameManger> {       

    public enum GameStatus{Wait,StartGame,Gaming,WaitGameOver,HighScore,GameOver };

    public delegate void OnGameStatusChange(GameStatus changeStatus);
    public OnGameStatusChange onGameStatusChange;

    public static bool startGame = false;

	public Run_GameObjectManger gameObjectManger;

	public Run_Player player;

    public Run_AIPlayer AIPlayer;

    Run_GamingData gamingData = new Run_GamingData();
    public Run_GamingData getGamingData { get { return gamingData; } }

    public Run_Player getPlayer { get { return player; } }

    public GameStatus gameStatus;
    public GameStatus getGameStatus { get { return gameStatus; } }

    public void SetGameStatus(GameStatus setStatus)
    {
        gameStatus = setStatus;

        // Listeners are notified before the StartGame branch below sets the player running.
        if (onGameStatusChange != null)
            onGameStatusChange(setStatus);

        switch (setStatus)
        {
            case GameStatus.StartGame:
                player.SetPlayerStatus(Run_Player.PlayerStatus.Runing);     
                Debug.Log("Start Game!");           
                break;
        }
    }

	void Start () {
        SetGameStatus(GameStatus.Wait);
	}

    /// <summary>
    /// Kept as a float so fractional per-frame gains accumulate; getScore receives the truncated
    /// int.
    /// </summary>
    float currentScore;

	void Update () {
        switch (gameStatus)
        {
            case GameStatus.Wait:
                if (startGame)
                    SetGameStatus(GameStatus.StartGame);
                break;
            case GameStatus.StartGame:
                if(Run_Camera.instance.isGamingView)
                SetGameStatus(GameStatus.Gaming);
                break;
            case GameStatus.Gaming:
                Gaming();
                break;
            case GameStatus.WaitGameOver:
                break;
            case GameStatus.GameOver:
                break;
        }
    }

    public void StartGame()
    {
        SetGameStatus(GameStatus.StartGame);
    }

    private void Gaming()
    {
        float x = 1;
        if(player.isScoreX2)
            x = 2;
        // Adds 100 points per second, doubled while isScoreX2; at deltaTime 0.02 that is 2 per
        // frame, or 4 when doubled.
        currentScore += 100 * Time.deltaTime * x;
        gamingData.getScore = (int)currentScore;
    }

    public void GameOver()
    {
        SetGameStatus(GameStatus.WaitGameOver);
        StartCoroutine(ToGameOver());
        Debug.Log("GameOver");
    }

    private System.Collections.IEnumerator ToGameOver()
    {
        yield return new WaitForSeconds(2);
        // Rank is read before SaveRankScore inserts this score, so it is compared against the
        // previous top three.
        int rank = PlayerDataManger.inter.GetRankFromScore(gamingData.getScore);
        PlayerDataManger.inter.SaveRankScore(gamingData.getScore);

        // Only rank 1, beating the best stored score, leads to HighScore; ranks 2, 3 and 0 all
        // lead to GameOver.
        if (rank > 0)
        {
            if(rank == 1)
                SetGameStatus(GameStatus.HighScore);
            else
                SetGameStatus(GameStatus.GameOver);
        }
        else
            SetGameStatus(GameStatus.GameOver);

        PlayerDataManger.inter.gold += gamingData.getGold;
        PlayerDataManger.inter.Save();
    }
}
