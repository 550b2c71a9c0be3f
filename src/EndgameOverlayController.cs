using UnityEngine;

/// <summary>
/// Result overlay at the end of a championship match: the result, the score and the coins won.
/// It shows at local z 0.2, which GameController's back button checks for.
/// </summary>
public class EndgameOverlayController : MonoBehaviour {

    public TextMesh resultText;
    public TextMesh scoreText;
    public TextMesh coinsText;

    public void PlayOverlay () {
        MatchInfo info = Global.matchInfo;
        resultText.text = info.matchWonByPlayer ? "YOU WON!" : "YOU LOST!";
        scoreText.text = info.ballsGoal + " : " + info.opponentGoals;
        coinsText.text = "+" + info.rewardedMoneys + " coins";
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.2f);
        iTween.FadeFrom(gameObject, 0, 0.5f);
    }
}
