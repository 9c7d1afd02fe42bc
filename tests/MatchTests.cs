/*
 * These tests drive a full match through the `Game` harness and check the summary, batsman
 * selection, ball outcomes, scoring and results. The harness sends clicks, host commands such as
 * "wait 1", and timed swings, then waits on shown elements. The tests read the outcome from
 * displayed text and from `GameManager` and `TournamentManager` state. Most tests start from
 * `startMatch`, which skips the summary and batsman selection. The first two tests walk through
 * those screens themselves. A few tests set team status fields such as `targetScore`,
 * `remainingBalls` or `wicketsFallen` just before a ball, so that one delivery decides the match.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Each call builds a new `Game` and enters a tournament match, so tests that use it share no
    /// match state.
    /// </summary>
    static Game startMatch()
    {
        Game game = new Game();
        game.startTournamentMatch();
        return game;
    }

    [Fact]
    public void summaryCountsTheOpponentThenTheUserTeamThenShowsTheChase()
    {
        Game game = new Game();
        game.click("ipl_btn_1");
        game.click("team_play");
        GameManager gameManager = game.gameManager;
        // The opponent's runs are read before the summary animates, because both the score line
        // and the chase text are checked against this number.
        int opponentRuns = gameManager.opponentTeamStatus.runsScored;
        Assert.Equal(gameManager.getUserTeamName() + " Vs " + gameManager.getOpponentTeamName(), game.text("summary_title"));
        // After one second, the HUD is in its opponent-score state while the user's score is still
        // hidden, which shows that the summary reveals its parts one after another.
        game.host.execute("wait 1");
        Assert.Equal(HudLayer.InfoState.INFO_OPPONENT_SCORE, gameManager.GetComponent<UIController>().hudLayer.GetComponent<HudLayer>().currentState);
        Assert.False(game.isShown("user_team_score"));
        game.waitUntil(() => game.isShown("user_team_score"));
        Assert.StartsWith(opponentRuns + "/", game.text("opponent_score"));
        Assert.False(game.isShown("chase"));
        game.waitUntil(() => game.isShown("tap_to_continue"));
        // The chase target is the opponent's runs plus one. For example, 150 runs gives "Hit 151
        // Runs In 120 Balls To Make Your Team Win".
        Assert.Equal("Hit " + (opponentRuns + 1) + " Runs In 120 Balls To Make Your Team Win", game.text("chase"));
        game.click("summary");
        Assert.True(game.isShown("batsman_selection"));
    }

    [Fact]
    public void theSquadIsOfferedBeforeTheFirstBallAndAfterEachWicketWithoutThoseWhoBatted()
    {
        Game game = new Game();
        game.click("ipl_btn_1");
        game.click("team_play");
        // The test waits for the summary button to become clickable before clicking it.
        game.waitUntil(() => game.scene.buttons["summary"].isClickable());
        game.click("summary");
        string team = game.gameManager.getUserTeamName();
        // The expected label keeps the team name's first character, lower-cases the rest, and
        // appends " Batsman " and the slot number. For example, DELHI with slot 4 gives "Delhi
        // Batsman 4".
        string player = team[0] + team.Substring(1).ToLower() + " Batsman ";
        Assert.Equal(player + 4, game.text("batsman_4"));
        game.click("batsman_4");
        Assert.False(game.isShown("batsman_selection"));
        Assert.Equal(player + 4, game.text("striker"));

        // A null timing plays the ball without a swing, which costs a wicket and reopens the
        // batsman selection.
        game.playBall(null);
        game.waitUntil(() => game.isShown("batsman_selection"));
        // Batsman 4 is out and batsman 1 has already batted, so neither slot can be picked again.
        Assert.False(game.scene.buttons["batsman_4"].isClickable());
        Assert.False(game.scene.buttons["batsman_1"].isClickable());
        // The disabled slot is clicked through the host directly, and the test checks that the
        // selection stays open.
        game.host.execute("click batsman_4");
        Assert.True(game.isShown("batsman_selection"));
        game.click("batsman_2");
        Assert.Equal(player + 2, game.text("striker"));
        Assert.Equal(GameManager.GameState.GAME_STATE_BOWLING, game.gameManager.getGameState());
    }

    [Fact]
    public void aTimedTapScoresALeftBallIsBowledAndTheOverEndsAfterSixBalls()
    {
        Game game = startMatch();
        GameManager gameManager = game.gameManager;
        // A swing at zero offset shows a timing under 0.02 in magnitude and scores six. The six
        // triggers `board_6`, fireworks and the six commentary.
        game.playBall(0);
        Assert.True(Mathf.Abs(float.Parse(game.text("timing"))) < 0.02f);
        Assert.True(game.isShown("hit_effect"));
        Assert.Equal(6, gameManager.userTeamStatus.runsScored);
        Assert.True(game.isShown("board_6"));
        Assert.True(game.isShown("fireworks_6"));
        Assert.True(gameManager._commentary.sixCommentary.isPlaying);
        // The score and overs text are checked only after the board finishes. "6/0" is runs over
        // wickets, and "0.1" is overs then balls.
        game.waitUntilBoardDone();
        Assert.Equal("6/0", game.text("score"));
        Assert.Equal("0.1", game.text("overs"));

        // Before the next delivery, the test waits until the wickets object's animator reports
        // `anim_id` 1.
        game.waitUntil(() => gameManager.wickets.GetComponent<Animator>().GetInteger("anim_id") == 1);
        game.playBall(null);
        Assert.True(game.isShown("board_7"));
        Assert.Equal(1, gameManager.userTeamStatus.wicketsFallen);
        game.waitUntil(() => game.isShown("batsman_selection"));
        game.click("batsman_3");

        // Balls two to five are each hit for one run. The over reads "6 W 1 1 1 1", which gives 6
        // + 4 = 10 runs for one wicket and a completed "1.0" overs.
        for (int ball = 2; ball < 6; ball++)
        {
            game.hitTo(-2, -0.99f);
        }
        Assert.True(game.isShown("end_of_over"));
        Assert.Equal("6 W 1 1 1 1", game.text("over_balls"));
        Assert.Equal("10/1", game.text("score"));
        Assert.Equal("1.0", game.text("overs"));
        game.click("over_continue");
        // Continuing past the end-of-over panel clears the ball-by-ball list for the new over.
        Assert.Empty(gameManager.getBallByBallStatus());
        game.waitUntil(() => gameManager.ball.enabled);
    }

    [Fact]
    public void aReachedTargetWinsAndTheTournamentMovesToTheUsersNextMatch()
    {
        Game game = startMatch();
        TournamentManager tournament = game.tournament;
        int match = tournament.getCurrentMatchIndex();
        // With a target of 6, the single six from `hitTo(3.99f, 2)` wins the match.
        game.gameManager.userTeamStatus.targetScore = 6;
        game.hitTo(3.99f, 2);
        Assert.True(game.isShown("match_won"));
        Assert.False(game.isShown("match_lost"));
        // The win is stored at the index of the match just played. The current index then moves to
        // the user's next fixture, and the winner count matching that index shows that every
        // earlier match has a result.
        Assert.Equal(tournament.getUserSelectedTeam(), tournament.getTournamentMatchWinners()[match]);
        TournamentManager.MatchSchedule next = tournament.getTournamentSchedule()[tournament.getCurrentMatchIndex()];
        Assert.Contains(tournament.getUserSelectedTeam(), new[] { next.team1, next.team2 });
        Assert.Equal(tournament.getCurrentMatchIndex(), tournament.getTournamentMatchWinners().Count);
        game.click("result_continue");
        Assert.True(game.isShown("fixtures"));
    }

    [Fact]
    public void runningOutOfBallsOrWicketsLosesAndRecordsTheOpponentsWin()
    {
        Game game = startMatch();
        TournamentManager tournament = game.tournament;
        int match = tournament.getCurrentMatchIndex();
        TournamentManager.TournamentTeamIds opponent = tournament.getOpponentTeam();
        // With one ball left, a single run that does not reach the target ends the match as a
        // loss.
        game.gameManager.userTeamStatus.remainingBalls = 1;
        game.hitTo(-2, -0.99f);
        Assert.True(game.isShown("match_lost"));
        Assert.Equal(opponent, tournament.getTournamentMatchWinners()[match]);
        game.click("result_continue");
        // The fixtures row is the active "row" whose first child shows the match index as text.
        // Its third child holds the result line.
        GameObject row = Engine.sceneObjects().Find(go => go.name == "row" && go.activeInHierarchy && go.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text == "" + match);
        Assert.Equal(opponent + " Won The Match", row.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);

        game.click("play");
        match = tournament.getCurrentMatchIndex();
        opponent = tournament.getOpponentTeam();
        game.skipSummary();
        // Nine wickets are already down, so the missed ball's wicket is the tenth and ends the
        // innings.
        game.gameManager.userTeamStatus.wicketsFallen = 9;
        game.playBall(null);
        game.waitUntilBoardDone();
        Assert.True(game.isShown("match_lost"));
        Assert.Equal(opponent, tournament.getTournamentMatchWinners()[match]);
    }

    [Fact]
    public void aWinOnTheLastBallCountsBeforeTheLoss()
    {
        Game game = startMatch();
        game.gameManager.userTeamStatus.remainingBalls = 1;
        // The last ball scores the one run needed, and the match is a win even though no balls
        // remain.
        game.gameManager.userTeamStatus.targetScore = 1;
        game.hitTo(-2, -0.99f);
        Assert.True(game.isShown("match_won"));
        Assert.Equal(GameManager.MatchStatus.MATCH_STATUS_USER_WON, game.gameManager.userTeamStatus.matchStatus);
    }

    /// <summary>
    /// Offsets of ±0.09 seconds hit and ±0.11 miss, so the window is under a tenth of a second
    /// either side. A miss costs exactly one wicket and no runs.
    /// </summary>
    [Theory]
    [InlineData(0.09f, true)]
    [InlineData(-0.09f, true)]
    [InlineData(0.11f, false)]
    [InlineData(-0.11f, false)]
    public void onlyASwingWithinATenthOfASecondHits(float timing, bool hits)
    {
        Game game = startMatch();
        game.playBall(timing);
        Assert.Equal(hits ? 0 : 1, game.gameManager.userTeamStatus.wicketsFallen);
        Assert.Equal(hits, game.gameManager.userTeamStatus.runsScored > 0);
    }

    [Fact]
    public void spaceSwingsLikeATap()
    {
        Game game = startMatch();
        Ball ball = game.gameManager.ball;
        game.waitUntil(() => ball.enabled);
        // The space key is sent at the moment the ball's update time plus the batsman's perfect
        // time reaches `ballReachTimeToBatsman`, which is the instant of a perfect swing.
        game.waitUntil(() => ball.getUpdateTime() + game.gameManager.batsman.getPerfectTime() >= game.gameManager.ballReachTimeToBatsman);
        game.host.execute("space");
        game.waitUntil(() => !ball.enabled);
        Assert.Equal(0, game.gameManager.userTeamStatus.wicketsFallen);
    }

    /// <summary>
    /// At x 3.99, the height y decides the runs: 2 gives six, 0.8 gives four and -0.5 gives three.
    /// A ball kept low at y -0.99 is judged by x instead: 1 gives two runs and -2 gives one.
    /// </summary>
    [Theory]
    [InlineData(3.99f, 2f, 6)]
    [InlineData(3.99f, 0.8f, 4)]
    [InlineData(3.99f, -0.5f, 3)]
    [InlineData(1f, -0.99f, 2)]
    [InlineData(-2f, -0.99f, 1)]
    public void theBallsHeightAtTheBoundaryOrItsLandingGivesTheRuns(float x, float y, int runs)
    {
        Game game = startMatch();
        game.hitTo(x, y);
        Assert.Equal(new List<int> { runs }, game.gameManager.getBallByBallStatus());
    }

    [Fact]
    public void oddRunsAndTheOversEndSwapTheStrike()
    {
        Game game = startMatch();
        string opener = game.text("striker");
        game.hitTo(1f, -0.99f);
        Assert.Equal(opener, game.text("striker"));
        game.hitTo(3.99f, -0.5f);
        Assert.Equal(opener, game.text("non_striker"));
        game.hitTo(-2f, -0.99f);
        Assert.Equal(opener, game.text("striker"));
        for (int ball = 3; ball < 6; ball++)
        {
            game.hitTo(1f, -0.99f);
        }
        Assert.Equal(opener, game.text("non_striker"));
    }
}
