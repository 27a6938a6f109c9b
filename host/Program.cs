// The start: builds the scene, runs its frames, prints the screen and turns typed commands into
// the UI's clicks.
using System;
using System.Globalization;
using System.Text;
using Doozy.Runtime.UIManager.Containers;
using UnityEngine;

/// <summary>
/// Runs the reviewer's scripts from a console: each typed line is acted out as the matching UI
/// event, then the whole visible state is printed again.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed for any first word that no case below matches, an empty line included.
    /// </summary>
    const string Commands = "Commands: create NAME DIFFICULTY, open N, answer K, edit on, edit off, next, prev, question TEXT, ans K TEXT, right K, add, remove, save, back, rename, delete, name TEXT, volume X, image, quit, yes, no";

    /// <summary>
    /// The first RunUntilIdle gives every active behaviour its Awake and Start before the first
    /// screen is printed. The loop stops when input ends, or once a command leads to
    /// Application.Quit; the screen for that command is still printed.
    /// </summary>
    public static void Main()
    {
        Scene scene = new Scene();
        bool quit = false;
        Application.quitting += () => quit = true;
        PlayerLoop.RunUntilIdle();
        Console.Write(Screen(scene));
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Do(scene, line);
            Console.Write(Screen(scene));
        }
    }

    // Does what the UI does for one typed command, then runs frames until no coroutine waits.
    public static void Do(Scene scene, string line)
    {
        // Splitting into at most two parts keeps the spaces inside the rest, so set names,
        // questions and answers can hold several words.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "create":
                    // The last space divides name from difficulty: "create My Set Hard" gives name
                    // "My Set" and difficulty "Hard". With no space, last is -1, Substring throws
                    // and the catch below logs it.
                    int last = rest.LastIndexOf(' ');
                    scene.NameField.text = rest.Substring(0, last);
                    scene.DifficultyField.text = rest.Substring(last + 1);
                    scene.Player.PlayClick();
                    scene.Creator.CreateSave();
                    scene.RW.saveData();
                    scene.Creator.Clear();
                    break;
                case "open":
                    scene.Player.PlayClick();
                    // The click is heard even when no row carries the number, and then nothing
                    // opens. A number that doesn't parse throws at the first row compared and is
                    // logged.
                    foreach (Transform row in scene.Content)
                    {
                        if (row.GetComponent<Saves>().Number == int.Parse(rest))
                        {
                            row.GetComponent<Saves>().OpenSave();
                            break;
                        }
                    }
                    break;
                case "answer":
                    // Commands count answers from 1 and the scripts from 0, so "answer 1" passes
                    // 0.
                    scene.RW.AnswerEvent(int.Parse(rest) - 1);
                    break;
                case "edit":
                    // Any word other than "on" turns editing off. The toggle's state is set before
                    // the handlers that follow are called.
                    scene.RW.Edit.isOn = rest == "on";
                    scene.RW.editToggle();
                    scene.RW.rightAnswerVisual();
                    break;
                case "next":
                    scene.RW.NextQuestion();
                    break;
                case "prev":
                    scene.RW.PreviousQuestion();
                    break;
                case "question":
                    // The text is put in the field before EQ is called, as typing would fill the
                    // field before its change handler runs.
                    scene.RW.Question.text = rest;
                    scene.RW.EQ();
                    break;
                case "ans":
                    string[] answer = rest.Split(' ', 2);
                    // "ans 3 Blue" gives k = 2 and the text "Blue"; "ans 3" alone empties that
                    // answer.
                    int k = int.Parse(answer[0]) - 1;
                    scene.RW.Answer[k].text = answer.Length > 1 ? answer[1] : "";
                    scene.RW.EA(k);
                    break;
                case "right":
                    scene.RW.ERA(int.Parse(rest) - 1);
                    break;
                case "add":
                    scene.RW.AddQuestion();
                    break;
                case "remove":
                    scene.RW.deleteQuestion();
                    break;
                case "save":
                    scene.RW.saveData();
                    break;
                case "back":
                    // Resets and closes the review window and plays the back sound, then hides the
                    // results view whether or not it was showing.
                    scene.RW.ResetValues();
                    scene.RS.CloseReviewer();
                    scene.Player.PlayBack();
                    scene.Results.gameObject.SetActive(false);
                    break;
                case "rename":
                    scene.RS.RenameToggle();
                    break;
                case "delete":
                    scene.RS.DeleteToggle();
                    break;
                case "name":
                    scene.RenameInput.text = rest;
                    scene.RS.renametitle1();
                    scene.RW.saveData();
                    scene.RW._update();
                    scene.RenameBox.SetActive(false);
                    break;
                case "volume":
                    // InvariantCulture makes "0.5" parse the same on any locale, and the slider
                    // keeps the value between 0 and 1.
                    scene.RS.slider.value = float.Parse(rest, CultureInfo.InvariantCulture);
                    break;
                case "image":
                    scene.Browser.OpenFileBrowser();
                    break;
                case "quit":
                    // Only shows the popup; quitting waits for "yes".
                    scene.Popup.ShowPopup();
                    break;
                case "yes":
                    // Presses the popup's first button, which invokes its first event and hides
                    // it. With no popup shown, shown is null and the call throws, which is logged.
                    UIPopup.shown.Click(0);
                    break;
                case "no":
                    UIPopup.shown.Hide();
                    scene.PopupSound.playBack();
                    break;
                default:
                    Console.WriteLine(Commands);
                    break;
            }
        }
        catch (Exception e)
        {
            // A failing command is written to standard error, and the program goes on with the
            // next line.
            Debug.Log(e);
        }
        // Frames run even after a failure, so coroutines the command started reach their end
        // before the screen is printed. A WaitForSeconds(1) takes about ten frames of the
        // simulated clock.
        PlayerLoop.RunUntilIdle();
    }

    /// <summary>
    /// Lists every set row, then the review window, results, rename box and popup only while each
    /// is showing. It ends with the last sound, the volume and any chosen image.
    /// </summary>
    public static string Screen(Scene scene)
    {
        StringBuilder screen = new StringBuilder("\nSets:\n");
        foreach (Transform row in scene.Content)
        {
            Saves set = row.GetComponent<Saves>();
            // Each row shows its number, the one "open" takes, then its name, difficulty, score,
            // percentage and items.
            screen.AppendLine("  " + set.Number + "  " + string.Join(" | ", set.Name.text, set.Difficulty.text, set.score.text, set.percentage.text, set.Items.text));
        }
        ReviewWindow rw = scene.RW;
        if (rw.gameObject.activeSelf)
        {
            screen.AppendLine("Review window: " + rw.Question_items.text + " | " + rw.QuestionNum.text + " | edit " + (rw.edit ? "on" : "off"));
            screen.AppendLine("  Question: " + rw.Question.text);
            // The four answers are numbered from 1, each followed by its background colour as
            // named by ColorName.
            for (int i = 0; i < 4; i++)
            {
                screen.AppendLine("  " + (i + 1) + ". " + rw.Answer[i].text + " (" + ColorName(rw.Bg[i].color) + ")");
            }
        }
        if (scene.Results.gameObject.activeSelf)
        {
            screen.AppendLine("Results: " + scene.Results.ScorePercentage.text + " | " + scene.Results.Score.text);
            foreach (Transform row in scene.Results.Content)
            {
                ResultAnswer result = row.GetComponent<ResultAnswer>();
                screen.AppendLine("  " + string.Join(" | ", result.QuestionNumber.text, result.Question.text, result.Answer.text, ColorName(result.BG.color)));
            }
        }
        if (scene.RenameBox.activeSelf)
        {
            screen.AppendLine("Rename box: " + scene.RenameInput.text);
        }
        if (UIPopup.shown != null)
        {
            screen.AppendLine("Popup: " + string.Join(" | ", UIPopup.shown.texts) + " (yes, no)");
        }
        AudioSource audio = scene.Player.Audio;
        screen.Append("Sound: " + (audio.lastPlayed == null ? "none" : audio.lastPlayed.name) + " | Volume: " + audio.volume.ToString(CultureInfo.InvariantCulture));
        // Any texture that isn't a Texture2D, or none at all, prints nothing. AppendLine ends the
        // sound line either way.
        Texture2D image = scene.RS.rawImage.texture as Texture2D;
        screen.AppendLine(image == null ? "" : " | Image: " + image.name + " (" + image.bytes.Length + " bytes)");
        return screen.ToString();
    }

    static string ColorName(Color color)
    {
        // Color is a struct, so Equals compares all four channels. Only exact pure green or red
        // gets a name; white or any tint prints default.
        return color.Equals(Color.green) ? "green" : color.Equals(Color.red) ? "red" : "default";
    }
}
