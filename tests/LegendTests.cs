/*
 * Plays the legend mode end to end through Game, which drives the scene with clicks, taps and
 * frames over a new save folder in each test. Wins are forced by hitting to the same spot until
 * the result screen shows, and losses by leaving a ball alone. restart then reloads the saves to
 * check that the score, wins, unlocks and achievements reached the file. Two tests set saved
 * fields or the match status directly to check how a chase is set up.
 */
using UnityEngine;
using Xunit;
using Team = TournamentManager.TournamentTeamIds;

public class LegendTests
{
    static void startLegend(Game game)
    {
        game.click("legend");
        game.skipSummary();
    }

    static void winLegend(Game game)
    {
        startLegend(game);
        while (!game.isShown("match_result"))
        {
            // The first hit to this spot unlocks First Six in the first test, so each such hit
            // scores six.
            game.hitTo(3.99f, 2);
        }
        Assert.True(game.isShown("match_won"));
        game.click("result_continue");
    }

    [Fact]
    public void aLegendChaseIsWonSavedAndUnlocksAnAchievement()
    {
        Game game = new Game();
        game.click("info");
        game.click("legend");
        GameManager gameManager = game.gameManager;
        Team opponent = System.Enum.Parse<Team>(gameManager.getOpponentTeamName());
        Assert.InRange(opponent, Team.CANADA, Team.CANADA + 3);
        Assert.Equal("YOUR_TEAM Vs " + opponent, game.text("summary_title"));
        int ballsLeft = gameManager.userTeamStatus.remainingBalls;
        // Runs still needed equal balls left, so the chase asks for one run a ball.
        Assert.Equal(ballsLeft, gameManager.userTeamStatus.targetScore - gameManager.userTeamStatus.runsScored);
        game.skipSummary();
        Assert.False(game.isShown("batsman_selection"));
        Assert.Equal(GameManager.GameState.GAME_STATE_BOWLING, gameManager.getGameState());

        game.hitTo(3.99f, 2);
        Assert.Equal("Achievement Unlocked: First Six", game.text("achievement"));
        while (!game.isShown("match_result"))
        {
            game.hitTo(3.99f, 2);
        }
        Assert.True(game.isShown("match_won"));
        game.click("result_continue");
        Assert.True(game.isShown("home"));

        // The new scene reads the same save folder, so these values prove they were written to
        // disk, not only held in memory.
        game.restart();
        Assert.Equal(1, game.userGameData.userPlayableScore);
        Assert.Equal(1, game.userGameData.legendWins);
        Assert.Contains("First Six", game.userGameData.achievementsUnlocked);
        Assert.Contains("First Legend Win", game.userGameData.achievementsUnlocked);
    }

    [Fact]
    public void aChaseInProgressStartsFromTheSavedBattingPlace()
    {
        Game game = new Game();
        game.userGameData.userBattingPlace = 8;
        game.gameManager.setMatchStatus(60, 30, 250);
        GameManager.TeamStatus chase = game.gameManager.getUserTeamStatus();
        // As the asserts show, 60 balls left of 300 gives 240 played, and a target of 250 + 1 =
        // 251 minus the 30 still needed gives 221 runs. The wickets fallen equal the batting place
        // of 8.
        Assert.Equal((240, 60, 221, 251, 8), (chase.ballsPlayed, chase.remainingBalls, chase.runsScored, chase.targetScore, chase.wicketsFallen));
        game.userGameData.userBattingPlace = 10;
        game.gameManager.setMatchStatus(60, 30, 250);
        // Place 10 still leaves one wicket to bat with, because wickets fallen stop at 9.
        Assert.Equal(9, game.gameManager.getUserTeamStatus().wicketsFallen);
    }

    [Fact]
    public void theThirdWinUnlocksAnOpponentUpToSixteenAndEveryTenWinsRaiseTheBattingPlace()
    {
        Game game = new Game();
        game.click("info");
        game.userGameData.userPlayableScore = 18;
        winLegend(game);
        winLegend(game);
        // Starting at 18, two wins reach a score of 20 and batting place 8, while the opponents
        // stay at 4.
        Assert.Equal((4, 20, 8), (game.userGameData.opponentsUnlocked, game.userGameData.userPlayableScore, game.userGameData.userBattingPlace));
        winLegend(game);
        Assert.Equal(5, game.userGameData.opponentsUnlocked);
        game.restart();
        Assert.Equal((5, 8), (game.userGameData.opponentsUnlocked, game.userGameData.userBattingPlace));

        // With all 16 unlocked, three more wins check that the count stops there.
        game.userGameData.opponentsUnlocked = 16;
        for (int win = 0; win < 3; win++)
        {
            winLegend(game);
        }
        Assert.Equal(16, game.userGameData.opponentsUnlocked);
    }

    [Fact]
    public void theLegendOutWithWicketsLeftAutoPlaysTheRestToAResult()
    {
        Game game = new Game();
        game.userGameData.userBattingPlace = 8;
        startLegend(game);
        // Place 8 starts the chase with 8 down, so the ball left alone costs the ninth wicket
        // without ending the innings.
        Assert.Equal(8, game.gameManager.userTeamStatus.wicketsFallen);
        game.playBall(null);
        game.waitUntil(() => game.isShown("auto_play"));
        Assert.Equal(GameManager.GameState.GAME_STATE_AUTOPLAY_USERINNINGS, game.gameManager.getGameState());
        Assert.StartsWith(game.gameManager.userTeamStatus.runsScored + "/9", game.text("auto_play_score"));
        game.waitUntil(() => game.isShown("match_result"));
        Assert.False(game.isShown("auto_play"));
        Assert.Equal(GameManager.GameState.GAME_STATE_IDLE, game.gameManager.getGameState());
    }

    [Fact]
    public void theLastWicketLosesTheChase()
    {
        Game game = new Game();
        startLegend(game);
        // At the default place of 10 the chase starts 9 down, so this lost wicket ends it.
        game.playBall(null);
        game.waitUntil(() => game.isShown("match_result"));
        Assert.True(game.isShown("match_lost"));
        // A loss adds nothing to userPlayableScore.
        Assert.Equal(0, game.userGameData.userPlayableScore);
        game.click("result_continue");
        Assert.True(game.isShown("home"));
    }
}
