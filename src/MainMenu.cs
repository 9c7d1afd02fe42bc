/*
 * Drives the home menu: it locks or unlocks tournament buttons from saved progress and starts
 * either a tournament or a legend batting match through the GameManager singleton. Starting a
 * tournament loads saved user data and the tournament's own save. It then resumes straight into
 * the fixtures when that save exists, or otherwise opens team selection.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public Transform tournamentsContainer;

    void Awake()
    {

    }
    
    void Start () {
        
                
	}
    
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
        }
    }

    public void showMainMenu()
    {
        gameObject.SetActive(true);
        // Completing a tournament unlocks the next one, so with 2 completed the first 3 buttons
        // are playable.
        int tournamentsUnlocked = GameManager.getInstance()._rmsManager.userGameData.tournamentsCompleted + 1;
        int optionIndex = 0;

        Debug.Log("tournamentsUnlocked  = " + tournamentsUnlocked + " optionIndex  = " + optionIndex);

        // Only children whose name contains "ipl_btn" count, in transform order; other children
        // are skipped and do not advance the index.
        foreach(Transform button in tournamentsContainer)
        {
            if (button.gameObject.name.Contains("ipl_btn"))
            {
                if (optionIndex < tournamentsUnlocked)
                {
                    // The first child stays visible only on buttons past the unlocked count; with
                    // 3 unlocked, buttons 0 to 2 hide it and button 3 onward show it.
                    button.GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    button.GetChild(0).gameObject.SetActive(true);
                }
                optionIndex++;
            }
        }
    }

    public void onTapOnInfo()
    {
        GameManager.getInstance()._rmsManager.userGameData.isGameLaunched = true;
        GameManager.getInstance()._rmsManager.SaveData();
    }

    public void likeUsOnFacebook()
    {
        Application.OpenURL("https://studio-page.example/");
    }
    
    /// <summary>
    /// The id is zero-based, while schedule names start at 1, so id 0 builds schedule "ipl_1".
    /// </summary>
    public void onIplPlayBtn(int iplId)
    {
                       
        GameManager.getInstance().hideBannerAd();
        GameManager.getInstance().setGameMode(GameManager.GameModes.IPL_2017);
        GameManager.getInstance().currentIplTournamentIndex = iplId;
        // User data is reloaded before the schedule is built and the tournament save is loaded, so
        // the availability check below reflects what is on disk.
        GameManager.getInstance()._rmsManager.loadUserGameData();
        GameManager.getInstance().GetComponent<TournamentManager>().makeTournamentSchedule("ipl_" + (iplId + 1));
        GameManager.getInstance().GetComponent<TournamentManager>().loadTournamentRms();
        GameManager.getInstance().setGameMode(GameManager.GameModes.IPL_2017);
        // A saved tournament skips team selection and goes to the fixtures with the saved user and
        // opponent teams.
        if (GameManager.getInstance().GetComponent<TournamentManager>().isRmsAvailable())
        {
            GameManager.getInstance().GetComponent<TournamentManager>().resumeTournament();
            gameObject.SetActive(false);
            GameManager.getInstance().setUserTeamName(GameManager.getInstance().GetComponent<TournamentManager>().getUserSelectedTeam());
            GameManager.getInstance().setOpponentTeamName("" + GameManager.getInstance().GetComponent<TournamentManager>().getOpponentTeam());
            showFixtures();
            return;
        }
        GameManager.getInstance().GetComponent<UIController>().showTeamSelection();
    }  

    /// <summary>
    /// Legend batting joins a chase already in progress against one of the unlocked opponents; the
    /// runs needed grow with the playable score.
    /// </summary>
    public void onLegendBattingBtn()
    {
        GameManager gameManager = GameManager.getInstance();
        RmsManager.UserGameData userGameData = gameManager._rmsManager.userGameData;
        gameManager.hideBannerAd();
        gameManager.setGameMode(GameManager.GameModes.LEGEND_BATTING);
        gameManager.setUserTeamName(TournamentManager.TournamentTeamIds.YOUR_TEAM);
        // Random.Range with ints excludes the upper bound, so with 3 opponents unlocked the pick
        // is CANADA or one of the next two ids.
        gameManager.setOpponentTeamName("" + (TournamentManager.TournamentTeamIds.CANADA + Random.Range(0, userGameData.opponentsUnlocked)));
        // Gives 12 to 24 balls; for example, 18 balls and a playable score of 30 pass 18 and 48,
        // plus a value from 150 to 249.
        int remainingBalls = Random.Range(12, 25);
        gameManager.setMatchStatus(remainingBalls, remainingBalls + userGameData.userPlayableScore, Random.Range(150, 250));
        // The menu hides and the HUD shows its info only after the match has started.
        gameManager.startNewGame();
        gameObject.SetActive(false);
        gameManager.GetComponent<UIController>().hudLayer.GetComponent<HudLayer>().showInfo();
    }

    public void showFixtures()
    {
        GameManager.getInstance().hideBannerAd();
        GameManager.getInstance().GetComponent<UIController>().enterTournamentMenu();

    }
}
