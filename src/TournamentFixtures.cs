/*
 * Builds paged fixture tables inside tablesContainer from the tournament schedule. createFixtures
 * destroys every container child except the first table and strips that table down to its first
 * row. It then adds rows to that table up to totalRowsPerTable and adds enough hidden tables for
 * all matches. refreshFixturesData walks every row of every table in order, writes the match and
 * its winner, hides the rows left over, and shows the page that holds the current match. The left
 * and right buttons move currentActiveTable through the container's children and wrap around at
 * either end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentFixtures : MonoBehaviour {

    public GameObject fixtureTable;
    public GameObject fixtureRow;
    public GameObject tablesContainer;

    private List<GameObject> fixtureTablesList;

    /// <summary>
    /// Index of the visible child of tablesContainer; showCurrentTable uses it directly, so it must
    /// stay below childCount.
    /// </summary>
    private int currentActiveTable;

    /// <summary>
    /// Rows per page; it is also the divisor that maps the current match index to a page.
    /// </summary>
    public int totalRowsPerTable=6;

    public void createFixtures()
    {
        this.gameObject.SetActive(true);
        if (fixtureTablesList == null)
        {
            fixtureTablesList = new List<GameObject>();
        }
        else
        {
            fixtureTablesList.Clear();
        }

        //remove previous fixtures
        if (tablesContainer.transform.childCount > 1)
        {
            // Goes from the last child down to index 1, so removals never shift a child still to
            // be visited; child 0 is kept as the first page.
            for (int i = tablesContainer.transform.childCount - 1; i > 0; i--)
            {
                // DestroyImmediate lowers childCount at once, so the later child counts see only
                // the new tables.
                DestroyImmediate(tablesContainer.transform.GetChild(i).gameObject);
            }
        }

        //create first table list
        Transform firstTable = tablesContainer.transform.GetChild(0);
        fixtureTablesList.Add(firstTable.gameObject);
        //remove all data rows but the first, which stays in the table
        if (firstTable.childCount > 1)
        {
            for (int i = firstTable.childCount-1; i > 0; i--)
            {
                DestroyImmediate(firstTable.GetChild(i).gameObject);
            }
        }

        List<TournamentManager.MatchSchedule> tournamentMatches = GameManager.getInstance().GetComponent<TournamentManager>().getTournamentSchedule();

        int totalMatches = tournamentMatches.Count;
        // Ceiling division: 13 matches at 6 per table give 2, then the remainder makes 3 tables.
        int totalTables = (totalMatches / totalRowsPerTable);
        if (totalMatches % totalRowsPerTable!=0)
        {
            totalTables++;
        }

        //create number of rows in first table
        //create num rows per table -1 rows as the first row would already be existing in the first table
        for (int i = 0; i < totalRowsPerTable-1; i++)
        {
            // The first table keeps one row, so 5 more bring it to 6 rows.
            Instantiate(fixtureRow, firstTable.transform);
        }

        //create number of tables required by tournament
        for (int i = 0; i < (totalTables-1); i++)
        {
            GameObject table = Instantiate(fixtureTable, tablesContainer.transform);
            // Extra pages start hidden, so only one page is visible at a time.
            table.SetActive(false);
            fixtureTablesList.Add(table);
        }


        // The page shown before may lie past this tournament's tables; refreshFixturesData hides all.
        currentActiveTable = 0;
        refreshFixturesData();

    }

    public void refreshFixturesData()
    {
        List<TournamentManager.MatchSchedule> tournamentMatches = GameManager.getInstance().GetComponent<TournamentManager>().getTournamentSchedule();
        TournamentManager tournamentManager = GameManager.getInstance().GetComponent<TournamentManager>();

        //get all winners
        List<TournamentManager.TournamentTeamIds> winnerTeams = tournamentManager.getTournamentMatchWinners();

        int total = 0;
        int totalMatches = tournamentMatches.Count;

        // total counts rows across all tables in order, so the k-th row overall shows match k and
        // rows past the schedule are hidden.
        for (int i = 0; i < tablesContainer.transform.childCount; i++)
        {
            Transform table = tablesContainer.transform.GetChild(i);
            for (int j = 0; j < table.childCount; j++)
            {
                Transform row = table.GetChild(j);

                if (total < totalMatches)
                {
                    // The label is the zero-based match index, not a count from one.
                    row.GetChild(0).GetComponent<Text>().text = string.Empty + total;
                    row.GetChild(1).GetComponent<Text>().text = tournamentMatches[total].team1 + " vs " + tournamentMatches[total].team2;
                    // Winners are listed in match order, so only matches with an index below
                    // winnerTeams.Count have a result to show.
                    if (total < winnerTeams.Count)
                    {
                        row.GetChild(2).GetComponent<Text>().text = winnerTeams[total] + " Won The Match";
                    }
                    else
                    {
                        row.GetChild(2).GetComponent<Text>().text = string.Empty;
                    }
                }
                else
                {
                    row.gameObject.SetActive(false);
                }
                total++;
            }
            // Every table is hidden here; the page to show is chosen after the loop.
            table.gameObject.SetActive(false);

        }

        showCurrentTable(false);
        // For example, current match 7 with 6 rows per table gives page 1, the second table.
        currentActiveTable = tournamentManager.getCurrentMatchIndex() / totalRowsPerTable;
        showCurrentTable(true);
    }

    private void showCurrentTable(bool canShow)
    {
        tablesContainer.transform.GetChild(currentActiveTable).gameObject.SetActive(canShow);
    }

    public void onRightBtn()
    {
        showCurrentTable(false);
        currentActiveTable++;
        // Past the last table the page wraps back to the first.
        if (currentActiveTable > (tablesContainer.transform.childCount - 1))
        {
            currentActiveTable = 0;
        }
        showCurrentTable(true);
    }

    public void onLeftBtn()
    {
        showCurrentTable(false);
        currentActiveTable--;
        if (currentActiveTable < 0)
        {
            // Before the first table the page wraps to the last.
            currentActiveTable = tablesContainer.transform.childCount - 1;
        }
        showCurrentTable(true);
    }
}
