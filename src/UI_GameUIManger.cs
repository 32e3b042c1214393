using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The run scene's UI: hides the screens until asked, shows the game over screen when the run ends,
/// and reloads the scene from its buttons.
/// </summary>
public class UI_GameUIManger : Cyvotor_ComponentSingletonObject<UI_GameUIManger>
{
    void Start()
    {
        UI_GameOverUI.instance.Hide();
        UI_BoostsUI.instance.Hide();

        Run_GameManger.instance.onGameStatusChange += OnGameStatusChange;
    }

    private void OnGameStatusChange(Run_GameManger.GameStatus changeStatus)
    {
        if (changeStatus == Run_GameManger.GameStatus.GameOver || changeStatus == Run_GameManger.GameStatus.HighScore)
            UI_GameOverUI.instance.Show();
    }

    /// <summary>
    /// Back to the waiting scene.
    /// </summary>
    public void HomeButtonEvent()
    {
        Run_GameManger.startGame = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// A new run that starts at once, as startGame keeps its value across the reload.
    /// </summary>
    public void ResetButtonEvent()
    {
        Run_GameManger.startGame = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
