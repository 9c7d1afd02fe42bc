using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hub that the screens call to open one another. It sits on the GameManager object.
/// </summary>
public class UIController : MonoBehaviour
{
    public GameObject hudLayer;
    public GameObject batsmanSelectionObj;
    public MainMenu mainMenu;
    public GameObject infoPanel;
    public TeamSelection teamSelection;
    public TournamentMenu tournamentMenu;
    public GameObject matchCompletedObj;
    public GameObject matchWonObj;
    public GameObject matchLostObj;
    public GameObject endOfOverObj;
    public Text overBallsLabel;

    void Start()
    {
        showHomeMenu();
        // The info panel shows on every start until MainMenu.onTapOnInfo has saved isGameLaunched.
        infoPanel.SetActive(!GameManager.getInstance()._rmsManager.userGameData.isGameLaunched);
    }

    public void showHomeMenu()
    {
        GameManager.getInstance().hideBannerAd();
        mainMenu.showMainMenu();
    }

    /// <summary>
    /// Leaves a match: its screens are hidden before the home menu opens.
    /// </summary>
    public void gotoHome()
    {
        hudLayer.SetActive(false);
        batsmanSelectionObj.SetActive(false);
        endOfOverObj.SetActive(false);
        matchCompletedObj.SetActive(false);
        GameManager.getInstance()._scoreBar.gameObject.SetActive(false);
        GameManager.getInstance()._autoPlayObj.gameObject.SetActive(false);
        showHomeMenu();
    }

    public void showTeamSelection()
    {
        mainMenu.gameObject.SetActive(false);
        teamSelection.showTeamSelection();
    }

    public void enterTournamentMenu()
    {
        mainMenu.gameObject.SetActive(false);
        GameManager.getInstance().hideBannerAd();
        tournamentMenu.showTournamentMenu();
    }

    /// <summary>
    /// resetTournament has zeroed the schedule's counts, so the current tournament's file is read
    /// again.
    /// </summary>
    public void startTournamentSchedule()
    {
        GetComponent<TournamentManager>().makeTournamentSchedule("ipl_" + (GameManager.getInstance().currentIplTournamentIndex + 1));
    }

    public void startNextMatch()
    {
        GetComponent<TournamentManager>().makeATournamentMatch();
        GameManager.getInstance().startNewGame();
        hudLayer.GetComponent<HudLayer>().showInfo();
    }

    public void showMatchCompleted()
    {
        bool hasWon = GameManager.getInstance().getUserTeamStatus().matchStatus == GameManager.MatchStatus.MATCH_STATUS_USER_WON;
        matchCompletedObj.SetActive(true);
        matchWonObj.SetActive(hasWon);
        matchLostObj.SetActive(!hasWon);
    }

    /// <summary>
    /// The result screen's continue: the fixtures in a tournament, home in legend batting.
    /// </summary>
    public void onMatchCompletedContinue()
    {
        matchCompletedObj.SetActive(false);
        hudLayer.SetActive(false);
        if (GameManager.getInstance().getGameMode() == GameManager.GameModes.IPL_2017)
        {
            enterTournamentMenu();
        }
        else
        {
            showHomeMenu();
        }
    }

    public void showBatsmanSelection()
    {
        batsmanSelectionObj.GetComponent<BatsmanSelection>().createBatsmanSelection();
    }

    /// <summary>
    /// Lists the over's balls: runs, or W for a wicket.
    /// </summary>
    public void showEndOfTheOver()
    {
        List<string> balls = new List<string>();
        foreach (int runs in GameManager.getInstance().getBallByBallStatus())
        {
            balls.Add(runs == -1 ? "W" : string.Empty + runs);
        }
        overBallsLabel.text = string.Join(" ", balls);
        endOfOverObj.SetActive(true);
    }

    public void onEndOfOverContinue()
    {
        endOfOverObj.SetActive(false);
        GameManager.getInstance().resetBallByBallStatus();
        GameManager.getInstance().ball.onOverCompleted();
        GameManager.getInstance().resetGameManager();
    }
}
