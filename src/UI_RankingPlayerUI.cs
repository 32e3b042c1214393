using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the top three.
/// </summary>
public class UI_RankingPlayerUI : MonoBehaviour
{
    public Text scoreText;

    public void SetScoreText(string score)
    {
        scoreText.text = score;
    }
}
