// The host: builds the scene, then reads commands from standard input, one a line after a "> "
// prompt, and prints after each what a player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// The text printed at start and for any command the host can't read; "quit" is handled in Main
    /// before execute is reached.
    /// </summary>
    const string usage = "commands: click NAME | tap | space | wait SECONDS | quit";

    readonly Scene scene;
    /// <summary>
    /// Maps each object seen at the last report to the content printed for it then. The whole map
    /// is replaced at each report, so an object that leaves view and comes back is printed again.
    /// </summary>
    Dictionary<GameObject, string> shownTexts = new Dictionary<GameObject, string>();
    /// <summary>
    /// Starts empty, so the first report prints the button line only if some button is clickable.
    /// </summary>
    string shownButtons = string.Empty;

    public Program(Scene scene)
    {
        this.scene = scene;
    }

    public static void Main()
    {
        Program host = new Program(new Scene());
        Console.WriteLine(usage);
        // Nothing has been shown yet, so this first report prints the whole starting screen.
        host.report();
        while (true)
        {
            Console.Write("> ");
            string line = Console.ReadLine();
            // ReadLine gives null at the end of input, which ends the loop the same way "quit"
            // does.
            if (line == null || line.Trim() == "quit")
            {
                break;
            }
            host.execute(line.Trim());
            host.report();
        }
    }

    /// <summary>
    /// Runs one command as a player gives it.
    /// </summary>
    public void execute(string command)
    {
        // Empty entries are dropped, so "click   team_1" still splits into two words.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : string.Empty;
        // A "click" with no name, or with more than one word after it, falls through to the usage
        // line.
        if (verb == "click" && words.Length == 2)
        {
            if (!scene.buttons.TryGetValue(words[1], out Scene.Button button))
            {
                Console.WriteLine("no button " + words[1]);
            }
            else if (!button.isClickable())
            {
                Console.WriteLine(words[1] + " can't be clicked now");
            }
            else
            {
                button.onClick();
            }
        }
        else if (verb == "tap")
        {
            // One frame is run after the tap so that the game's Update calls can see the input.
            Engine.tap();
            Engine.frame();
        }
        else if (verb == "space")
        {
            Engine.pressKey(KeyCode.Space);
            Engine.frame();
        }
        else if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Stopping half a frame early rounds the wait to the nearest whole number of frames
            // and keeps float drift from adding a frame. With a frame time of 0.5, "wait 1" runs
            // frames at times 0 and 0.5, since 0.5 < 0.75, and then stops. A zero or negative wait
            // runs no frames.
            for (float time = 0; time < seconds - Engine.frameTime / 2; time += Engine.frameTime)
            {
                Engine.frame();
            }
        }
        else
        {
            Console.WriteLine(usage);
        }
    }

    /// <summary>
    /// Prints each visible text or image that changed or came into view, the clickable buttons when that set
    /// changed, and the ball while it is in play.
    /// </summary>
    public void report()
    {
        Dictionary<GameObject, string> visible = new Dictionary<GameObject, string>();
        foreach (GameObject go in Engine.sceneObjects())
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            // A Text takes precedence over an Image, and an Image shows as its sprite name in
            // brackets. An object with neither, or with an empty text or no sprite, gets an empty
            // string and is skipped.
            string content = text != null ? text.text : image != null && image.sprite != null ? "[" + image.sprite.name + "]" : string.Empty;
            if (!go.activeInHierarchy || content == string.Empty)
            {
                continue;
            }
            visible[go] = content;
            // Content is printed only when it is new since the last report or differs from what
            // was printed then.
            if (!shownTexts.TryGetValue(go, out string shown) || shown != content)
            {
                Console.WriteLine(go.name + ": " + content);
            }
        }
        shownTexts = visible;

        List<string> clickable = new List<string>();
        foreach (KeyValuePair<string, Scene.Button> button in scene.buttons)
        {
            if (button.Value.isClickable())
            {
                clickable.Add(button.Key);
            }
        }
        // The set is compared as one joined string, so the line is printed only when some button
        // became clickable or stopped being clickable.
        string buttons = string.Join(" ", clickable);
        if (buttons != shownButtons)
        {
            Console.WriteLine("buttons: " + buttons);
            shownButtons = buttons;
        }
        // The position is printed at every report while Ball's Update is moving the ball.
        if (scene.gameManager.ball.enabled)
        {
            Console.WriteLine("ball: " + scene.gameManager.ball.transform.position);
        }
    }
}
