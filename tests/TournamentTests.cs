/*
 * These tests cover the tournament flow: team selection, fixture paging, resuming a saved
 * tournament, and the knockout pairings of each format. Whole tournaments are played quickly by
 * calling `setUserMatchWinner` directly instead of playing balls. `leaveMatch` returns home from a
 * started match so the menu shows the saved tournament. `standings` rebuilds the league table from
 * the recorded winners. `assertMatch` then checks each knockout fixture against it.
 * `withAllTournamentsOpen` saves a completed count and restarts so that every tournament button
 * can be clicked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Team = TournamentManager.TournamentTeamIds;

public class TournamentTests
{
    /// <summary>
    /// Info is tapped so its panel stays hidden. Four completed tournaments are saved before the
    /// restart, which opens buttons 1 to 5.
    /// </summary>
    static Game withAllTournamentsOpen()
    {
        Game game = new Game();
        game.click("info");
        game.userGameData.tournamentsCompleted = 4;
        game.gameManager._rmsManager.SaveData();
        game.restart();
        return game;
    }

    /// <summary>
    /// Returns the texts of active objects with the given name, in the order `sceneObjects` lists
    /// them.
    /// </summary>
    static List<string> shown(string name)
    {
        return Engine.sceneObjects().Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<UnityEngine.UI.Text>().text).ToList();
    }

    static void winUsersMatches(TournamentManager tournament)
    {
        while (!tournament.getIsTournamentCompleted())
        {
            // Each call records a user win in the current match, passing the four numbers through
            // unchanged. The loop ends once the tournament reports completion.
            tournament.setUserMatchWinner(true, 160, 110, 150, 120);
        }
    }

    /// <summary>
    /// From the summary, the helper picks batsman 1, pauses and confirms the exit, which leaves a
    /// tournament in progress and returns to the home screen.
    /// </summary>
    static void leaveMatch(Game game)
    {
        game.waitUntil(() => game.scene.buttons["summary"].isClickable());
        game.click("summary");
        game.click("batsman_1");
        game.click("pause");
        game.click("yes");
    }

    [Fact]
    public void aTournamentButtonOpensTeamSelectionOrResumesASavedTournament()
    {
        Game game = new Game();
        game.click("ipl_btn_1");
        Assert.True(game.isShown("team_selection"));
        Assert.Equal(32, game.tournament.getTournamentSchedule().Count);
        game.click("team_play");
        leaveMatch(game);

        // Once a tournament has started, its button opens the fixtures instead of team selection.
        game.click("ipl_btn_1");
        Assert.False(game.isShown("team_selection"));
        Assert.True(game.isShown("fixtures"));
    }

    [Fact]
    public void teamSelectionFillsTheSlotsPicksATeamAndPlaysUpToItsFirstMatch()
    {
        Game game = new Game();
        game.click("ipl_btn_1");
        // Slot 1 shows the "bangalore" sprite, and this format fills eight slots, so `team_9` is
        // hidden.
        Assert.Equal("bangalore", game.scene.buttons["team_1"].gameObject.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(game.isShown("team_8"));
        Assert.False(game.isShown("team_9"));
        game.click("team_3");
        Assert.Equal(game.scene.buttons["team_3"].gameObject.transform.position, Engine.sceneObjects().Find(go => go.name == "selection_indicator").transform.position);
        Assert.Equal(Team.DELHI, game.tournament.getUserSelectedTeam());
        game.click("team_back");
        Assert.True(game.isShown("home"));

        game.click("ipl_btn_1");
        game.click("team_7");
        game.click("team_play");
        TournamentManager tournament = game.tournament;
        // Matches before the user's first fixture already have winners, one each. None of them
        // involves the chosen team, `PUNJAB` from slot 7.
        int first = tournament.getCurrentMatchIndex();
        Assert.True(first > 0);
        Assert.Equal(first, tournament.getTournamentMatchWinners().Count);
        Assert.All(tournament.getTournamentSchedule().Take(first), match => Assert.DoesNotContain(Team.PUNJAB, new[] { match.team1, match.team2 }));
        Assert.Equal("PUNJAB Vs " + tournament.getOpponentTeam(), game.text("summary_title"));
    }

    [Fact]
    public void theTournamentMenuPagesFixturesPlaysOnAndEndsWithTheWinnerAndTheNextUnlocked()
    {
        Game game = new Game();
        game.click("info");
        game.click("ipl_btn_1");
        game.click("team_play");
        leaveMatch(game);
        game.click("ipl_btn_1");
        TournamentManager tournament = game.tournament;
        int current = tournament.getCurrentMatchIndex();
        List<string> page = shown("teams");
        // The fixtures show six per page. Six right clicks bring back the same page. One left
        // click from the first page shows a page of two undecided knockout fixtures, consistent
        // with 32 matches filling five full pages and a last page of two.
        Assert.Equal(6, page.Count);
        Assert.Contains(tournament.getTournamentSchedule()[current].team1 + " vs " + tournament.getTournamentSchedule()[current].team2, page);
        for (int i = 0; i < 6; i++)
        {
            game.click("fixtures_right");
        }
        Assert.Equal(page, shown("teams"));
        // The current match index is under 6, so the first page must contain the current fixture.
        Assert.Equal(0, current / 6);
        game.click("fixtures_left");
        Assert.Equal(new List<string> { "TBD vs TBD", "TBD vs TBD" }, shown("teams"));
        game.click("fixtures_right");

        // A win recorded outside play shows up as a result line in the menu.
        tournament.setUserMatchWinner(true, 160, 110, 150, 120);
        game.click("home");
        game.click("ipl_btn_1");
        Assert.Contains(tournament.getUserSelectedTeam() + " Won The Match", shown("result"));
        game.click("play");
        Assert.True(game.isShown("summary_panel"));
        leaveMatch(game);

        game.click("ipl_btn_1");
        game.click("fixtures_left");
        winUsersMatches(tournament);
        game.click("home");
        game.click("ipl_btn_1");
        Assert.Equal(tournament.getUserSelectedTeam().ToString(), game.text("winner"));
        Assert.True(game.isShown("tournament_won"));
        Assert.False(game.isShown("fixtures"));
        // Next, after winning the first tournament, makes `ipl_btn_2` playable. The restart then
        // reads back one completed tournament.
        game.click("next");
        game.click("ipl_btn_2");
        game.click("team_play");
        Assert.True(game.isShown("summary_panel"));
        leaveMatch(game);
        game.click("ipl_btn_2");
        Assert.True(game.isShown("fixtures"));
        game.restart();
        Assert.Equal(1, game.userGameData.tournamentsCompleted);

        game.click("ipl_btn_1");
        // Retry restarts the same tournament from team selection at match 0. `new_tournament` also
        // clears all recorded winners.
        game.click("retry");
        Assert.True(game.isShown("team_selection"));
        Assert.Equal(0, game.tournament.getCurrentMatchIndex());
        game.click("team_play");
        leaveMatch(game);
        game.click("ipl_btn_1");
        game.click("new_tournament");
        Assert.True(game.isShown("team_selection"));
        Assert.Empty(game.tournament.getTournamentMatchWinners());
    }

    /// <summary>
    /// The group's teams ordered by league points, two a win; ties keep the file's order.
    /// </summary>
    static List<Team> standings(TournamentManager tournament, int group)
    {
        List<Team> teams = tournament.tournamentGroupTeams[group];
        // Only the first `totalLeagueMatches` winners count, so knockout results never change the
        // standings.
        List<Team> winners = tournament.getTournamentMatchWinners().Take(tournament.totalLeagueMatches).ToList();
        return teams.OrderByDescending(team => winners.Count(winner => winner == team)).ToList();
    }

    static void assertMatch(TournamentManager tournament, int index, Team team1, Team team2)
    {
        TournamentManager.MatchSchedule match = tournament.getTournamentSchedule()[index];
        // The teams are compared as an ordered pair, so a fixture with its teams swapped fails.
        Assert.Equal((team1, team2), (match.team1, match.team2));
    }

    [Theory]
    [InlineData(1, "team_1")]
    [InlineData(2, "team_6")]
    [InlineData(3, "team_1")]
    [InlineData(4, "team_1")]
    [InlineData(5, "team_1")]
    public void eachFormatPairsTheKnockoutsByStandingsAndTheFinalsWinnerWins(int ipl, string team)
    {
        Game game = withAllTournamentsOpen();
        game.click("ipl_btn_" + ipl);
        game.click(team);
        game.click("team_play");
        TournamentManager tournament = game.tournament;
        winUsersMatches(tournament);

        int league = tournament.totalLeagueMatches;
        List<Team> winners = tournament.getTournamentMatchWinners();
        List<Team> first = standings(tournament, 0);
        List<Team> second = tournament.totalTournamentGroups == 2 ? standings(tournament, 1) : null;
        if (ipl == 1)
        {
            // In the first format, the top two meet and third meets fourth. The loser of the
            // top-two match then plays the winner of third against fourth, and the final pairs the
            // top-two winner with that match's winner.
            assertMatch(tournament, league, first[0], first[1]);
            assertMatch(tournament, league + 1, first[2], first[3]);
            Team qualifierLoser = winners[league] == first[0] ? first[1] : first[0];
            assertMatch(tournament, league + 2, qualifierLoser, winners[league + 1]);
            assertMatch(tournament, league + 3, winners[league], winners[league + 2]);
        }
        else if (ipl == 2)
        {
            // The two groups cross over: first of group one meets second of group two, and first
            // of group two meets second of group one. The winners meet in the final.
            assertMatch(tournament, league, first[0], second[1]);
            assertMatch(tournament, league + 1, second[0], first[1]);
            assertMatch(tournament, league + 2, winners[league], winners[league + 1]);
        }
        else if (ipl == 3)
        {
            assertMatch(tournament, league, first[0], first[3]);
            assertMatch(tournament, league + 1, first[1], first[2]);
            assertMatch(tournament, league + 2, winners[league], winners[league + 1]);
        }
        else if (ipl == 4)
        {
            // The quarter-finals pair first[i] with second[3 − i], so i = 0 gives first[0] against
            // second[3]. The semi-finals pair quarter-finals one with four and two with three, and
            // their winners meet in the final.
            for (int i = 0; i < 4; i++)
            {
                assertMatch(tournament, league + i, first[i], second[3 - i]);
            }
            assertMatch(tournament, league + 4, winners[league], winners[league + 3]);
            assertMatch(tournament, league + 5, winners[league + 1], winners[league + 2]);
            assertMatch(tournament, league + 6, winners[league + 4], winners[league + 5]);
        }
        else
        {
            assertMatch(tournament, league, first[0], first[1]);
        }
        // Every scheduled match has a winner, and the user, who won every match, is the tournament
        // winner.
        Assert.Equal(tournament.getTournamentSchedule().Count, winners.Count);
        Assert.Equal(tournament.getUserSelectedTeam(), tournament.getTournamentWinner());
    }

    [Fact]
    public void aLostMatchIsTheOpponentsWinAndCostsTheUserTheTournament()
    {
        Game game = withAllTournamentsOpen();
        game.click("ipl_btn_5");
        game.click("team_play");
        leaveMatch(game);
        TournamentManager tournament = game.tournament;
        while (!tournament.getIsTournamentCompleted())
        {
            Team opponent = tournament.getOpponentTeam();
            int match = tournament.getCurrentMatchIndex();
            // Each lost match is recorded as the opponent's win at that match's index.
            tournament.setUserMatchWinner(false, 150, 120, 140, 120);
            Assert.Equal(opponent, tournament.getTournamentMatchWinners()[match]);
        }
        Assert.NotEqual(tournament.getUserSelectedTeam(), tournament.getTournamentWinner());
        game.click("ipl_btn_5");
        Assert.True(game.isShown("tournament_lost"));
    }

    [Fact]
    public void aSavedTournamentResumesAfterARestartWithItsKnockoutsRebuilt()
    {
        Game game = withAllTournamentsOpen();
        game.click("ipl_btn_4");
        game.click("team_play");
        TournamentManager tournament = game.tournament;
        bool first = true;
        // The loop stops once the index reaches `totalLeagueMatches` + 4, which means all four
        // quarter-finals of the fourth format have been played.
        while (tournament.getCurrentMatchIndex() < tournament.totalLeagueMatches + 4)
        {
            // The user wins its first league match and the quarter-final and loses the rest: the
            // knockout adds no league points, so the standings rebuild the same quarter-finals.
            tournament.setUserMatchWinner(first || tournament.getCurrentMatchIndex() >= tournament.totalLeagueMatches, 160, 110, 150, 120);
            first = false;
        }
        // The schedule and winners are copied with `ToList`, so the checks after the restart
        // compare against values taken before it.
        List<TournamentManager.MatchSchedule> schedule = tournament.getTournamentSchedule().ToList();
        List<Team> winners = tournament.getTournamentMatchWinners().ToList();
        int current = tournament.getCurrentMatchIndex();

        game.restart();
        game.click("ipl_btn_4");
        tournament = game.tournament;
        Assert.True(game.isShown("fixtures"));
        Assert.Equal(current, tournament.getCurrentMatchIndex());
        Assert.Equal(winners, tournament.getTournamentMatchWinners());
        // After the restart, the schedule, winners and current index equal the copies, which means
        // the knockout fixtures are rebuilt with the same pairings.
        Assert.Equal(schedule, tournament.getTournamentSchedule());
        game.click("play");
        Assert.Equal(tournament.getUserSelectedTeam() + " Vs " + tournament.getOpponentTeam(), game.text("summary_title"));
    }
}
