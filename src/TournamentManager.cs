/*
 * Runs a cricket tournament from an XML fixture file: fixtures without the user's team get random
 * results, and play stops at each fixture the user's team plays. Results go into per-team
 * standings, for league fixtures only, and into a winners list whose entry i is the winner of
 * fixture i. After each fixture, currentMatchIndex is checked against the stage boundaries, and
 * the matching hook writes the next knockout fixtures from group rankings or earlier winners.
 * makeTournamentSchedule must run first; then startTournament, or resumeTournament after
 * loadTournamentRms, plays on, and setUserMatchWinner reports each user result.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Random = UnityEngine.Random;

public class TournamentManager : MonoBehaviour
{
    public enum TournamentTeamIds{
	    BANGALORE,
	    CHENNAI,
	    DELHI,
        GUJARATH,
	    HYDERABAD,
	    KOLKATA,
	    MUMBAI,
	    PUNE,
	    PUNJAB,
	    RAJASTHAN,
	    QUALIFIER_1,
	    QUALIFIER_2,
	    TBD,
        CANADA,
	    IRELAND,
	    NETHERLANDS,
	    AFGHANISTHAN,
	    KENYA,
	    ZIMBABWE,
	    WEST_INDIES,
	    PAKISTAN,
	    BANGLADESH,
	    SRILANKA,
	    ENGLAND,
        INDIA,
	    NEWZEALAND,
	    SOUTH_AFRICA,
	    AUSTRALIA,
	    YOUR_TEAM,
	    KOCHI
    };

    public struct CricketTeam
    {
        public TournamentTeamIds teamId;
        public string teamName;
    }

    public struct MatchSchedule
    {
        public TournamentTeamIds team1;
        public TournamentTeamIds team2;
    }

    /// <summary>
    /// Running totals for one team, serializable so that lists of it can be stored in
    /// TournamentRMSData; only points decides the group order.
    /// </summary>
    [System.Serializable]
    struct TournamentStandings
    {
        public int points;
        public int matchesWon;
        public int matchesLose;
        public int runsScored;
        public int ballsPlayed;
        public int ballsBowled;
        public int runsGiven;
        public int matchesPlayed;
    }

    /// <summary>
    /// Chooses the knockout layout: DIRECT_FINAL puts the top two of the first group straight into
    /// the final, SEMI_FINAL plays two semi-finals, SEMI_FINAL_ELIMINATOR sends the winner of first
    /// against second to the final and gives the loser a second chance, and QUARTER_FINAL crosses
    /// two groups into four quarter-finals.
    /// </summary>
    enum TournamentType
    {
        DIRECT_FINAL,
        SEMI_FINAL,
        SEMI_FINAL_ELIMINATOR,
        QUARTER_FINAL,
    }

    /// <summary>
    /// Parallel to tournamentParticipantIds: entry n holds the standings of participant n, and
    /// getTeamIndex results index it.
    /// </summary>
    List<TournamentStandings> tournamentStatistics;
    List<TournamentStandings> qualifierStatistics;

    bool isTournamentCompleted;
    int tournamentOvers;

    int totalQuarterFinalMatches;

    TournamentType currentTournamentType;
    TournamentRMSData currentTournamentRms;
    public List<TournamentTeamIds> tournamentParticipantIds;
    public List<MatchSchedule> tournamentSchedule;
    /// <summary>
    /// One list per group holding team ids in file order; every group gets the same size,
    /// teamTotalSize / totalTournamentGroups.
    /// </summary>
    public List<List<TournamentTeamIds>> tournamentGroupTeams;
    public List<List<TournamentTeamIds>> qualifierGroupTeams;
    /// <summary>
    /// Per group, the group-local positions of its teams, best first; adding the sizes of earlier
    /// groups turns a position into a participant index. Example: with groups of four, position 2
    /// of the second group is participant 6.
    /// </summary>
    public List<List<int>> tournamentRankings;
    public List<List<int>> qualifierRankings;
    /// <summary>
    /// Every played or simulated fixture appends one winner before currentMatchIndex advances,
    /// which keeps entry i matched to fixture i; the stage hooks read earlier results by fixture
    /// number this way.
    /// </summary>
    public List<TournamentTeamIds> tournamentMatchWinners;
    public List<TournamentTeamIds> qualifierParticipantIds;
    public int currentMatchIndex;
    public int totalTournamentGroups;
    public int totalQualifierGroups ;
    public int totalTournamentMatches;
    public int totalLeagueMatches;

    int eliminatorMatches;
    int totalQualifierMatches;

    /// <summary>
    /// Snapshot written by saveTournamentRms. It holds results and standings but not the schedule,
    /// participants or groups, so makeTournamentSchedule must rebuild those from the same file
    /// before resumeTournament uses it.
    /// </summary>
    [Serializable]
    class TournamentRMSData
    {
        public bool isAvailable;
        public TournamentTeamIds userTeamId;
        public int currentMatchIndex;
        public List<TournamentTeamIds> tournamentMatchWinners;
        public List<TournamentStandings> tournamentStatistics;
        public int tournamentOvers;
        public bool isTournamentCompleted;
        public List<TournamentStandings> qualifierStatistics;
    }

    string tournamentRmsFile;

    /// <summary>
    /// Builds all tournament state from the resource data/ipl_data/&lt;tournamentScheduleFile&gt;:
    /// the first child node lists teams and carries the group count, and the second lists fixtures
    /// and carries the stage attributes. Progress resets and a fresh save object replaces any
    /// earlier one.
    /// </summary>
    public void makeTournamentSchedule(string tournamentScheduleFile)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // When the resource is missing, Resources.Load returns null, and reading .text then throws
        // NullReferenceException.
        TextAsset textAsset = (TextAsset)Resources.Load("data/ipl_data/" + tournamentScheduleFile);
        xmlDoc.LoadXml(textAsset.text);

        // Item(1) is the document's second child, which is the root element when the file opens
        // with an XML declaration.
        XmlNodeList rootNode = xmlDoc.ChildNodes.Item(1).ChildNodes;

        XmlNodeList teamsNodeList = rootNode[0].ChildNodes;
        XmlNodeList matchesNodeList = rootNode[1].ChildNodes;

        // The file's TournamentType attribute sets the type, and parsing ignores case.
        currentTournamentType = (TournamentType)Enum.Parse(typeof(TournamentType), rootNode[1].Attributes["TournamentType"].Value, true);
        tournamentOvers = 20;
        currentMatchIndex = 0;
        isTournamentCompleted = false;

        currentTournamentRms = new TournamentRMSData();
        currentTournamentRms.qualifierStatistics = new List<TournamentStandings>();
        currentTournamentRms.tournamentMatchWinners = new List<TournamentTeamIds>();
        currentTournamentRms.tournamentStatistics = new List<TournamentStandings>();

        // The save key comes from the schedule file name, so each schedule keeps its own save, and
        // loadTournamentRms must run after this method.
        tournamentRmsFile = "tournament_ipl_" + tournamentScheduleFile;

        tournamentParticipantIds = new List<TournamentTeamIds>();
        tournamentGroupTeams = new List<List<TournamentTeamIds>>();
        tournamentMatchWinners = new List<TournamentTeamIds>();

        qualifierGroupTeams = new List<List<TournamentTeamIds>>();
        qualifierParticipantIds = new List<TournamentTeamIds>();

        tournamentStatistics = new List<TournamentStandings>();
        qualifierStatistics = new List<TournamentStandings>();

        // The stage hooks compute schedule slots from these counts, so the file must list at least
        // TotalMatches fixtures; a missing attribute throws NullReferenceException, and a
        // non-number throws FormatException.
        totalLeagueMatches = int.Parse(rootNode[1].Attributes["LeagueMatches"].Value);
        totalTournamentMatches = int.Parse(rootNode[1].Attributes["TotalMatches"].Value);

        eliminatorMatches = 2;
        totalQuarterFinalMatches = 4;

        // A group count of 0 makes the division below throw DivideByZeroException on the first
        // team.
        totalTournamentGroups = int.Parse(rootNode[0].Attributes["Grouops"].Value);
        int teamTotalSize = teamsNodeList.Count;
        int count = 0;
        List<TournamentTeamIds> localTournamentTeams = new List<TournamentTeamIds>();
        List<int> localRankingList = new List<int>();
        tournamentRankings = new List<List<int>>();
        qualifierRankings = new List<List<int>>();

        // Teams are cut into consecutive groups in file order. Example: 8 teams and 2 groups give
        // groups of 4. If the count doesn't divide evenly, teams after the last full group join no
        // group but still get standings.
        for (int i = 0; i < teamTotalSize; i++)
        {
            localRankingList.Add(count);
            TournamentTeamIds teamId  = (TournamentTeamIds)Enum.Parse(typeof(TournamentTeamIds), teamsNodeList.Item(i).InnerText, true);
            localTournamentTeams.Add(teamId);
            tournamentParticipantIds.Add(teamId);
            count++;
            if (count == teamTotalSize / totalTournamentGroups)
            {
                tournamentRankings.Add(localRankingList);
                tournamentGroupTeams.Add(localTournamentTeams);
                localTournamentTeams = new List<TournamentTeamIds>();
                count = 0;
            }

            // Because the entry is a struct, each list receives its own copy of it.
            TournamentStandings stat = new TournamentStandings();
            stat.ballsBowled = 0;
            stat.ballsPlayed = 0;
            stat.matchesLose = 0;
            stat.matchesPlayed = 0;
            stat.matchesWon = 0;
            stat.points = 0;
            stat.runsGiven = 0;
            stat.runsScored = 0;

            tournamentStatistics.Add(stat);
            qualifierStatistics.Add(stat);
        }


        tournamentSchedule = new List<MatchSchedule>();

        // Every Match element becomes a fixture in order, knockout ones included, and the stage
        // hooks later overwrite their teams; a name that isn't a TournamentTeamIds value throws
        // ArgumentException.
        foreach (XmlNode match in matchesNodeList)
        {
            MatchSchedule schedule = new MatchSchedule();
            schedule.team1 = (TournamentTeamIds)Enum.Parse(typeof(TournamentTeamIds), match.SelectSingleNode("Team1").InnerText, true);
            schedule.team2 = (TournamentTeamIds)Enum.Parse(typeof(TournamentTeamIds), match.SelectSingleNode("Team2").InnerText, true);
            tournamentSchedule.Add(schedule);
        }
    }

    public List<MatchSchedule> getTournamentSchedule()
    {
        return tournamentSchedule;
    }

    public void saveData()
    {
        RmsManager.SaveData("testdata", currentTournamentRms);
    }

    /// <summary>
    /// Simulates fixtures from currentMatchIndex until one involves userSelectedTeam, which sets
    /// opponentTeam and stops without advancing, or until the final is done, then saves.
    /// userSelectedTeam holds the enum's first value until setUserTeam runs.
    /// </summary>
    public void startTournament()
    {
        bool shouldTournamentStart = true;

        do
        {
            if (tournamentSchedule[currentMatchIndex].team1 == userSelectedTeam)
            {
                shouldTournamentStart = false;
                opponentTeam = tournamentSchedule[currentMatchIndex].team2;
            }
            else if (tournamentSchedule[currentMatchIndex].team2 == userSelectedTeam)
            {
                shouldTournamentStart = false;
                opponentTeam = tournamentSchedule[currentMatchIndex].team1;
            }
            else
            {
                Debug.Log("currentMatchIndex = " + currentMatchIndex);
                // A fixture without the user's team gets its result recorded before the index
                // moves on, which keeps the winners aligned with the fixtures.
                TournamentTeamIds matchWinner = decideNonuserMatchWinner(tournamentSchedule[currentMatchIndex].team1, tournamentSchedule[currentMatchIndex].team2);
                tournamentMatchWinners.Add(matchWinner);
                updateGroupRankings();
                currentMatchIndex++;
                Debug.Log("currentMatchIndex = " + currentMatchIndex + " totalTournamentMatches = " + totalTournamentMatches);

                // These are independent ifs, so several hooks can fire on one index, and each hook
                // returns early for types it doesn't serve. Example under SEMI_FINAL_ELIMINATOR
                // with 56 league fixtures and 60 in all: index 56 builds fixtures 56 and 57, index
                // 58 fills the final's first team and fixture 58, index 59 fills the final's
                // second team, and index 60 ends the tournament.
                if (currentMatchIndex == totalQualifierMatches)
                {
                    onQualifierMatchesCompleted();
                }
                if (currentMatchIndex == totalQualifierMatches + totalLeagueMatches)
                {
                    onLeagueMatchesCompleted();
                }
                if (currentMatchIndex == totalQualifierMatches + totalLeagueMatches + eliminatorMatches)
                {
                    onEliminatorCompleted();
                }
                if (currentMatchIndex == totalQualifierMatches + totalLeagueMatches + totalQuarterFinalMatches)
                {
                    onQuarterFinalCompleted();
                }

                if (currentMatchIndex == totalTournamentMatches - 1)
                {
                    onSemifinalCompleted();
                }
                if (currentMatchIndex == totalTournamentMatches)
                {
                    onFinalCompleted();
                    shouldTournamentStart = false;
                }
            }
        } while (shouldTournamentStart);

        saveTournamentRms(true);
    }

    void onQualifierMatchesCompleted()
    {

    }

    /// <summary>
    /// Re-ranks on final league points and writes the first knockout fixtures, starting at index
    /// totalQualifierMatches + totalLeagueMatches. For teams of the second group, each pick adds
    /// the first group's size to the local rank.
    /// </summary>
    void onLeagueMatchesCompleted()
    {
        updateGroupRankings();

        switch (currentTournamentType)
        {
            case TournamentType.DIRECT_FINAL:
                tournamentSchedule[totalTournamentMatches - 1] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][0]],
                    team2 = tournamentParticipantIds[tournamentRankings[0][1]],
                };
                break;

            case TournamentType.SEMI_FINAL:
                // With two groups the semi-finals cross them, first of one group against second of
                // the other; with one group they are first against fourth and second against
                // third. Example: groups of four where the second group's top position is 2 set
                // participant 6 against the first group's runner-up.
                if (tournamentRankings.Count == 2)
                {
                    tournamentSchedule[totalQualifierMatches + totalLeagueMatches] = new MatchSchedule()
                    {
                        team1 = tournamentParticipantIds[tournamentRankings[0][0]],
                        team2 = tournamentParticipantIds[tournamentRankings[0].Count + tournamentRankings[1][1]],
                    };
                    tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 1] = new MatchSchedule()
                    {
                        team1 = tournamentParticipantIds[tournamentRankings[0].Count + tournamentRankings[1][0]],
                        team2 = tournamentParticipantIds[tournamentRankings[0][1]],
                    };
                }
                else
				{
                    tournamentSchedule[totalQualifierMatches + totalLeagueMatches] = new MatchSchedule()
                    {
                        team1 = tournamentParticipantIds[tournamentRankings[0][0]],
                        team2 = tournamentParticipantIds[tournamentRankings[0][3]],
                    };
                    tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 1] = new MatchSchedule()
                    {
                        team1 = tournamentParticipantIds[tournamentRankings[0][1]],
                        team2 = tournamentParticipantIds[tournamentRankings[0][2]],
                    };
                }
                break;

            case TournamentType.SEMI_FINAL_ELIMINATOR:
                // The first knockout slot pairs first and second, whose winner goes to the final;
                // the eliminator pairs third and fourth, and the later slot is rebuilt after it.
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][0]],
                    team2 = tournamentParticipantIds[tournamentRankings[0][1]],
                };
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 1] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][2]],
                    team2 = tournamentParticipantIds[tournamentRankings[0][3]],
                };
                break;

            // The first group's top four meet the second group's fourth through first. The last
            // two fixtures offset by tournamentRankings[1].Count, which equals the first group's
            // size because all groups are built the same size.
            case TournamentType.QUARTER_FINAL:
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][0]],
                    team2 = tournamentParticipantIds[tournamentRankings[0].Count + tournamentRankings[1][3]],
                };
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 1] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][1]],
                    team2 = tournamentParticipantIds[tournamentRankings[0].Count + tournamentRankings[1][2]],
                };
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 2] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][2]],
                    team2 = tournamentParticipantIds[tournamentRankings[1].Count + tournamentRankings[1][1]],
                };
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 3] = new MatchSchedule()
                {
                    team1 = tournamentParticipantIds[tournamentRankings[0][3]],
                    team2 = tournamentParticipantIds[tournamentRankings[1].Count + tournamentRankings[1][0]],
                };
                break;
        }

    }

    /// <summary>
    /// Only QUARTER_FINAL uses this. The two semi-finals follow the four quarter-finals: the first
    /// quarter-final's winner against the fourth's, and the second's against the third's.
    /// </summary>
    void onQuarterFinalCompleted()
    {
        if (currentTournamentType != TournamentType.QUARTER_FINAL)
        {
            return;
        }

        tournamentSchedule[totalQualifierMatches + totalLeagueMatches + totalQuarterFinalMatches] = new MatchSchedule()
        {
            team1 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches],
            team2 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches + totalQuarterFinalMatches - 1],
        };
        tournamentSchedule[totalQualifierMatches + totalLeagueMatches + totalQuarterFinalMatches + 1] = new MatchSchedule()
        {
            team1 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches + 1],
            team2 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches + 2],
        };
    }

    /// <summary>
    /// Only SEMI_FINAL_ELIMINATOR uses this, once the first two knockout fixtures are done. The
    /// winner of first against second goes into the final's first slot, and the loser of that
    /// fixture, found by checking whether the winner was its team1, meets the eliminator winner
    /// next.
    /// </summary>
    void onEliminatorCompleted()
    {
        if (currentTournamentType != TournamentType.SEMI_FINAL_ELIMINATOR)
        {
            return;
        }

        // MatchSchedule is a struct, so the fixture is copied out, changed and stored back;
        // changing only the copy would leave the list as it was.
        MatchSchedule finalSchedule = tournamentSchedule[totalTournamentMatches - 1];
        finalSchedule.team1 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches];
        tournamentSchedule[totalTournamentMatches - 1] = finalSchedule;

        if (tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches] == tournamentSchedule[totalQualifierMatches + totalLeagueMatches].team1)
        {
            tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 2] = new MatchSchedule()
            {
                team1 = tournamentSchedule[totalQualifierMatches + totalLeagueMatches].team2,
                team2 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches + 1],
            };
        }
        else

        {
            tournamentSchedule[totalQualifierMatches + totalLeagueMatches + 2] = new MatchSchedule()
            {
                team1 = tournamentSchedule[totalQualifierMatches + totalLeagueMatches].team1,
                team2 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches + 1],
            };
        }



    }

    /// <summary>
    /// Runs once the fixture before the final has finished, and fills the final from earlier
    /// winners; DIRECT_FINAL has no case, because its final was set after the league.
    /// </summary>
    void onSemifinalCompleted()
    {

        switch (currentTournamentType)
        {
            case TournamentType.SEMI_FINAL:
                int finalIndex = 2;
                tournamentSchedule[totalQualifierMatches + totalLeagueMatches + finalIndex] = new MatchSchedule()
                {
                    team1 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches],
                    team2 = tournamentMatchWinners[totalQualifierMatches + totalLeagueMatches + 1],
                };
                break;

            case TournamentType.SEMI_FINAL_ELIMINATOR:
                // The final's first team came from onEliminatorCompleted; its second is the winner
                // of the fixture just before the final.
                MatchSchedule finalSchedule = tournamentSchedule[totalTournamentMatches - 1];
                finalSchedule.team2 = tournamentMatchWinners[totalTournamentMatches - 2];
                tournamentSchedule[totalTournamentMatches - 1] = finalSchedule;
                break;

            case TournamentType.QUARTER_FINAL:
                // The semi-finals are the two fixtures before the final, so their winners sit at
                // total - 3 and total - 2.
                tournamentSchedule[totalTournamentMatches - 1] = new MatchSchedule()
                {
                    team1 = tournamentMatchWinners[totalTournamentMatches - 3],
                    team2 = tournamentMatchWinners[totalTournamentMatches - 2]
                };
                break;
        }
    }

    void onFinalCompleted()
    {
        TournamentTeamIds tournamentWinner = tournamentMatchWinners[tournamentSchedule.Count - 1];

        isTournamentCompleted = true;
        Debug.Log("tournamentWinner  = " + tournamentWinner);
    }

    public bool getIsTournamentCompleted()
    {
        return isTournamentCompleted;
    }

    /// <summary>
    /// Returns the newest recorded winner, which is the final's winner only once the tournament is
    /// completed; on an empty list it throws ArgumentOutOfRangeException.
    /// </summary>
    public TournamentTeamIds getTournamentWinner()
    {
        return tournamentMatchWinners[tournamentMatchWinners.Count - 1];
    }

    /// <summary>
    /// Rebuilds tournamentRankings by bubble-sorting each group on points, moving local positions
    /// along with their standings. Group i's standings start at i times the group size. Ties keep
    /// file order because only strictly fewer points swap. Example: points 2, 6, 4, 6 give the
    /// order 1, 3, 2, 0.
    /// </summary>
    void updateGroupRankings()
    {
        tournamentRankings.Clear();
        for (int i = 0; i < totalTournamentGroups; i++)
        {
            List<TournamentStandings> points = new List<TournamentStandings>();
            int count = tournamentGroupTeams[i].Count;
            List<int> ids = new List<int>();
            for (int j = 0; j < count; j++)
            {
                points.Add(tournamentStatistics[i * count + j]);
                ids.Add(j);
            }
            tournamentRankings.Add(ids);

            for (int j = 0; j < count; j++)
            {
                for (int k = 0; k < count - 1; k++)
                {
                    if (points[k].points < points[k + 1].points)
                    {
                        TournamentStandings swap = points[k + 1];
                        points[k + 1] = points[k];
                        points[k] = swap;

                        int swapId = tournamentRankings[i][k + 1];
                        tournamentRankings[i][k + 1] = tournamentRankings[i][k];
                        tournamentRankings[i][k] = swapId;
                    }
                }
            }
        }
    }

    private TournamentTeamIds userSelectedTeam, opponentTeam;

    /// <summary>
    /// Records the user's current fixture, credits standings only for league fixtures, advances and
    /// runs the stage hooks, then either completes the tournament or simulates on to the user's
    /// next fixture. startTournament must have stopped at a user fixture first, so that
    /// opponentTeam belongs to it.
    /// </summary>
    public void setUserMatchWinner(bool isUserWon, int winnerRuns, int winnerBalls, int loserRuns, int loserBalls)
    {
        TournamentTeamIds matchWinner, matchLoser;

        if (isUserWon == true)
        {
            matchWinner = userSelectedTeam;
            matchLoser = opponentTeam;
        }
        else
        {
            matchWinner = opponentTeam;
            matchLoser = userSelectedTeam;
        }

        tournamentMatchWinners.Add(matchWinner);
        if (currentMatchIndex < totalLeagueMatches)
        {
            updateTournamentStandings(getTeamIndex(matchWinner), getTeamIndex(matchLoser), winnerRuns, winnerBalls, loserRuns, loserBalls);
        }
        updateGroupRankings();

        currentMatchIndex++;
        if (currentMatchIndex == totalQualifierMatches)
        {
            onQualifierMatchesCompleted();
        }
        else if (currentMatchIndex == totalQualifierMatches + totalLeagueMatches)
        {
            onLeagueMatchesCompleted();
        }
        else if (currentMatchIndex == totalQualifierMatches + totalLeagueMatches + eliminatorMatches)
        {
            onEliminatorCompleted();
        }
        else if (currentMatchIndex == totalQualifierMatches + totalLeagueMatches + totalQuarterFinalMatches)
        {
            onQuarterFinalCompleted();
        }

        // The semi-final and final checks sit outside the else-if chain so they run even when a
        // stage hook fired on the same index, as the eliminator's does in SEMI_FINAL.
        if (currentMatchIndex == totalTournamentMatches - 1)
        {
            onSemifinalCompleted();
        }
        if (currentMatchIndex >= totalTournamentMatches)
        {
            onFinalCompleted();
        }
        else
        {
            startTournament();
        }

        saveTournamentRms(true);
    }

    /// <summary>
    /// Random.Range(0, 10) returns 0 to 9, and 0 to 4 favour team1, which gives even odds; knockout
    /// fixtures change only the winners list.
    /// </summary>
    TournamentTeamIds decideNonuserMatchWinner(TournamentTeamIds team1, TournamentTeamIds team2)
    {
        TournamentTeamIds matchWinner, matchLoser;
        int index = Random.Range(0, 10);
        if (index < 5)
        {
            matchWinner = team1;
            matchLoser = team2;
        }
        else
        {
            matchWinner = team2;
            matchLoser = team1;
        }

        /*match for tournament leagues*/
        if (currentMatchIndex < totalLeagueMatches)
        {
            // With 20 overs the winner makes 120 to 149 runs and the loser falls short by 2 to 42,
            // because the integer Random.Range excludes its upper bound; both sides are credited
            // the full 120 balls.
            int winnerRuns = tournamentOvers * 6 + Random.Range(0, 30);
            int loserRuns = winnerRuns - Random.Range(2, 3 + tournamentOvers * 2);
            updateTournamentStandings(getTeamIndex(matchWinner), getTeamIndex(matchLoser), winnerRuns, tournamentOvers * 6, loserRuns, tournamentOvers * 6);
        }

        return matchWinner;
    }

    /// <summary>
    /// Each side's runs and balls count as runs given and balls bowled for the other; the winner
    /// gets 2 points and the loser none. A -1 id from getTeamIndex throws
    /// ArgumentOutOfRangeException here.
    /// </summary>
    void updateTournamentStandings(int winnerId, int loserId, int winnerRuns, int winnerBallsPlayed, int loserRuns, int loserBallsPlayed)
    {
        TournamentStandings winnerStandings = tournamentStatistics[winnerId];
        winnerStandings.ballsBowled = tournamentStatistics[winnerId].ballsBowled + loserBallsPlayed;
        winnerStandings.ballsPlayed += winnerBallsPlayed;
        winnerStandings.runsGiven += loserRuns;
        winnerStandings.runsScored += winnerRuns;
        winnerStandings.matchesWon++;
        winnerStandings.points += 2;
        winnerStandings.matchesPlayed++;
        tournamentStatistics[winnerId] = winnerStandings;

        TournamentStandings loserStandings = tournamentStatistics[loserId];
        loserStandings.ballsBowled += winnerBallsPlayed;
        loserStandings.ballsPlayed += loserBallsPlayed;
        loserStandings.matchesLose++;
        loserStandings.runsGiven += winnerRuns;
        loserStandings.runsScored += loserRuns;
        loserStandings.matchesPlayed++;
        tournamentStatistics[loserId] = loserStandings;
    }

    /// <summary>
    /// Continues a save: makeTournamentSchedule must have rebuilt the schedule and groups, and
    /// loadTournamentRms must have loaded the save. The lists are taken by reference from the save
    /// object, and every hook whose boundary has been passed reruns in stage order to rebuild the
    /// knockout fixtures before play continues.
    /// </summary>
    public void resumeTournament()
    {
        isTournamentCompleted = currentTournamentRms.isTournamentCompleted;
        userSelectedTeam = currentTournamentRms.userTeamId;
        currentMatchIndex = currentTournamentRms.currentMatchIndex;
        tournamentOvers = currentTournamentRms.tournamentOvers;
        tournamentMatchWinners.Clear();
        tournamentStatistics = currentTournamentRms.tournamentStatistics;
        qualifierStatistics = currentTournamentRms.qualifierStatistics;
        tournamentMatchWinners = currentTournamentRms.tournamentMatchWinners;
        updateGroupRankings();

        if (currentMatchIndex >= totalQualifierMatches)
        {
            onQualifierMatchesCompleted();
        }

        if (currentMatchIndex >= totalQualifierMatches + totalLeagueMatches)
        {
            onLeagueMatchesCompleted();
        }

        if (currentMatchIndex >= totalQualifierMatches + totalLeagueMatches + eliminatorMatches)
        {
            onEliminatorCompleted();
        }

        if (currentMatchIndex >= totalQualifierMatches + totalLeagueMatches + totalQuarterFinalMatches)
        {
            onQuarterFinalCompleted();
        }

        if (currentMatchIndex >= totalTournamentMatches - 1)
        {
            onSemifinalCompleted();
        }
        if (currentMatchIndex >= totalTournamentMatches)
        {
            onFinalCompleted();
        }
        else
        {
            startTournament();
        }
    }

    /// <summary>
    /// Linear search for the team's position in tournamentParticipantIds; an absent team logs and
    /// returns -1, and an empty list throws ArgumentOutOfRangeException on the first read.
    /// </summary>
    int getTeamIndex(TournamentTeamIds teamId)
    {
        int teamIndex = 0;
        bool shouldLoopRuns = true;
        do
        {
            if (tournamentParticipantIds[teamIndex] == teamId)
            {
                shouldLoopRuns = false;
            }
            else
                teamIndex++;
            if (teamIndex > tournamentParticipantIds.Count - 1)
            {
                Debug.Log("Team Not exist " + teamId);
                shouldLoopRuns = false;
                teamIndex = -1;
            }

        } while (shouldLoopRuns);

        return teamIndex;
    }

    /// <summary>
    /// When the load returns null, the save object from makeTournamentSchedule is kept.
    /// </summary>
    public void loadTournamentRms()
    {
        TournamentRMSData rmsData = (TournamentRMSData)RmsManager.loadUserGameData(tournamentRmsFile);
        if (rmsData != null)
        {
            currentTournamentRms = rmsData;
            Debug.Log("Tournament Rms Available = " + currentTournamentRms.isAvailable);
        }
        else
        {
            Debug.Log("No Tournament Rms");
        }
    }

    public bool isRmsAvailable()
    {
        return currentTournamentRms.isAvailable;
    }

    /// <summary>
    /// Clears counters and results in memory only; the schedule and groups stay, and the stored
    /// save changes only when saveTournamentRms runs. The eliminator and quarter-final sizes stay 0
    /// until makeTournamentSchedule runs again.
    /// </summary>
    public void resetTournament()
    {
        isTournamentCompleted = false;
        tournamentOvers = 20;
        currentMatchIndex = 0;
        totalTournamentGroups = 0;
        totalLeagueMatches = 0;
        totalQuarterFinalMatches = 0;
        eliminatorMatches = 0;
        currentTournamentRms.isAvailable = false;
        tournamentMatchWinners.Clear();
        tournamentStatistics.Clear();
        qualifierStatistics.Clear();
        totalQualifierGroups = 0;
        totalQualifierMatches = 0;
    }

    /// <summary>
    /// Copies the live state into the save object, lists by reference, and writes it under the
    /// per-schedule key; false marks the save as having nothing to resume.
    /// </summary>
    public void saveTournamentRms(bool isAvailable)
    {
        currentTournamentRms.isAvailable = isAvailable;
        currentTournamentRms.tournamentOvers = tournamentOvers;
        currentTournamentRms.userTeamId = userSelectedTeam;
        currentTournamentRms.currentMatchIndex = currentMatchIndex;
        currentTournamentRms.isTournamentCompleted = isTournamentCompleted;
        currentTournamentRms.tournamentMatchWinners = tournamentMatchWinners;
        currentTournamentRms.tournamentStatistics = tournamentStatistics;
        currentTournamentRms.qualifierStatistics = qualifierStatistics;
        RmsManager.SaveData(tournamentRmsFile, currentTournamentRms);
    }

    public List<TournamentTeamIds> getTournamentParticipants()
    {
        return tournamentParticipantIds;
    }

    public List<TournamentTeamIds> getTournamentMatchWinners()
    {
        return tournamentMatchWinners;
    }

    /// <summary>
    /// Uses the fixed key testdata, the one saveData writes, and falls back to an empty save object
    /// on null.
    /// </summary>
    public void loadData()
    {
        currentTournamentRms = (TournamentRMSData)RmsManager.loadUserGameData("testdata");

        if (currentTournamentRms == null)
        {
            currentTournamentRms = new TournamentRMSData();
        }
    }

    public void setUserTeam(TournamentTeamIds team)
    {
        userSelectedTeam = team;
    }

    public TournamentTeamIds getUserSelectedTeam()
    {
        return userSelectedTeam;
    }

    public TournamentTeamIds getOpponentTeam()
    {
        return opponentTeam;
    }

    public int getCurrentMatchIndex()
    {
        return currentMatchIndex;
    }

    /// <summary>
    /// The opponent's runs are drawn from 150 to 249.
    /// </summary>
    public void makeATournamentMatch()
    {
        // Concatenating with string.Empty turns the opponent enum into its name, such as INDIA.
        int opponentRuns = Random.Range(150, 250);
        GameManager.getInstance().setAUserMatch(opponentRuns, currentMatchIndex);
        GameManager.getInstance().setUserTeamName(userSelectedTeam);
        GameManager.getInstance().setOpponentTeamName(string.Empty + opponentTeam);
    }
}
