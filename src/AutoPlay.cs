using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel on which the rest of a legend innings plays itself once the legend is out.
/// </summary>
public class AutoPlay : MonoBehaviour
{
    public Text scoreLabel;
    public Text remainingBallsLabel;

    public void showAutoPlayInfo()
    {
        gameObject.SetActive(true);
        updateScore(GameManager.getInstance().getUserTeamStatus());
    }

    public void updateScore(GameManager.TeamStatus status)
    {
        scoreLabel.text = status.runsScored + "/" + status.wicketsFallen;
        remainingBallsLabel.text = status.remainingBalls + " Balls Left";
    }

    public void onInningsCompleted()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().showMatchCompleted();
    }
}
