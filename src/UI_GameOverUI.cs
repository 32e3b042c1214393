/*
 * Shows the game-over screen. Show fills the score and gold texts from the current run and the
 * saved player data, writes the top ranked scores, and places a new copy of the player's UI model
 * under playerRoot playing "Cry", then shows an interstitial ad. The buttons hand off to the game
 * UI manager or open the boosts panel. The player model stays hidden while that panel is open,
 * until its close callback runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over UI.
/// </summary>
public class UI_GameOverUI : Cyvotor_ComponentSingletonObject<UI_GameOverUI>
{
	public Text scoreText;
	public Text goldText;
	public Text playerGoldText;
	public GUI_Button homeButton;
	public GUI_Button boostsButton;
	public GUI_Button playButton;

	public Transform playerRoot;
	/// <summary>
	/// Element i shows the score for rank i+1, and null slots are skipped.
	/// </summary>
	public UI_RankingPlayerUI[] rankingPlayers=new UI_RankingPlayerUI[3];
	void Start ()
	{
		homeButton.SetNewListener (homeButton_OnClick);
		boostsButton.SetNewListener (boostsButton_OnClick);
		playButton.SetNewListener (playButton_OnClick);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	private void homeButton_OnClick (GameObject go)
	{
		UI_GameUIManger.instance.HomeButtonEvent ();
	}

	private void boostsButton_OnClick (GameObject go)
	{
		UI_BoostsUI.instance.Show (CloseBoostsUIEvent);
		// The model stays hidden until the boosts panel calls CloseBoostsUIEvent.
		playerRoot.gameObject.SetActive (false);
	}

	private void CloseBoostsUIEvent ()
	{
		playerRoot.gameObject.SetActive (true);
		// Uses the first Animator found under playerRoot.
		playerRoot.GetComponentInChildren<Animator> ().Play ("Cry");
	}

	private void playButton_OnClick (GameObject go)
	{
		UI_GameUIManger.instance.ResetButtonEvent ();
	}

	public void Show ()
	{
		gameObject.SetActive (true);

		scoreText.text = Run_GameManger.instance.getGamingData.getScore.ToString ();
		goldText.text = Run_GameManger.instance.getGamingData.getGold.ToString ();
		playerGoldText.text = PlayerDataManger.inter.gold.ToString ();

		UI_RankingPlayerUI rankingPlayer;
		int score;
		for (int rankIndex = 0; rankIndex < rankingPlayers.Length; rankIndex++) {
			rankingPlayer = rankIndex >= rankingPlayers.Length ? null : rankingPlayers [rankIndex];
			if (rankingPlayer != null) {
				// Ranks are 1-based, so index 0 asks for rank 1.
				score = PlayerDataManger.inter.GetScoreFromRank (rankIndex + 1);
				if (score != 0) {
					rankingPlayer.SetScoreText (score.ToString ());
				} else {
					rankingPlayer.SetScoreText ("0");
				}

			}
		}

		GameObject playerModel = GameObject.Instantiate<GameObject> (Run_GameManger.instance.getPlayer.playerUIModel);
		// Zeroing the local transform after parenting puts the model at playerRoot's origin,
		// unrotated and at its scale.
		playerModel.transform.parent = playerRoot;
		playerModel.transform.localPosition = Vector3.zero;
		playerModel.transform.localScale = Vector3.one;
		playerModel.transform.localEulerAngles = Vector3.zero;

		playerModel.GetComponentInChildren<Animator> ().Play ("Cry");

		ADManger.ShowInterstitial ();
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}
}
