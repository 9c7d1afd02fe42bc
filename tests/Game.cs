using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new scene of the host over an empty save folder, driven as a player drives it.
/// </summary>
public class Game
{
    public Scene scene;
    public Program host;

    public Game()
    {
        string saves = Path.Combine(Path.GetTempPath(), "cricket-tests", Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saves);
        UnityEngine.Random.InitState(7);
        restart();
    }

    public GameManager gameManager
    {
        get { return scene.gameManager; }
    }

    public TournamentManager tournament
    {
        get { return gameManager.GetComponent<TournamentManager>(); }
    }

    public RmsManager.UserGameData userGameData
    {
        get { return gameManager._rmsManager.userGameData; }
    }

    /// <summary>
    /// Quits and starts the game again over the same saves.
    /// </summary>
    public void restart()
    {
        scene = new Scene();
        host = new Program(scene);
    }

    public void click(string button)
    {
        Assert.True(scene.buttons[button].isClickable(), button + " can't be clicked");
        host.execute("click " + button);
    }

    public bool isShown(string name)
    {
        return Engine.sceneObjects().Exists(go => go.name == name && go.activeInHierarchy);
    }

    public string text(string name)
    {
        return Engine.sceneObjects().Find(go => go.name == name && go.activeInHierarchy).GetComponent<UnityEngine.UI.Text>().text;
    }

    public void waitUntil(Func<bool> condition, float seconds = 60)
    {
        for (float time = 0; !condition(); time += Engine.frameTime)
        {
            Assert.True(time < seconds, "waited " + seconds + " s");
            Engine.frame();
        }
    }

    /// <summary>
    /// Waits for the next ball and taps so that the swing misses its perfect time by timing
    /// seconds, or leaves the ball alone when timing is null. Returns once the ball's board shows.
    /// </summary>
    public void playBall(float? timing)
    {
        Ball ball = gameManager.ball;
        waitUntil(() => ball.enabled);
        if (timing != null)
        {
            tapAt(timing.Value);
        }
        waitUntil(() => !ball.enabled);
    }

    /// <summary>
    /// Taps in the frame in which the swing misses its perfect time by timing seconds.
    /// </summary>
    void tapAt(float timing)
    {
        float perfectTime = gameManager.batsman.getPerfectTime();
        waitUntil(() => gameManager.ball.getUpdateTime() + perfectTime - gameManager.ballReachTimeToBatsman >= timing - Engine.frameTime / 2);
        host.execute("tap");
    }

    /// <summary>
    /// Hits the next ball in time, then puts it where it decides the runs: the run zones' heights
    /// at the boundary, or a landing short of it. Returns once the innings has gone on.
    /// </summary>
    public void hitTo(float x, float y)
    {
        Ball ball = gameManager.ball;
        waitUntil(() => ball.enabled);
        tapAt(0);
        waitUntil(() => gameManager.getGameState() == GameManager.GameState.GAME_STATE_UPDDATE_FIELD_BALL);
        ball.setBallVelocity(new Vector2(1, 0));
        ball.transform.position = new Vector3(x, y, 0);
        waitUntil(() => !ball.enabled);
        waitUntilBoardDone();
    }

    public void waitUntilBoardDone()
    {
        waitUntil(() => !Engine.sceneObjects().Exists(go => go.name.StartsWith("board_") && go.activeInHierarchy));
    }

    /// <summary>
    /// Home to the first ball of the user's next tournament match, picking the first batsman left.
    /// </summary>
    public void startTournamentMatch(int iplButton = 1)
    {
        click("ipl_btn_" + iplButton);
        if (isShown("team_selection"))
        {
            click("team_play");
        }
        else
        {
            click("play");
        }
        skipSummary();
    }

    public void skipSummary()
    {
        waitUntil(() => scene.buttons["summary"].isClickable());
        click("summary");
        if (isShown("batsman_selection"))
        {
            click("batsman_1");
        }
    }
}
