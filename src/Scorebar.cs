/*
 * Shows the user team's runs/wickets and overs from GameManager's team status, then passes the
 * same status to the HUD layer's score.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user team's runs/wickets and overs (O.B) during a match.
/// </summary>
public class Scorebar : MonoBehaviour
{
    public Text scoreLabel;
    public Text oversLabel;

    public void showScoreBar()
    {
        gameObject.SetActive(true);
        updateScoreBar();
    }

    public void updateScoreBar()
    {
        GameManager.TeamStatus status = GameManager.getInstance().getUserTeamStatus();
        scoreLabel.text = status.runsScored + "/" + status.wicketsFallen;
        // Complete overs, then a dot, then the balls of the current over: 15 balls gives 15 / 6 =
        // 2 and 15 % 6 = 3, shown as 2.3.
        oversLabel.text = (status.ballsPlayed / 6) + "." + (status.ballsPlayed % 6);
        GameManager.getInstance().GetComponent<UIController>().hudLayer.GetComponent<HudLayer>().updateGameScore(status);
    }
}
