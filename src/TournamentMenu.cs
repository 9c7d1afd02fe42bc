/*
 * Shows the tournament screen and routes its buttons. When the tournament is complete, it hides
 * the fixtures, shows the winner and a won or lost panel, and may advance the saved tournament
 * progress. Otherwise it rebuilds the fixtures from the current schedule. Each button hands
 * control to the UIController on GameManager. Starting a new tournament resets and saves the
 * TournamentManager state before a new schedule starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentMenu : MonoBehaviour {

    public TournamentFixtures tournamentFixtures;

    public GameObject tournamentCompletedObj;

    public GameObject tournamentWonObj;
    public GameObject tournamentLostObj;

    public Text tournamentWinnerTeam;

    public void showTournamentMenu()
    {
        TournamentManager tournamentManager = GameManager.getInstance().GetComponent<TournamentManager>();

        this.gameObject.SetActive(true);
        if (tournamentManager.getIsTournamentCompleted())
        {
            tournamentFixtures.gameObject.SetActive(false);
            tournamentCompletedObj.SetActive(true);
            TournamentManager.TournamentTeamIds winnerTeam = tournamentManager.getTournamentWinner();
            tournamentWinnerTeam.text = string.Empty + winnerTeam;

            // The user has won when the tournament winner equals the team the user selected.
            bool hasWon = tournamentManager.getTournamentWinner() == tournamentManager.getUserSelectedTeam();
            tournamentWonObj.SetActive(hasWon);
            tournamentLostObj.SetActive(!hasWon);
            //update max tournament completed if current teams tournament is next to be completed tournament
            if (GameManager.getInstance().currentIplTournamentIndex == GameManager.getInstance()._rmsManager.userGameData.tournamentsCompleted)
            {
                // Progress moves only when this tournament is the next one not yet completed, so
                // finishing an earlier one again changes nothing; for example, index 2 with 2
                // completed saves 3.
                GameManager.getInstance()._rmsManager.userGameData.tournamentsCompleted = GameManager.getInstance().currentIplTournamentIndex + 1;
                GameManager.getInstance()._rmsManager.SaveData();
            }
        }
        else
        {
            // The fixtures are rebuilt each time the menu opens on an unfinished tournament.
            tournamentFixtures.createFixtures();
            tournamentCompletedObj.SetActive(false);
        }
    }

    public void onPlayBtn()
    {
        this.gameObject.SetActive(false);
        // Both team names are set from TournamentManager before the next match starts.
        GameManager.getInstance().setUserTeamName(GameManager.getInstance().GetComponent<TournamentManager>().getUserSelectedTeam());
        GameManager.getInstance().setOpponentTeamName(string.Empty + GameManager.getInstance().GetComponent<TournamentManager>().getOpponentTeam());
        GameManager.getInstance().GetComponent<UIController>().startNextMatch();

    }
    public void gotoHome()
    {
        this.gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().showHomeMenu();
    }

    public void onNewTournament()
    {
        this.gameObject.SetActive(false);
        startNewTournament();
        GameManager.getInstance().GetComponent<UIController>().showTeamSelection();

    }

    private void startNewTournament()
    {
        // The reset comes first, so the state saved next is that of the fresh tournament.
        GameManager.getInstance().GetComponent<TournamentManager>().resetTournament();
        //save tournament data
        GameManager.getInstance().GetComponent<TournamentManager>().saveTournamentRms(false);
        GameManager.getInstance().GetComponent<UIController>().startTournamentSchedule();
    }

    public void tournamentCompleteRetryBtn()
    {
        // Unlike onNewTournament, this leaves the menu active and does not open team selection.
        startNewTournament();
    }

    public void onTournamentCompleteNextBtn()
    {
        this.gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().showHomeMenu();

    }
}
