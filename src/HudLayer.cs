/*
 * Plays the pre-innings info panel. showInfo fills the labels from GameManager's team statuses and
 * starts a sequence in Update that advances one step every updateOffSet seconds. The sequence
 * counts the opponent's score up by one run per step, then the user team's score, then reveals the
 * target line and finally the tap prompt. onTapInfo closes the panel and starts play or batsman
 * selection. The component also shows the shot timing value and a need-to-win line during play.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudLayer : MonoBehaviour {

	public enum InfoState {
		INFO_IDLE,
		INFO_OPPONENT_SCORE,
		INFO_USER_TEAM_SCORE,
		INFO_USER_SCORE,
		INTO_TAP_TO_CONTINUE
	};

	public GameObject infoObj;
	public Text infoTextLabel;
	public Text opponentTeamNameLabel;
	public Text opponentScoreLabel;
	public Text userTeamNameLabel;
	public Text userTeamScoreLabel;
	public Text userScoreLabel;
	public GameObject tapToContinue;
	public InfoState currentState;
	int currentScore;
	int currentWickets;
	float updateTime;
	public float updateOffSet = 0.1f;
	string opponentTeam;
	public Text timingInfo;
	public Text needToWinInfo;

	/// <summary>
	/// Struct copies taken from GameManager, refreshed in showInfo, so later changes in GameManager
	/// don't reach them until the next call.
	/// </summary>
	GameManager.TeamStatus opponentTeamStats;
	GameManager.TeamStatus userTeamStats;
	// Use this for initialization
	void Awake () {
		opponentTeamStats = GameManager.getInstance ().getOpponentTeamStatus ();
		userTeamStats = GameManager.getInstance ().getUserTeamStatus ();
	}

	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		switch (currentState) {
			case InfoState.INFO_IDLE:
					break;
			case InfoState.INFO_OPPONENT_SCORE:
					// One run per tick: a score of 180 with an updateOffSet of 0.1 takes about 18
					// seconds to count up.
					if (updateTime > updateOffSet) {
					currentScore++;
					int finalScore = opponentTeamStats.runsScored;
					opponentScoreLabel.text = "" + currentScore + "/" + opponentTeamStats.wicketsFallen;
					// The counter overshoots by one, is clamped back to the final score, and is
					// then zeroed for the user team count.
					if (currentScore > finalScore) {
						currentScore = finalScore;
						opponentScoreLabel.text = "" + currentScore + "/" + opponentTeamStats.wicketsFallen;
						currentScore = 0;
						setInfoState (InfoState.INFO_USER_TEAM_SCORE);
						userTeamScoreLabel.gameObject.SetActive (true);
						GameManager.getInstance ().setSoundVolume (0.5f);
					}
					resetUpdateTime ();
				}
					break;
			case InfoState.INFO_USER_TEAM_SCORE:
					if (updateTime > updateOffSet) {
					currentScore++;
					if (currentScore > userTeamStats.runsScored) {
						currentScore = userTeamStats.runsScored;
						setInfoState (InfoState.INFO_USER_SCORE);
						// The tap prompt stays hidden until the last step turns it back on.
						tapToContinue.gameObject.SetActive (false);
					}
					userTeamScoreLabel.text = "" + currentScore + "/" 
						+ GameManager.getInstance ().userTeamStatus.wicketsFallen;
					resetUpdateTime ();
				}
				break;
			case InfoState.INFO_USER_SCORE:
					if (updateTime > updateOffSet) {
					userScoreLabel.gameObject.SetActive (true);
					setInfoState (InfoState.INTO_TAP_TO_CONTINUE);
					resetUpdateTime ();
				}
				break;
			// The last step shows the tap prompt, goes idle and stops this panel's audio.
			case InfoState.INTO_TAP_TO_CONTINUE:
				if (updateTime > updateOffSet) {
					tapToContinue.gameObject.SetActive (true);
					setInfoState (InfoState.INFO_IDLE);
					GetComponent<AudioSource> ().Stop ();
				}
				break;
		}
		updateTime += Time.deltaTime;
	}

	public void showInfo()
	{
		opponentTeamStats = GameManager.getInstance ().getOpponentTeamStatus ();
		userTeamStats = GameManager.getInstance ().getUserTeamStatus ();
		gameObject.SetActive (true);
		infoObj.SetActive (true);
		opponentTeam = GameManager.getInstance ().getOpponentTeamName ();
		infoTextLabel.text =  GameManager.getInstance ().getUserTeamName ()+ " Vs " + opponentTeam;
		opponentTeamNameLabel.text = opponentTeam;
		// The target minus one equals the opponent's score under the way setMatchStatus and
		// setAUserMatch set it.
		int targetScore = GameManager.getInstance ().getUserTeamStatus ().targetScore - 1;
		opponentScoreLabel.text = " " + targetScore + "/" +
		GameManager.getInstance ().getOpponentTeamStatus ().wicketsFallen;
		userTeamScoreLabel.text = "" + GameManager.getInstance ().getUserTeamStatus ().runsScored+"/"
		+ GameManager.getInstance().userTeamStatus.wicketsFallen;
		userScoreLabel.text = "Hit "+(GameManager.getInstance ().getUserTeamStatus ().targetScore - 
			GameManager.getInstance ().getUserTeamStatus ().runsScored)+" Runs In "+
			GameManager.getInstance().userTeamStatus.remainingBalls+" Balls To Make Your Team Win";
		tapToContinue.SetActive (false);
		userTeamScoreLabel.gameObject.SetActive (false);
		userScoreLabel.gameObject.SetActive (false);
		setInfoState (InfoState.INFO_OPPONENT_SCORE);
		GetComponent<AudioSource> ().Play ();
		GameManager.getInstance ().setSoundVolume (0.1f);
		GameManager.getInstance ().playSounds ();
		currentScore = 0;
		currentWickets = 0;
	}

	public void updateGameScore(GameManager.TeamStatus userTeamStatus)
	{
		int runsNeeded = userTeamStatus.targetScore - userTeamStatus.runsScored;
		// Shown only when fewer than 10 runs are needed: a target of 151 with 145 scored gives
		// "Need 6 in …". Zero or negative values also pass this check.
		if (runsNeeded < 10) {
			needToWinInfo.text = "Need " + runsNeeded + " in " + userTeamStatus.remainingBalls + " Balls";
			needToWinInfo.transform.gameObject.SetActive (true);
		} else {
			needToWinInfo.transform.gameObject.SetActive (false);
		}
	}

	public void onTapInfo()
	{
		infoObj.SetActive (false);
		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.LEGEND_BATTING) {
			GameManager.getInstance ().startCricketGame ();
		} else {
			// A loaded player list means the user first picks a batsman; otherwise play starts at
			// once.
			if (GameManager.getInstance ().userTeamPlayersData != null) {
				GameManager.getInstance ().GetComponent<UIController> ().batsmanSelectionObj.GetComponent<BatsmanSelection> ().createBatsmanSelection ();
			}
			else {
				GameManager.getInstance ().startCricketGame ();
			}
		}
	}

	void setInfoState(InfoState state)
	{
		currentState = state;
	}

	public void setTiming(float timing)
	{
		timingInfo.text = ""+timing;
	}

	void resetUpdateTime()
	{
		updateTime = 0;
	}
}
