/*
 * Adds legend batting runs, fours, sixes and wins to RmsManager's user data, and unlocks
 * achievements from a fixed table. onRunsScored and onMatchCompleted update those totals, then
 * checkAchievements compares each total with its target, records new titles, shows the popup and
 * saves. Update counts down the popup's time and hides it. Both entry points need an RmsManager on
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the legend batting totals in RmsManager.userGameData and unlocks an achievement when its
/// total reaches the target, showing its title for a moment. Unlocked ones stay saved.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// The order must match the totals array in checkAchievements, which is indexed by this enum.
    /// </summary>
    enum Total
    {
        RUNS,
        FOURS,
        SIXES,
        WINS
    }

    struct Achievement
    {
        public string title;
        public Total total;
        public int target;
    }

    /// <summary>
    /// Two entries count wins, with targets of 1 and 10.
    /// </summary>
    static readonly Achievement[] achievements =
    {
        new Achievement { title = "First Four", total = Total.FOURS, target = 1 },
        new Achievement { title = "First Six", total = Total.SIXES, target = 1 },
        new Achievement { title = "First Legend Win", total = Total.WINS, target = 1 },
        new Achievement { title = "Fifty Legend Runs", total = Total.RUNS, target = 50 },
        new Achievement { title = "Ten Legend Wins", total = Total.WINS, target = 10 },
    };

    public GameObject achievementPopup;
    public Text achievementTitle;
    public float showTime = 2f;

    /// <summary>
    /// Reset to showTime at each unlock. Update lowers it only while the popup is active.
    /// </summary>
    float remainingTime;

    void Update()
    {
        if (achievementPopup.activeInHierarchy)
        {
            remainingTime -= Time.deltaTime;
            if (remainingTime <= 0)
            {
                achievementPopup.SetActive(false);
            }
        }
    }

    public void onRunsScored(int runs)
    {
        RmsManager.UserGameData data = GetComponent<RmsManager>().userGameData;
        // Unlike onMatchCompleted, this adds runs without checking the game mode. A six adds 6 to
        // runs and 1 to sixes.
        data.legendRuns += runs;
        if (runs == 4)
        {
            data.legendFours++;
        }
        if (runs == 6)
        {
            data.legendSixes++;
        }
        checkAchievements(data);
    }

    /// <summary>
    /// Only legend batting matches count.
    /// </summary>
    public void onMatchCompleted(bool won)
    {
        // Matches in other modes neither count nor save.
        if (GameManager.getInstance().getGameMode() != GameManager.GameModes.LEGEND_BATTING)
        {
            return;
        }
        RmsManager.UserGameData data = GetComponent<RmsManager>().userGameData;
        if (won)
        {
            data.legendWins++;
        }
        // A lost legend match adds no win but still checks and saves.
        checkAchievements(data);
    }

    void checkAchievements(RmsManager.UserGameData data)
    {
        int[] totals = { data.legendRuns, data.legendFours, data.legendSixes, data.legendWins };
        foreach (Achievement achievement in achievements)
        {
            // The title check keeps an achievement from unlocking twice. For example, a four from
            // 46 runs reaches 50 and unlocks "Fifty Legend Runs", plus "First Four" if it is not
            // unlocked yet.
            if (totals[(int)achievement.total] >= achievement.target && !data.achievementsUnlocked.Contains(achievement.title))
            {
                data.achievementsUnlocked.Add(achievement.title);
                // When two achievements unlock in one check, the later one in the table overwrites
                // the title, so the popup shows only that one.
                achievementTitle.text = "Achievement Unlocked: " + achievement.title;
                achievementPopup.SetActive(true);
                remainingTime = showTime;
            }
        }
        // Saves after every check, even when nothing was unlocked.
        GetComponent<RmsManager>().SaveData();
    }
}
