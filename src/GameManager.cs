/*
 * Runs one cricket batting match as a per-frame state machine. A bowled ball is launched on a
 * computed arc, and a tap or the space key is timed against the ball's arrival to decide whether
 * the batsman connects; a hit is launched at 45 degrees with a speed that depends on that timing.
 * Ball results come in through onRunsScored and onWicketAnimationCompleted, which update the user
 * TeamStatus, and updateInningStatus then decides between win, loss, next ball, end of over or
 * autoplay. The team statuses must be filled by setMatchStatus or setAUserMatch, and
 * startCricketGame must run before bowling, since it caches the bat position used by throwBall.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Update acts on each state: BOWLING waits and then throws, UPDDATE_BOWLING_BALL reads input
	/// and checks bat and wicket contact, UPDDATE_FIELD_BALL does nothing, and AUTOPLAY_USERINNINGS
	/// simulates balls.
	/// </summary>
	public enum GameState {
		GAME_STATE_IDLE,
		GAME_STATE_BOWLING,
		GAME_STATE_UPDDATE_BOWLING_BALL,
		GAME_STATE_UPDDATE_FIELD_BALL,
		GAME_STATE_AUTOPLAY_USERINNINGS
	};

	public enum MatchStatus
	{
		MATCH_STATUS_NOT_STARTED,
		MATCH_STATUS_PLAYING,
		MATCH_STATUS_USER_WON,
		MATCH_STATUS_USER_LOST
	};

	/// <summary>
	/// The mode decides ad and achievement calls, ball path saving, tournament result reporting and
	/// whether player data is loaded.
	/// </summary>
	public enum GameModes
	{
		LEGEND_BATTING,
		IPL_2017
	}

	public Ball ball;
	public Batsman batsman;
	public GameObject pitchPointer;
	public GameObject batPosition;
	public Flipboards _flipBoards;
	public GameObject particleEffect;
	public GameObject particleEffect2;
	/// <summary>
	/// Seconds counted up in Update and reset at each state step; compared with 1.0 while bowling
	/// and with autoPlayUpdateOffsetTime in autoplay.
	/// </summary>
	public float updateTime;
	GameState currentGameState = new GameState();
	static GameManager _mInstance = null;
	/// <summary>
	/// Picked at random between 0.65 and 0.95 seconds for each delivery in throwBall; the time the
	/// ball takes to cover the horizontal distance to the bat.
	/// </summary>
	public float ballReachTimeToBatsman;
	float batsmanAnimStartTime;
	public float ballReachTime = 0.5f;
	/// <summary>
	/// Timing window: a tap whose timing error is under this many seconds becomes a hit, and the
	/// error also scales the shot speed in hitShot.
	/// </summary>
	float timeDiffOffset = 0.1f;
	public float autoPlayUpdateOffsetTime = 0.1f;
	public bool canBatsmanHitShot = false;
	public bool canBallHitWicket = false;
	/// <summary>
	/// x holds the lowest and y the highest x position allowed for the random pitch pointer.
	/// </summary>
	public Vector2 pitchPointerLimits;
	public GameObject wickets;
	Animator _wicketsAnimation;
	public float minVelocity = 5f;
	public float maxVelocity = 10f;

	float batPositionX;
	float wicketPositionX;
	float currentTimeDiff;
	int runsScored = 0;
	/// <summary>
	/// setMatchStatus uses this; setAUserMatch changes it to 20, and it keeps that value
	/// afterwards.
	/// </summary>
	int totalOvers = 50;
	private AudioSource _audio;
	public RmsManager _rmsManager;

	/// <summary>
	/// A value type, so getUserTeamStatus and getOpponentTeamStatus hand out copies, and editing a
	/// returned copy does not change the manager.
	/// </summary>
	public struct TeamStatus
	{
		public int runsScored;
		public int ballsPlayed;
		public int remainingBalls;
		public int targetScore;
		public int wicketsFallen;
		public MatchStatus matchStatus;
	};

	public TeamStatus userTeamStatus = new TeamStatus();
	public TeamStatus opponentTeamStatus = new TeamStatus();

	int continuousWins = 0;

	public int soundIncreaseSpeed;
	/// <summary>
	/// Target volume that Update eases the audio source toward.
	/// </summary>
	float soundValue;
	HudLayer _hudLayer;
	public Scorebar _scoreBar;
	public AutoPlay _autoPlayObj;
	public GameObject runIndicators;
	public AchievementManager _achievementManager;
	public CommentaryManager _commentary;
	AdmobIntegration _admob;

	bool isGamePaused = false;

	bool canPlayAnimation = false;
	bool isAnimationPlayed = false;

	GameModes currentGameMode;

	public System.Xml.XmlNodeList userTeamPlayersData = null;

	/// <summary>
	/// One entry per ball: the runs scored, or -1 for a wicket.
	/// </summary>
	List<int> ballByBallStatus;

	[HideInInspector]
	public int currentIplTournamentIndex;

	/// <summary>
	/// Set by onWicketAnimationCompleted and read by updateInningStatus to pick between the out
	/// path and the normal next ball.
	/// </summary>
	bool isUserOut;

	void Awake()
	{
		isGamePaused = false;
		// HudLayer reads this instance in its own Awake through getInstance.
		_mInstance = this;
		canPlayAnimation = false;
		setGameState (GameState.GAME_STATE_IDLE);
		_audio = GetComponent<AudioSource> ();
		_rmsManager = GetComponent<RmsManager> ();
		_hudLayer = GetComponent<UIController> ().hudLayer.GetComponent<HudLayer> ();
		_achievementManager = GetComponent<AchievementManager> ();
		_admob = GetComponent<AdmobIntegration> ();
		_wicketsAnimation = wickets.GetComponent<Animator> ();
		wicketPositionX = wickets.transform.position.x;
		continuousWins = 0;
		ballByBallStatus = new List<int> ();
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// A paused manager skips the whole frame, including the updateTime count and the volume
		// easing.
		if (isGamePaused)
			return;
		switch (currentGameState) {
			case GameState.GAME_STATE_IDLE:
					break;
			case GameState.GAME_STATE_BOWLING:
					// Gives just over a second between deliveries; throwBall also zeroes
					// updateTime, so timing in the next state starts fresh.
					if (updateTime > 1.0f) {
					throwBall ();
					setGameState (GameState.GAME_STATE_UPDDATE_BOWLING_BALL);
					resetUpdateTime ();
				}
					break;
			case GameState.GAME_STATE_UPDDATE_BOWLING_BALL:
					// Only the end of the first touch counts, and the space key is checked only
					// when no finger is down.
					if (Input.touchCount > 0) {
					if (Input.touches [0].phase == TouchPhase.Ended) {
						// Requiring !isAnimationPlayed allows one timing decision per delivery.
						if (ball.enabled && !isAnimationPlayed) {
							batsmanAnimStartTime = ball.getUpdateTime ();
							// The timing error is the tap time plus the batsman's perfect time,
							// minus the reach time. For example, reach 0.8, tap 0.62 and perfect
							// 0.15 give 0.77, an error of 0.03, which makes a hit; a tap at 0.5
							// gives 0.65, an error of 0.15, so the swing plays at once as a miss.
							currentTimeDiff = Mathf.Abs (batsmanAnimStartTime + batsman.getPerfectTime () - ballReachTimeToBatsman);
							GetComponent<UIController> ().hudLayer.GetComponent<HudLayer> ().setTiming (batsmanAnimStartTime + batsman.getPerfectTime () - ballReachTimeToBatsman);
							if (currentTimeDiff < timeDiffOffset) {
								canBatsmanHitShot = true;
								canPlayAnimation = true;
							} else {
								canPlayAnimation = false;
								canBatsmanHitShot = false;
								batsman.setAnimationState (1);
								isAnimationPlayed = true;
							}
						}
					}
				}

				else if (Input.GetKeyDown (KeyCode.Space)) {
						if (ball.enabled && !isAnimationPlayed) {
							batsmanAnimStartTime = ball.getUpdateTime ();
							currentTimeDiff = Mathf.Abs (batsmanAnimStartTime + batsman.getPerfectTime () - ballReachTimeToBatsman);
							GetComponent<UIController> ().hudLayer.GetComponent<HudLayer> ().setTiming (batsmanAnimStartTime + batsman.getPerfectTime () - ballReachTimeToBatsman);
							if (currentTimeDiff < timeDiffOffset) {
								canBatsmanHitShot = true;
								canPlayAnimation = true;
							} else {
								canPlayAnimation = false;
								canBatsmanHitShot = false;
								batsman.setAnimationState (1);
								isAnimationPlayed = true;
							}
							canPlayAnimation = true;
						}
					}
					// For a good tap the swing is held back until the time left before the ball
					// arrives falls below the batsman's perfect time, so the swing lines up with
					// the ball.
					if (ballReachTimeToBatsman - ball.getUpdateTime () < batsman.getPerfectTime () && canPlayAnimation == true && isAnimationPlayed == false) {
						isAnimationPlayed = true;
						canPlayAnimation = false;
						batsman.setAnimationState (1);
					}
					// Contact happens when the ball is within 0.1 units of the bat's x. Moving to
					// UPDDATE_FIELD_BALL stops hitShot from running again on later frames.
					if (Mathf.Abs (batPositionX - ball.transform.position.x) < 0.1f && canBatsmanHitShot == true) {
						Debug.Log ("canBatsmanHitShot = " + canBatsmanHitShot);
						hitShot ();
						setGameState (GameState.GAME_STATE_UPDDATE_FIELD_BALL);
					}
					// A ball passing the wicket's x pops upward under gravity -9 and starts the
					// wicket animation. canBallHitWicket is cleared so this happens once per
					// delivery, and the out is counted later in onWicketAnimationCompleted.
					if (Mathf.Abs (wicketPositionX - ball.transform.position.x) < 0.1f && canBallHitWicket == true) {
						canBallHitWicket = false;
						ball.setBallVelocity (new Vector2 (0, 2));
						ball.setGravity (-9);
						_wicketsAnimation.SetInteger ("anim_id", 1);
						ball.setSaveBallPath (false);
						ball.incrementBallIndex ();
					}
					break;
			case GameState.GAME_STATE_UPDDATE_FIELD_BALL:
					break;
			case GameState.GAME_STATE_AUTOPLAY_USERINNINGS:
				// Autoplay simulates one ball every autoPlayUpdateOffsetTime seconds.
				if (updateTime > autoPlayUpdateOffsetTime) {
					autoPlayUser ();
					resetUpdateTime ();
				}
				break;
		}
		updateTime += Time.deltaTime;
		// Eases the volume toward soundValue at a rate of deltaTime times soundIncreaseSpeed.
		GetComponent<AudioSource> ().volume = Mathf.Lerp (GetComponent<AudioSource> ().volume, soundValue, Time.deltaTime*soundIncreaseSpeed);
	}

	public void onPause()
	{
		// Update keeps running, but with deltaTime at zero, updateTime and the volume easing stop
		// moving.
		Time.timeScale = 0;
	}

	public void onResume()
	{
		Time.timeScale = 1;
	}

	public void exitFromIngame()
	{
		ball.enabled = false;
		setGameState (GameState.GAME_STATE_IDLE);
		_flipBoards.hideAllFlipboards ();
	}

	void autoPlayUser()
	{

		// The integer Range excludes 120. With no wickets, values 0–9 give a six, 10–19 a four,
		// 20–34 a three, 35–59 a two, 60–99 a one, and 100–119 a wicket (20 in 120). Each fallen
		// wicket raises the floor by 10 and removes the best outcomes first: after 2 wickets there
		// are no sixes or fours. No value gives a dot ball.
		int randomVal = UnityEngine.Random.Range (userTeamStatus.wicketsFallen*10, 120);
		int newRun = 0;
		if (randomVal < 10) {
			newRun = 6;
		} else if (randomVal < 20) {
			newRun = 4;
		} else if (randomVal < 35) {
			newRun = 3;
		} else if (randomVal < 60) {
			newRun = 2;
		} else if (randomVal < 100) {
			newRun = 1;
		} else {
			userTeamStatus.wicketsFallen++;
		}
		runsScored += newRun;
		userTeamStatus.runsScored += newRun;
		userTeamStatus.ballsPlayed++;
		userTeamStatus.remainingBalls--;
		updateInningStatus ();
	}

	public void setPitchPointer()
	{
		Vector3 pointerPosition = pitchPointer.transform.position;
		// Chooses a random x between pitchPointerLimits.x and pitchPointerLimits.y.
		pointerPosition.x = UnityEngine.Random.Range (pitchPointerLimits.x, pitchPointerLimits.y); 
		pitchPointer.transform.position = pointerPosition;
	}

	public void throwBall()
	{
		_hudLayer.needToWinInfo.transform.gameObject.SetActive (false);
		setPitchPointer ();
		Vector2 velocity = new Vector2 ();
		float ballDistance = Mathf.Abs (ball.transform.position.y - pitchPointer.transform.position.y);
		float gravity = 0.8f;
		ball.setGravity (gravity);
		ballReachTimeToBatsman = UnityEngine.Random.Range (0.65f, 0.95f);
		// Horizontal speed is set so the ball reaches the bat's x in exactly
		// ballReachTimeToBatsman.
		velocity.x = (batPositionX - ball.transform.position.x) / ballReachTimeToBatsman;
		ballReachTime = Mathf.Abs ((ball.transform.position.x - pitchPointer.transform.position.x) / velocity.x);
		// Solves d = vy·t + ½·g·t² for vy, so the ball closes the vertical gap to the pitch
		// pointer just as it reaches the pointer's x. For example, d 2, g 0.8 and t 0.5 give (2 −
		// 0.1) / 0.5 = 3.8.
		velocity.y = (ballDistance - 0.5f * gravity * ballReachTime * ballReachTime) / ballReachTime;
		ball.setBallVelocity (velocity);
		ball.setBasePosition (pitchPointer.transform.position.y);
		ball.setBallDirection (-1);
		ball.enabled = true;
		updateTime = 0;
		// In every mode but LEGEND_BATTING, the ball path is saved.
		if (currentGameMode != GameModes.LEGEND_BATTING) {
			ball.setSaveBallPath (true);
		}
	}

	public void hitShot()
	{
		float angle = (Mathf.PI / 4f);
		//This is the start time of the animation so there can't be any negative values. 
		//Absolute value as just for now marking it posstive.
		float velocity = ((currentTimeDiff - timeDiffOffset) / -timeDiffOffset) * (maxVelocity - minVelocity) + minVelocity;
		// At 45 degrees sin equals cos, so both components are velocity × sin(angle).
		Vector2 newVelocity = new Vector2 (velocity * Mathf.Sin (angle), velocity * Mathf.Sin (angle));
		float gravity = -9;
		ball.setBallVelocity (newVelocity);
		ball.setBallDirection (1);
		ball.setGravity (gravity);
		ball.playBatHitSound ();
		Vector2 ballPosition = ball.transform.position;
		// Predicts the ball's height when it reaches the screen's horizontal boundary and picks
		// six or four commentary by comparing that height with run_4_pos and run_3_pos.
		float newX = ball.screenHorizontalBoundaries.x - ballPosition.x;
		float newTime = newX / newVelocity.x;
		float ypos = newVelocity.y * newTime + 0.5f * gravity * newTime * newTime;
		Debug.Log (" pos = " + (ballPosition.y + ypos)+" pos6 = "+ball.run_6_pos+" pos4 = "+ball.run_4_pos);
		if (ballPosition.y + ypos > ball.run_4_pos) {
			_commentary.playCommentary (6);
		} else if (ballPosition.y + ypos > ball.run_3_pos) {
			_commentary.playCommentary (4);
		}
		batsman.playShotHitEffect ();
		ball.setSaveBallPath (false);
		ball.incrementBallIndex ();
	}

	/// <summary>
	/// Counts the ball, shows the flipboard and effects, and records the runs. Unlike autoPlayUser,
	/// it does not call updateInningStatus.
	/// </summary>
	public void onRunsScored(int runs)
	{
		_admob.showBannerAd ();
		if (currentGameMode == GameModes.LEGEND_BATTING) {
			_achievementManager.onRunsScored (runs);
		}
		runsScored+=runs;
		userTeamStatus.runsScored += runs;
		userTeamStatus.ballsPlayed++;
		userTeamStatus.remainingBalls--;

		_flipBoards.showFlipBoard (runs);
		if (runs == 6) {
			particleEffect.SetActive (true);
			particleEffect.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
			particleEffect2.SetActive (true);
			particleEffect2.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
			particleEffect2.transform.GetChild (1).GetComponent<ParticleSystem> ().Play ();
			particleEffect2.transform.GetChild (2).GetComponent<ParticleSystem> ().Play ();
		}
		if (runs == 4) {
			particleEffect2.SetActive (true);
			particleEffect2.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
			particleEffect2.transform.GetChild (1).GetComponent<ParticleSystem> ().Play ();
			particleEffect2.transform.GetChild (2).GetComponent<ParticleSystem> ().Play ();
		}
		// Odd runs swap the batsman on strike.
		if (runs == 1 || runs == 3) {
			batsman.changeBatsmanStrike ();
		}
		soundValue = 1f;
		batsman.setAnimationState (0);
		ballByBallStatus.Add (runs);
	}

	public void updateInningStatus()
	{
		// The win check comes first, so reaching the target on the last ball or with the last
		// wicket counts as a win.
		if (userTeamStatus.runsScored >= userTeamStatus.targetScore) {
			userTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_USER_WON;
			GetComponent<UIController> ().showMatchCompleted ();
			_scoreBar.gameObject.SetActive (false);
			continuousWins++;
			_rmsManager.userGameData.userPlayableScore++;
			// The unlock happens only on the third straight win, not on later ones. The total is
			// clamped to 4–16, so 16 stays 16.
			if (continuousWins == 3) {
				_rmsManager.userGameData.opponentsUnlocked++;
				_rmsManager.userGameData.opponentsUnlocked = Mathf.Clamp (_rmsManager.userGameData.opponentsUnlocked, 
					4, 
					16);
			}
			// Uses integer division: a score of 25 gives 10 − 2 = 8.
			_rmsManager.userGameData.userBattingPlace = 10 - (_rmsManager.userGameData.userPlayableScore / 10);
			_rmsManager.SaveData ();
			_achievementManager.onMatchCompleted (true);
			soundValue = 0.1f;

			if (currentGameState == GameState.GAME_STATE_AUTOPLAY_USERINNINGS) {
				_autoPlayObj.onInningsCompleted ();
				setGameState (GameState.GAME_STATE_IDLE);
			}
			_admob.showInterstitial ();
			if (currentGameMode == GameModes.IPL_2017) {
				GetComponent<TournamentManager> ().setUserMatchWinner (true, userTeamStatus.runsScored, userTeamStatus.ballsPlayed,
					opponentTeamStatus.runsScored, opponentTeamStatus.ballsPlayed);
			}
		}
		else if (userTeamStatus.remainingBalls < 1) {
			// Balls ran out before the target was reached.
			userTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_USER_LOST;
			soundValue = 0.1f;

			if (currentGameState == GameState.GAME_STATE_AUTOPLAY_USERINNINGS) {
				_autoPlayObj.onInningsCompleted ();
				setGameState (GameState.GAME_STATE_IDLE);
				_scoreBar.gameObject.SetActive (false);
			} else {
				GetComponent<UIController> ().showMatchCompleted ();
				_scoreBar.gameObject.SetActive (false);
			}
			continuousWins = 0;
			_achievementManager.onMatchCompleted (false);
			if (currentGameMode == GameModes.IPL_2017) {
				GetComponent<TournamentManager> ().setUserMatchWinner (false, userTeamStatus.runsScored, userTeamStatus.ballsPlayed,
					opponentTeamStatus.runsScored, opponentTeamStatus.ballsPlayed);
			}
		}
		else if (userTeamStatus.wicketsFallen >= 10) {
			// All ten wickets are gone.
			userTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_USER_LOST;
			soundValue = 0.1f;
			if (currentGameState == GameState.GAME_STATE_AUTOPLAY_USERINNINGS) {
				_autoPlayObj.onInningsCompleted ();
				setGameState (GameState.GAME_STATE_IDLE);
				_scoreBar.gameObject.SetActive (false);
			} else {
				GetComponent<UIController> ().showMatchCompleted ();
				_scoreBar.gameObject.SetActive (false);
			}
			continuousWins = 0;
			_achievementManager.onMatchCompleted (false);
			if (currentGameMode == GameModes.IPL_2017) {
				GetComponent<TournamentManager> ().setUserMatchWinner (false, userTeamStatus.runsScored, userTeamStatus.ballsPlayed,
					opponentTeamStatus.runsScored, opponentTeamStatus.ballsPlayed);
			}
		}
		else if (currentGameMode == GameModes.LEGEND_BATTING) {
			if (isUserOut) {
				setGameState (GameState.GAME_STATE_AUTOPLAY_USERINNINGS);
				_autoPlayObj.showAutoPlayInfo ();
			}
			else {
				_scoreBar.updateScoreBar ();
				resetGameManager ();
			}

		}
		else {
			// Every sixth ball swaps the strike and resets the ball index.
			if (userTeamStatus.ballsPlayed % 6 == 0) {
				batsman.changeBatsmanStrike ();
				ball.resetCurrentBallIndex ();
			}
			// After an out, a loaded player list opens batsman selection; without one, play goes
			// straight on with the same batsman.
			if (isUserOut) {
				if (userTeamPlayersData != null) {
					GetComponent<UIController> ().showBatsmanSelection ();
				}
				else {
					isUserOut = false;
					_scoreBar.updateScoreBar ();
					resetGameManager ();
				}
				batsman.setBatsmanOut ();
				if (userTeamStatus.ballsPlayed % 6 == 0) {
					resetBallByBallStatus ();
					ball.onOverCompleted ();
				}
			}
			else {
				// At the end of an over, the end-of-over screen is shown instead of resetting for
				// the next ball.
				if (userTeamStatus.ballsPlayed % 6 == 0) {
					GetComponent<UIController> ().showEndOfTheOver ();
					_scoreBar.updateScoreBar ();
				} else {
					_scoreBar.updateScoreBar ();
					resetGameManager ();
				}
			}

		}
	}

	public void resetBallByBallStatus()
	{
		ballByBallStatus.Clear ();
	}

	void showAutoPlayInfo()
	{
		_autoPlayObj.updateScore (userTeamStatus);
	}

	void setGameState(GameState state)
	{
		currentGameState = state;
	}

	public GameState getGameState()
	{
		return currentGameState;
	}

	void resetUpdateTime()
	{
		updateTime = 0;
	}

	public void startCricketGame()
	{
		isAnimationPlayed = false;
		canPlayAnimation = false;
		isGamePaused = false;
		isUserOut = false;
		setSoundVolume (0.1f);
		resetGameManager ();
		canBallHitWicket = true;
		batPositionX = batPosition.transform.position.x;
		setGameState (GameState.GAME_STATE_BOWLING);
		playSounds ();
		_scoreBar.showScoreBar ();
	}

	public void loadPlayersData()
	{
		// Needs setUserTeamName first; a null userTeamName would throw on ToLower.
		userTeamPlayersData = XmlReader.loadXmlData ("data/players_data/"+userTeamName.ToLower());
	}

	public void setMatchStatus(int remainingBalls, int remainingRuns, int opponentScore)
	{
		// For example, with 50 overs, 30 balls left, 40 runs needed and an opponent score of 250:
		// 270 balls played, 211 runs and a target of 251, so 40 are still needed.
		userTeamStatus.ballsPlayed = totalOvers*6 - remainingBalls;
		userTeamStatus.remainingBalls = remainingBalls;
		userTeamStatus.runsScored = opponentScore - remainingRuns + 1;
		userTeamStatus.targetScore = opponentScore + 1;
		userTeamStatus.wicketsFallen = Mathf.Min (_rmsManager.userGameData.userBattingPlace, 9);
		userTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_PLAYING;

		opponentTeamStatus.ballsPlayed = totalOvers*6;
		opponentTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_PLAYING;
		opponentTeamStatus.remainingBalls = 0;
		opponentTeamStatus.runsScored = opponentScore;
		opponentTeamStatus.targetScore = 0;
		// The integer Range gives 3 to 7.
		opponentTeamStatus.wicketsFallen = UnityEngine.Random.Range (3, 8);
	}

	public void setAUserMatch(int opponentRuns, int currentMatchIndex)
	{
		// Sets up a fresh 20-over chase of 120 balls; the opponent's wickets come out 1 to 9.
		totalOvers = 20;
		userTeamStatus.ballsPlayed = 0;
		userTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_PLAYING;
		userTeamStatus.remainingBalls = totalOvers*6;
		userTeamStatus.runsScored = 0;
		userTeamStatus.targetScore = opponentRuns + 1;
		userTeamStatus.wicketsFallen = 0;

		opponentTeamStatus.ballsPlayed = totalOvers*6;
		opponentTeamStatus.matchStatus = MatchStatus.MATCH_STATUS_PLAYING;
		opponentTeamStatus.remainingBalls = 0;
		opponentTeamStatus.runsScored = opponentRuns;
		opponentTeamStatus.targetScore = 0;
		opponentTeamStatus.wicketsFallen = UnityEngine.Random.Range (1, 10);
	}

	public void setUserTeamStats(TeamStatus stats)
	{
		userTeamStatus = stats;
	}

	public void setOpponentTeamStats(TeamStatus stats)
	{
		opponentTeamStatus = stats;
	}

	public void playSounds()
	{
		_audio.Play ();
	}

	void pauseSounds()
	{
		_audio.Stop ();
	}

	public void updateBallStatus()
	{
		
	}

	public void onWicketAnimationCompleted()
	{
		// Counts the out as a ball played and records -1 in the ball-by-ball list.
		isUserOut = true;
		userTeamStatus.wicketsFallen++;
		userTeamStatus.ballsPlayed++;
		userTeamStatus.remainingBalls--;
		_flipBoards.showFlipBoard (7);
		batsman.setAnimationState (0);
		_wicketsAnimation.SetInteger ("anim_id", 0);
		ballByBallStatus.Add (-1);
	}

	/// <summary>
	/// Returns the live list, so any change a caller makes shows up here.
	/// </summary>
	public List<int> getBallByBallStatus()
	{
		return ballByBallStatus;
	}

	/// <summary>
	/// Clears ball, batsman and wicket state and goes idle; every mode but LEGEND_BATTING reloads
	/// the user team's player XML.
	/// </summary>
	public void startNewGame()
	{
		Time.timeScale = 1;
		ball.resetBall ();
		ball.resetCurrentBallIndex ();
		ballByBallStatus.Clear ();
		batsman.setAnimationState (0);
		_wicketsAnimation.SetInteger ("anim_id", 0);
		setGameState (GameState.GAME_STATE_IDLE);
		if (currentGameMode != GameModes.LEGEND_BATTING) {
			loadPlayersData ();
		}
	}

	/// <summary>
	/// Prepares the next delivery: entering BOWLING with updateTime at zero makes Update throw
	/// after one second.
	/// </summary>
	public void resetGameManager()
	{
		isAnimationPlayed = false;
		canPlayAnimation = false;
		soundValue = 0.1f;
		canBallHitWicket = true;
		canBatsmanHitShot = false;
		setGameState (GameState.GAME_STATE_BOWLING);
		resetUpdateTime ();
		_wicketsAnimation.SetInteger ("anim_id", 0);
		ball.resetBall ();
		batsman.setAnimationState (0);
		if (currentGameMode == GameModes.LEGEND_BATTING)
			_admob.hideBannerAd ();
	}

	public void setGameMode(GameModes mode)
	{
		currentGameMode = mode;
	}

	public GameModes getGameMode()
	{
		return currentGameMode;
	}

	string opponentTeamName;
	string userTeamName;

	public void setOpponentTeamName(string opponent)
	{
		opponentTeamName = opponent;
	}

	public string getOpponentTeamName()
	{
		return opponentTeamName;
	}

	public void setUserTeamName(TournamentManager.TournamentTeamIds team)
	{
		batsman.setBatsmanTeam (team);
		// Stores the enum member's name as the team name, which loadPlayersData lowercases into a
		// path.
		userTeamName = "" + team;
	}

	public string getUserTeamName()
	{
		return userTeamName;
	}

	public TeamStatus getUserTeamStatus()
	{
		return userTeamStatus;
	}

	public TeamStatus getOpponentTeamStatus()
	{
		return opponentTeamStatus;
	}

	/// <summary>
	/// Stops only Update's game logic; Time.timeScale is left alone.
	/// </summary>
	public void pauseGameManager(bool paused)
	{
		Debug.Log ("paused = " + paused);
		isGamePaused = paused;
	}

	public void hideBannerAd()
	{
		_admob.hideBannerAd ();
	}

	public void showInterstitialAd()
	{
		_admob.showInterstitial ();
	}

	public void setSoundVolume(float volume)
	{
		soundValue = volume;
	}

	public void onTapInfo()
	{
		
	}

	public static GameManager getInstance()
	{
		return _mInstance;
	}
}
