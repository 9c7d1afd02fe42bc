// The engine's part: builds in code the scene that the Unity editor would hold, with every object,
// component, screen and button of the game, and loads it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the GameObject tree in code, wires each component's public fields, and records every
/// clickable object by name in buttons for the host.
/// </summary>
public class Scene
{
    /// <summary>
    /// Pairs a scene object with the action that a click on it runs.
    /// </summary>
    public class Button
    {
        public GameObject gameObject;
        public Action onClick;

        /// <summary>
        /// A button can be clicked while its object is active and no lock (a child named "lock")
        /// covers it.
        /// </summary>
        public bool isClickable()
        {
            // Enumerating a Transform visits only its direct children, so a lock nested deeper
            // does not block the click.
            foreach (Transform child in gameObject.transform)
            {
                if (child.gameObject.name == "lock" && child.gameObject.activeSelf)
                {
                    return false;
                }
            }
            // activeInHierarchy is false when any parent is inactive, so every button on a hidden
            // screen is unclickable.
            return gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// Keyed by object name. A name registered twice keeps only its last entry.
    /// </summary>
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public GameManager gameManager;
    public Camera camera;
    public GameObject infoPanel;
    public GameObject achievementPopup;

    public Scene()
    {
        // All manager components sit on one object, so GetComponent calls between them, such as
        // AchievementManager asking for RmsManager, find each other.
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        RmsManager rmsManager = manager.AddComponent<RmsManager>();
        UIController ui = manager.AddComponent<UIController>();
        manager.AddComponent<TournamentManager>();
        AchievementManager achievements = manager.AddComponent<AchievementManager>();
        manager.AddComponent<AdmobIntegration>();
        CommentaryManager commentary = manager.AddComponent<CommentaryManager>();
        // Each commentary clip gets its own AudioSource on a child object, so a four and a six can
        // play independently of the manager's own source.
        commentary.fourCommentary = make("commentary_4", manager.transform).AddComponent<AudioSource>();
        commentary.sixCommentary = make("commentary_6", manager.transform).AddComponent<AudioSource>();
        gameManager = manager.AddComponent<GameManager>();
        gameManager.soundIncreaseSpeed = 2;
        // Half a second a ball lets the player follow an auto-played innings.
        gameManager.autoPlayUpdateOffsetTime = 0.5f;
        gameManager._commentary = commentary;

        // The field: the bowler's end on the right, the bat and wickets on the left, the boundary at
        // the right edge. A hit ball scores 6, 4 or 3 by its height there.
        GameObject world = new GameObject("World");
        // The ball starts at (3.5, 1). Ball's Awake takes this as the hand position that resetBall
        // returns it to.
        GameObject ballObj = make("Ball", world.transform, 3.5f, 1f);
        ballObj.AddComponent<AudioSource>();
        Ball ball = ballObj.AddComponent<Ball>();
        // A hit ball scores when it reaches x = 4. Ball uses the first component of this vector as
        // the boundary.
        ball.screenHorizontalBoundaries = new Vector2(4f, -4f);
        // At the boundary a ball higher than 1.3 scores 6, one higher than 0.3 scores 4, and any
        // other scores 3. For example, a ball reaching x = 4 at y = 0.8 scores 4.
        ball.run_6_pos = 1.3f;
        ball.run_4_pos = 0.3f;
        ball.run_3_pos = -1f;
        // A template that Ball copies into pathContainer at every frame while path saving is on.
        // It is left without a parent.
        ball.pathMarker = new GameObject("path");
        ball.pathContainer = make("ball_paths", world.transform).transform;
        gameManager.ball = ball;

        GameObject batsmanObj = make("Batsman", world.transform, -3f, -0.5f);
        batsmanObj.AddComponent<Animator>();
        Batsman batsman = batsmanObj.AddComponent<Batsman>();
        batsman.perfectTime = 0.2f;
        batsman.hitEffect = make("hit_effect", batsmanObj.transform);
        batsman.hitEffect.AddComponent<ParticleSystem>();
        // The hit effect stays hidden until playShotHitEffect turns it on.
        batsman.hitEffect.SetActive(false);
        // Both name labels start empty, so report skips them until BatsmanSelection fills them in.
        batsman.strikerName = label("striker", batsmanObj.transform);
        batsman.nonStrikerName = label("non_striker", batsmanObj.transform);
        // The kit Image has no sprite until setBatsmanTeam loads one, so report skips it until
        // then.
        batsman.kit = make("kit", batsmanObj.transform).AddComponent<Image>();
        gameManager.batsman = batsman;

        gameManager.wickets = make("wickets", world.transform, -3.5f, -0.5f);
        gameManager.wickets.AddComponent<Animator>();
        gameManager.pitchPointer = make("pitch_pointer", world.transform, 0f, -1f);
        // The pitch pointer's range along one axis, from -2 to -0.5. The pointer itself starts at
        // (0, -1), outside that range.
        gameManager.pitchPointerLimits = new Vector2(-2f, -0.5f);
        // The bat position is at the same spot as the batsman, (-3, -0.5), and just right of the
        // wickets at -3.5.
        gameManager.batPosition = make("bat_position", world.transform, -3f, -0.5f);
        // Two hidden effects: one with a single particle system, and one with three.
        gameManager.particleEffect = particles("fireworks_6", world.transform, 1);
        gameManager.particleEffect2 = particles("fireworks", world.transform, 3);

        GameObject cameraObj = make("Main Camera", world.transform);
        camera = cameraObj.AddComponent<Camera>();
        camera.orthographicSize = 5;
        // A 720 by 1280 screen, so the layout is portrait.
        cameraObj.AddComponent<OrthographicCamera>().screenResolution = new Vector2(720, 1280);

        GameObject canvas = new GameObject("Canvas");
        // The builders run after gameManager is set, because buildMatchScreens wires fields and
        // handlers through it.
        buildHomeMenu(ui, canvas.transform);
        buildTeamSelection(ui, canvas.transform);
        buildTournamentMenu(ui, canvas.transform);
        buildMatchScreens(ui, canvas.transform);

        // The popup is hidden until AchievementManager shows it on an unlock.
        achievementPopup = make("achievement", canvas.transform);
        achievements.achievementPopup = achievementPopup;
        achievements.achievementTitle = achievementPopup.AddComponent<Text>();
        achievementPopup.SetActive(false);

        // The three roots are handed to the engine only after every field above has been set.
        Engine.loadScene(manager, world, canvas);
    }

    void buildHomeMenu(UIController ui, Transform canvas)
    {
        // The home screen and the info panel stay active, and every other screen hides itself at
        // the end of its builder, so these two show first.
        GameObject home = make("home", canvas);
        MainMenu mainMenu = home.AddComponent<MainMenu>();
        ui.mainMenu = mainMenu;
        mainMenu.tournamentsContainer = make("tournaments", home.transform).transform;
        // Five tournament buttons. Each gets an active lock child, so isClickable reports it
        // blocked until that lock is turned off.
        for (int i = 0; i < 5; i++)
        {
            // Each lambda needs its own copy of the index. The for variable is shared across
            // iterations, so capturing i would give every button the value 5.
            int iplId = i;
            GameObject iplButton = button("ipl_btn_" + (i + 1), mainMenu.tournamentsContainer, () => mainMenu.onIplPlayBtn(iplId));
            make("lock", iplButton.transform);
        }
        button("legend", home.transform, mainMenu.onLegendBattingBtn);
        button("like_us", home.transform, mainMenu.likeUsOnFacebook);

        infoPanel = make("info_panel", canvas);
        label("info_text", infoPanel.transform, "Tap when the ball is about to reach the bat: the better the timing, the bigger the shot.");
        // The panel is hidden only after onTapOnInfo has run.
        button("info", infoPanel.transform, () =>
        {
            mainMenu.onTapOnInfo();
            infoPanel.SetActive(false);
        });
        ui.infoPanel = infoPanel;
    }

    void buildTeamSelection(UIController ui, Transform canvas)
    {
        GameObject screen = make("team_selection", canvas);
        TeamSelection teamSelection = screen.AddComponent<TeamSelection>();
        ui.teamSelection = teamSelection;
        teamSelection.selectionIndicator = make("selection_indicator", screen.transform);
        teamSelection.teamsContainer = make("teams", screen.transform);
        // Ten team slots in two rows of five. x = (i % 5) * 2 - 4 gives -4, -2, 0, 2 and 4, and y
        // is 1 for the first five and -1 for the rest. For example, i = 7 gives (0, -1).
        for (int i = 0; i < 10; i++)
        {
            GameObject slot = make("team_" + (i + 1), teamSelection.teamsContainer.transform, (i % 5) * 2f - 4f, i < 5 ? 1f : -1f);
            slot.AddComponent<Image>();
            TeamInfo team = slot.AddComponent<TeamInfo>();
            // Registered directly rather than through button(), because the slot also needs an
            // Image and a TeamInfo. The lambda captures that slot's own team.
            buttons[slot.name] = new Button { gameObject = slot, onClick = () => teamSelection.onTeamSelect(team) };
            if (i == 0)
            {
                // The first slot, team_1, is the default team.
                teamSelection.defaultTeam = team;
            }
        }
        button("team_back", screen.transform, teamSelection.onBackBtn);
        button("team_play", screen.transform, teamSelection.onPlaybtn);
        screen.SetActive(false);
    }

    void buildTournamentMenu(UIController ui, Transform canvas)
    {
        GameObject screen = make("tournament_menu", canvas);
        TournamentMenu menu = screen.AddComponent<TournamentMenu>();
        ui.tournamentMenu = menu;

        GameObject fixturesObj = make("fixtures", screen.transform);
        TournamentFixtures fixtures = fixturesObj.AddComponent<TournamentFixtures>();
        menu.tournamentFixtures = fixtures;
        // The row and table made here are templates and are not placed under the canvas. The table
        // is filled with totalRowsPerTable rows.
        fixtures.fixtureRow = fixtureRow();
        fixtures.fixtureTable = new GameObject("table");
        for (int i = 0; i < fixtures.totalRowsPerTable; i++)
        {
            fixtureRow().transform.SetParent(fixtures.fixtureTable.transform);
        }
        fixtures.tablesContainer = make("tables", fixturesObj.transform);
        // The container starts with one table that holds a single row.
        fixtureRow().transform.SetParent(make("table", fixtures.tablesContainer.transform).transform);
        button("fixtures_left", fixturesObj.transform, fixtures.onLeftBtn);
        button("fixtures_right", fixturesObj.transform, fixtures.onRightBtn);
        button("play", fixturesObj.transform, menu.onPlayBtn);
        button("new_tournament", fixturesObj.transform, menu.onNewTournament);
        button("home", screen.transform, menu.gotoHome);

        menu.tournamentCompletedObj = make("tournament_completed", screen.transform);
        label("winner_title", menu.tournamentCompletedObj.transform, "Tournament Winner");
        menu.tournamentWinnerTeam = label("winner", menu.tournamentCompletedObj.transform);
        menu.tournamentWonObj = label("tournament_won", menu.tournamentCompletedObj.transform, "You Won The Tournament").gameObject;
        menu.tournamentLostObj = label("tournament_lost", menu.tournamentCompletedObj.transform, "You Lost The Tournament").gameObject;
        // Retry calls the fuller handler: tournamentCompleteRetryBtn does only its first half.
        button("retry", menu.tournamentCompletedObj.transform, menu.onNewTournament);
        button("next", menu.tournamentCompletedObj.transform, menu.onTournamentCompleteNextBtn);
        screen.SetActive(false);
    }

    void buildMatchScreens(UIController ui, Transform canvas)
    {
        GameObject hud = make("hud", canvas);
        hud.AddComponent<AudioSource>();
        HudLayer hudLayer = hud.AddComponent<HudLayer>();
        // The UI controller gets the HUD's GameObject here, not its HudLayer component.
        ui.hudLayer = hud;
        hudLayer.infoObj = make("summary_panel", hud.transform);
        hudLayer.infoTextLabel = label("summary_title", hudLayer.infoObj.transform);
        hudLayer.opponentTeamNameLabel = label("opponent_team", hudLayer.infoObj.transform);
        hudLayer.opponentScoreLabel = label("opponent_score", hudLayer.infoObj.transform);
        hudLayer.userTeamNameLabel = label("user_team", hudLayer.infoObj.transform);
        hudLayer.userTeamScoreLabel = label("user_team_score", hudLayer.infoObj.transform);
        hudLayer.userScoreLabel = label("chase", hudLayer.infoObj.transform);
        // The summary panel itself is the tap-to-continue button, with its "Tap To Continue" label
        // as a child.
        hudLayer.tapToContinue = button("summary", hudLayer.infoObj.transform, hudLayer.onTapInfo);
        label("tap_to_continue", hudLayer.tapToContinue.transform, "Tap To Continue");
        hudLayer.timingInfo = label("timing", hud.transform);
        hudLayer.needToWinInfo = label("need_to_win", hud.transform);
        // The need-to-win line starts hidden even though the HUD is visible.
        hudLayer.needToWinInfo.gameObject.SetActive(false);

        GameObject scoreBarObj = make("score_bar", canvas);
        Scorebar scoreBar = scoreBarObj.AddComponent<Scorebar>();
        scoreBar.scoreLabel = label("score", scoreBarObj.transform);
        scoreBar.oversLabel = label("overs", scoreBarObj.transform);
        gameManager._scoreBar = scoreBar;

        GameObject exit = make("exit_confirmation", canvas);
        ExitConfirmation exitConfirmation = exit.AddComponent<ExitConfirmation>();
        label("exit_question", exit.transform, "Leave The Match?");
        button("yes", exit.transform, exitConfirmation.onYes);
        button("no", exit.transform, exitConfirmation.onNo);
        // In the scene the pause button also opens the exit confirmation.
        button("pause", scoreBarObj.transform, () =>
        {
            gameManager.onPause();
            exit.SetActive(true);
        });

        GameObject boardsObj = make("flip_boards", canvas);
        gameManager._flipBoards = boardsObj.AddComponent<Flipboards>();
        // The order must match Flipboards, which shows child runs - 1. A four shows board_4
        // "FOUR", and showFlipBoard(7) shows board_7 "OUT".
        string[] boards = { "1 Run", "2 Runs", "3 Runs", "FOUR", "5 Runs", "SIX", "OUT" };
        for (int i = 0; i < boards.Length; i++)
        {
            label("board_" + (i + 1), boardsObj.transform, boards[i]).gameObject.SetActive(false);
        }

        GameObject selection = make("batsman_selection", canvas);
        BatsmanSelection batsmanSelection = selection.AddComponent<BatsmanSelection>();
        ui.batsmanSelectionObj = selection;
        label("selection_title", selection.transform, "Select Batsman");
        batsmanSelection.playersContainer = make("players", selection.transform).transform;
        // Eleven player slots. Each has its own Text for the player name, and the lock must be its
        // first child, because BatsmanSelection toggles GetChild(0) to mark players who have
        // batted.
        for (int i = 0; i < 11; i++)
        {
            int playerIndex = i;
            GameObject slot = button("batsman_" + (i + 1), batsmanSelection.playersContainer, () => batsmanSelection.onBatsmanSelect(playerIndex));
            slot.AddComponent<Text>();
            make("lock", slot.transform);
        }

        ui.endOfOverObj = make("end_of_over", canvas);
        label("over_title", ui.endOfOverObj.transform, "End Of The Over");
        ui.overBallsLabel = label("over_balls", ui.endOfOverObj.transform);
        button("over_continue", ui.endOfOverObj.transform, ui.onEndOfOverContinue);

        ui.matchCompletedObj = make("match_result", canvas);
        ui.matchWonObj = label("match_won", ui.matchCompletedObj.transform, "You Won The Match").gameObject;
        ui.matchLostObj = label("match_lost", ui.matchCompletedObj.transform, "You Lost The Match").gameObject;
        button("result_continue", ui.matchCompletedObj.transform, ui.onMatchCompletedContinue);

        GameObject autoPlayObj = make("auto_play", canvas);
        AutoPlay autoPlay = autoPlayObj.AddComponent<AutoPlay>();
        label("auto_play_title", autoPlayObj.transform, "Auto Play");
        autoPlay.scoreLabel = label("auto_play_score", autoPlayObj.transform);
        autoPlay.remainingBallsLabel = label("auto_play_balls", autoPlayObj.transform);
        gameManager._autoPlayObj = autoPlay;

        // Every match screen starts hidden, and the game code shows each one when its turn comes.
        foreach (GameObject screen in new[] { hud, scoreBarObj, exit, selection, ui.endOfOverObj, ui.matchCompletedObj, autoPlayObj })
        {
            screen.SetActive(false);
        }
    }

    /// <summary>
    /// Registers the new object in buttons under its own name, so the host's "click NAME" uses the
    /// object names given here.
    /// </summary>
    GameObject button(string name, Transform parent, Action onClick)
    {
        GameObject go = make(name, parent);
        buttons[name] = new Button { gameObject = go, onClick = onClick };
        return go;
    }

    /// <summary>
    /// The position is set after parenting, as a world position. Leaving out x and y puts the
    /// object at the origin.
    /// </summary>
    static GameObject make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A label made without text starts empty, so report shows nothing for it until the game sets
    /// its text.
    /// </summary>
    static Text label(string name, Transform parent, string text = "")
    {
        Text label = make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Builds a hidden effect with count children, each holding a particle system.
    /// </summary>
    static GameObject particles(string name, Transform parent, int count)
    {
        GameObject effect = make(name, parent);
        for (int i = 0; i < count; i++)
        {
            make("particles", effect.transform).AddComponent<ParticleSystem>();
        }
        effect.SetActive(false);
        return effect;
    }

    /// <summary>
    /// A fixture row: match number, teams and result.
    /// </summary>
    static GameObject fixtureRow()
    {
        // The row is returned without a parent, and callers parent it where it belongs.
        GameObject row = new GameObject("row");
        label("match_no", row.transform);
        label("teams", row.transform);
        label("result", row.transform);
        return row;
    }
}
