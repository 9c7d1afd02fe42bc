/*
 * These tests check the start screen, the pause dialog and the advert console messages through the
 * `Game` harness. Unlocked tournament buttons are driven by `tournamentsCompleted`, which is saved
 * with `SaveData` and read back on `restart`. The `output` helper captures what an action writes
 * to the console, and the tests match on that text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Console output is redirected into a `StringWriter` only while the action runs. The `finally`
    /// block restores the previous writer even if the action throws, so later tests still write to
    /// the real console.
    /// </summary>
    static string output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return captured.ToString();
    }

    [Fact]
    public void startOpensHomeWithLocksInfoUntilTappedAndFittedCamera()
    {
        // The game starts at 1080×2340 and the camera is read after the screen changes to
        // 720×1280. The expected size is 5 × (2340/1080) / (1280/720), which is 6.094 to three
        // decimal places.
        Screen.width = 1080;
        Screen.height = 2340;
        Game game = new Game();
        Screen.width = 720;
        Screen.height = 1280;
        Assert.Equal(5f * (2340f / 1080f) / (1280f / 720f), game.scene.camera.orthographicSize, 3);
        Assert.True(game.isShown("home"));
        Assert.True(game.isShown("info_panel"));
        Assert.True(game.scene.buttons["ipl_btn_1"].isClickable());
        Assert.False(game.scene.buttons["ipl_btn_2"].isClickable());
        // The locked second button is clicked through the host, and team selection does not open.
        game.host.execute("click ipl_btn_2");
        Assert.False(game.isShown("team_selection"));

        // Tapping info before saving keeps the info panel hidden after the restart.
        game.click("info");
        // With two tournaments completed, buttons up to `ipl_btn_3` unlock and `ipl_btn_4` stays
        // locked, so one button more than the completed count is open.
        game.userGameData.tournamentsCompleted = 2;
        game.gameManager._rmsManager.SaveData();
        game.restart();
        Assert.False(game.isShown("info_panel"));
        Assert.True(game.scene.buttons["ipl_btn_3"].isClickable());
        Assert.False(game.scene.buttons["ipl_btn_4"].isClickable());
    }

    [Fact]
    public void likeUsOpensTheStudioPage()
    {
        Game game = new Game();
        Assert.Contains("https://studio-page.example/", output(() => game.click("like_us")));
    }

    [Fact]
    public void pauseAsksToLeaveAndNoResumesWhileYesGoesHome()
    {
        Game game = new Game();
        game.startTournamentMatch();
        Ball ball = game.gameManager.ball;
        game.waitUntil(() => ball.enabled);
        game.click("pause");
        Assert.True(game.isShown("exit_confirmation"));
        // While the exit dialog is shown, the ball does not move for 0.2 seconds. Answering no
        // lets it move again within 0.1 seconds.
        Vector3 paused = ball.transform.position;
        game.host.execute("wait 0.2");
        Assert.Equal(paused, ball.transform.position);

        game.click("no");
        Assert.False(game.isShown("exit_confirmation"));
        game.host.execute("wait 0.1");
        Assert.NotEqual(paused, ball.transform.position);

        game.click("pause");
        game.click("yes");
        Assert.True(game.isShown("home"));
        Assert.False(game.isShown("hud"));
        Assert.False(game.isShown("score_bar"));
        Assert.False(ball.enabled);
    }

    [Fact]
    public void bannerShowsOnRunsHidesOnMenusAndAWinShowsTheInterstitial()
    {
        Game game = new Game();
        game.startTournamentMatch();
        Assert.Contains("[ad] banner shown", output(() => game.hitTo(2, -0.99f)));
        // Setting the target one above the current runs makes the next scoring hit win the match.
        // That win prints no interstitial message.
        game.gameManager.userTeamStatus.targetScore = game.gameManager.userTeamStatus.runsScored + 1;
        Assert.DoesNotContain("[ad] interstitial", output(() => game.hitTo(2, -0.99f)));
        Assert.Contains("[ad] banner hidden", output(() => game.click("result_continue")));
        Assert.True(game.isShown("tournament_menu"));
        game.click("play");
        game.skipSummary();
        // In the following match, a target of 1 lets the first run win, and this win does print
        // the interstitial message.
        game.gameManager.userTeamStatus.targetScore = 1;
        Assert.Contains("[ad] interstitial shown", output(() => game.hitTo(2, -0.99f)));
    }
}
