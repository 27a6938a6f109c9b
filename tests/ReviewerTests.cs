/*
 * xUnit tests that launch the program on a scene, drive it with text commands through Program.Do
 * and check the visible rows, texts, colours, last played sound and what ES3 saved. Start gives
 * each test its own save folder and may seed it, and Restart rebuilds the scene over that folder,
 * so a check made after Restart shows what survived a relaunch. Between them,
 * PlayerLoop.RunUntilIdle lets deferred work finish before any assertion runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Doozy.Runtime.UIManager.Containers;
using UnityEngine;
using Xunit;

// The player loop and ReviewerSaves.inst are static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReviewerTests : IDisposable
{
    /// <summary>
    /// Replaced by each Restart, so references taken from an earlier scene must not be reused
    /// afterwards.
    /// </summary>
    Scene scene;

    // Starts the program on a fresh save folder, holding the given sets and volume if any.
    void Start(float volume, params _Data[] sets)
    {
        // A new folder named by a Guid keeps saves written by other tests out of this one.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        // With no sets nothing is saved, not even the volume, so the program starts as on first
        // launch.
        if (sets.Length > 0)
        {
            ES3.Save("data", sets.ToList());
            ES3.Save("volume", volume);
        }
        Restart();
    }

    void Restart()
    {
        // The previous scene's loop is unloaded first so that two scenes never run at once.
        PlayerLoop.Unload();
        scene = new Scene();
        PlayerLoop.RunUntilIdle();
    }

    public void Dispose()
    {
        PlayerLoop.Unload();
    }

    static _Data Set(string name, params string[] questions)
    {
        // Every question gets the answers a, b, c and d, and rightans is left at its default of 0.
        return new _Data { _dataName = name, _difficulty = "Easy", questions = questions.Select(q => new _questions { _Question = q, ans1 = "a", ans2 = "b", ans3 = "c", ans4 = "d" }).ToList() };
    }

    void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Do(scene, command);
        }
    }

    List<string> Rows()
    {
        // Each child of Content becomes its number and the five row texts joined by bars, e.g. "0
        // Name: Math | Difficulty: Easy | Score: 0 | Clear Percentage: 0% | Items: 1".
        return scene.Content.Cast<Transform>().Select(r => r.GetComponent<Saves>()).Select(s => s.Number + " " + string.Join(" | ", s.Name.text, s.Difficulty.text, s.score.text, s.percentage.text, s.Items.text)).ToList();
    }

    string Sound()
    {
        // The name of the clip played last, used to tell which feedback sound a command produced.
        return scene.Player.Audio.lastPlayed.name;
    }

    static List<_Data> Saved()
    {
        return ES3.Load<List<_Data>>("data");
    }

    [Fact]
    public void StartOpensShippedSetThenListsSavedSetsAndVolume()
    {
        Start(1f);
        Assert.True(scene.RW.gameObject.activeSelf);
        Assert.Equal("New Question 1", scene.RW.Question.text);

        List<_Data> sets = new List<_Data> { Set("Math", "1+1?"), Set("Art", "Red?", "Blue?") };
        sets[1].rightanswers = 1;
        sets[1].clear_percentage = 50;
        ES3.Save("data", sets);
        ES3.Save("volume", 0.3f);
        Restart();
        // Score comes from rightanswers, the percentage from clear_percentage, and Items counts
        // the questions, so Art gives 1, 50% and 2.
        Assert.Equal(new[] { "0 Name: Math | Difficulty: Easy | Score: 0 | Clear Percentage: 0% | Items: 1", "1 Name: Art | Difficulty: Easy | Score: 1 | Clear Percentage: 50% | Items: 2" }, Rows());
        Assert.Equal(0.3f, scene.RS.slider.value);
        Assert.Equal(0.3f, scene.Player.Audio.volume);
        Assert.Equal("1+1?", scene.RW.Question.text);
    }

    [Fact]
    public void CreateAddsSavedRowAndClearsForm()
    {
        Start(1f);
        Do("create World History Hard");
        // The created set is numbered 1 because the shipped set already holds row 0.
        Assert.Equal("1 Name: World History | Difficulty: Hard | Score: 0 | Clear Percentage: 0% | Items: 1", Rows().Last());
        Assert.Equal(2, Rows().Count);
        Assert.Null(scene.NameField.text);
        Assert.Null(scene.DifficultyField.text);
        Assert.Equal("Click", Sound());
        Assert.Equal("New Question 1", Saved()[1].questions[0]._Question);
    }

    [Fact]
    public void OpenShowsFirstQuestionOfRowsSet()
    {
        Start(1f, Set("Math", "1+1?", "2+2?"), Set("Art", "Red?"));
        Do("back", "open 1");
        Assert.True(scene.RW.gameObject.activeSelf);
        Assert.Equal(1, scene.RW.DataNum);
        Assert.Equal("Red?", scene.RW.Question.text);
        Assert.Equal(new[] { "a", "b", "c", "d" }, scene.RW.Answer.Select(a => a.text));
    }

    [Fact]
    public void QuizGivesFeedbackStoresScoreAndShowsResults()
    {
        Start(1f, Set("Math", "1+1?", "2+2?"));
        // With rightans at 0, "answer 1" picks the right answer and "answer 2" a wrong one.
        Do("back", "open 0", "answer 1");
        Assert.Equal("Right", Sound());
        Assert.Equal("2+2?", scene.RW.Question.text);
        Do("answer 2");
        Assert.Equal("Wrong", Sound());
        Assert.Equal(1, Saved()[0].rightanswers);
        // One right answer out of two questions gives 1 / 2 = 50%.
        Assert.Equal(50f, Saved()[0].clear_percentage);
        Assert.Equal("0 Name: Math | Difficulty: Easy | Score: 1 | Clear Percentage: 50% | Items: 2", Rows().Single());

        Assert.True(scene.Results.gameObject.activeSelf);
        Assert.Equal("Answer Accuracy: 50%", scene.Results.ScorePercentage.text);
        Assert.Equal("Total Score: 1", scene.Results.Score.text);
        List<ResultAnswer> results = scene.Results.Content.Cast<Transform>().Select(r => r.GetComponent<ResultAnswer>()).ToList();
        Assert.Equal(new[] { "Q: 1", "Q: 2" }, results.Select(r => r.QuestionNumber.text));
        Assert.Equal(new[] { "a", "a" }, results.Select(r => r.Answer.text));
        // Green marks the question answered rightly and red the one answered wrongly.
        Assert.Equal(new[] { Color.green, Color.red }, results.Select(r => r.BG.color));
    }

    [Fact]
    public void EditChangesTextsRightAnswerAndQuestionsAndSavesThem()
    {
        Start(1f, Set("Math", "1+1?"));
        // "right 2" stores index 1, so the second answer background turns green and the others
        // red.
        Do("edit on", "question 2+2?", "ans 2 4", "right 2");
        Assert.Equal(new[] { Color.red, Color.green, Color.red, Color.red }, scene.RW.Bg.Select(b => b.color));
        Assert.Equal(1, Saved()[0].questions[0].rightans);

        // Two questions are added, the last of them is removed again, and only "2+2?" and "3+3?"
        // remain to be saved.
        Do("add", "next", "question 3+3?", "add", "next", "remove", "save", "edit off");
        Assert.Equal("3+3?", scene.RW.Question.text);
        // Leaving edit mode sets the answer backgrounds back to white.
        Assert.Equal(Color.white, scene.RW.Bg[1].color);
        Restart();
        List<_questions> questions = scene.RS.data[0].questions;
        Assert.Equal(new[] { "2+2?", "3+3?" }, questions.Select(q => q._Question));
        Assert.Equal("4", questions[0].ans2);
        Do("back");
        Assert.False(scene.RW.gameObject.activeSelf);
    }

    [Fact]
    public void RowRenamesInRenameModeAndDeletesInDeleteMode()
    {
        Start(1f, Set("Math", "1+1?"), Set("Art", "Red?"));
        // In rename mode, opening a row shows the rename box instead of the quiz.
        Do("back", "rename", "open 1");
        Assert.True(scene.RenameBox.activeSelf);
        Assert.False(scene.RW.gameObject.activeSelf);
        Do("name Music", "rename");
        Assert.Equal("1 Name: Music | Difficulty: Easy | Score: 0 | Clear Percentage: 0% | Items: 1", Rows()[1]);

        // In delete mode, opening row 0 removes Math, and Music moves up to number 0.
        Do("delete", "open 0");
        Assert.Equal("0 Name: Music | Difficulty: Easy | Score: 0 | Clear Percentage: 0% | Items: 1", Rows().Single());
        Restart();
        Assert.Equal("Music", Saved().Single()._dataName);
        Assert.Single(Rows());
    }

    [Fact]
    public void VolumeFollowsSliderAndIsSavedWithSets()
    {
        Start(1f);
        Do("volume 0.25");
        // The audio volume follows the slider at once, but the key is only written by "save".
        Assert.Equal(0.25f, scene.Player.Audio.volume);
        Do("save");
        Assert.Equal(0.25f, ES3.Load<float>("volume"));
    }

    [Fact]
    public void PopupConfirmsQuitAndImageIsPicked()
    {
        Start(1f);
        bool quit = false;
        Application.quitting += () => quit = true;
        Do("quit");
        Assert.Equal(new[] { "Are you sure?", "Confirmin to continue", "Yes" }, UIPopup.shown.texts);
        // Declining closes the popup with the Back sound and does not quit.
        Do("no");
        Assert.Null(UIPopup.shown);
        Assert.Equal("Back", Sound());
        Assert.False(quit);
        Do("quit", "yes");
        Assert.Equal("Confirm", Sound());
        Assert.True(quit);

        string image = Path.Combine(Application.persistentDataPath, "cat.png");
        File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
        // The console supplies two paths: first an existing file, then one that does not exist.
        Console.SetIn(new StringReader(image + "\n" + image + ".missing\n"));
        Do("image");
        Texture2D texture = (Texture2D)scene.RS.rawImage.texture;
        Assert.Equal("cat.png", texture.name);
        Assert.Equal(3, texture.bytes.Length);
        Do("image");
        // The missing file leaves the texture picked before in place.
        Assert.Same(texture, scene.RS.rawImage.texture);
    }

    [Fact]
    public void SignalHelpersReachTheirListeners()
    {
        Start(1f);
        int clicks = 0, creates = 0, updates = 0;
        scene.RS.onClickEvent.AddListener(() => clicks++);
        scene.RS.onCreateSaveUpdate += () => creates++;
        scene.RS.UpdateUI += () => updates++;
        Do("back");
        scene.RS.onclickEventTrigger();
        Assert.True(scene.RW.gameObject.activeSelf);
        // The window opens at once, yet the click listener has not been called until the player
        // loop runs.
        Assert.Equal(0, clicks);
        scene.RS.createsaveupdate();
        scene.RS._LateUpdated();
        PlayerLoop.RunUntilIdle();
        Assert.Equal(1, clicks);
        Assert.Equal(1, creates);
        // UpdateUI is raised twice once both helpers have run and the loop has gone idle.
        Assert.Equal(2, updates);
    }

    [Fact]
    public void EditRulesKeepIndicesAndAnswersInRange()
    {
        Start(1f, Set("Math", "1+1?"));
        // Neither command changes the right answer away from 0 here.
        Do("right 3", "right 9");
        Assert.Equal(0, scene.RS.data[0].questions[0].rightans);
        Do("remove");
        // Removing the only question leaves it in place, and "prev" on question 0 stays there.
        Assert.Single(scene.RS.data[0].questions);
        Do("prev");
        Assert.Equal(0, scene.RW._QuestionNum);

        Do("add", "next");
        // A newly added question shows the placeholder prompts in place of texts.
        Assert.Equal("Input a Question", scene.RW.Question.text);
        Assert.All(scene.RW.Answer, a => Assert.Equal("Input an answer", a.text));
        Do("next");
        // With two questions, a further "next" stays on index 1.
        Assert.Equal(1, scene.RW._QuestionNum);
    }

    [Fact]
    public void QuizOfOneQuestionEndsAfterOneAnswer()
    {
        Start(1f, Set("Math", "1+1?"));
        Do("answer 1");
        Assert.True(scene.Results.gameObject.activeSelf);
        Assert.Equal("Total Score: 1", scene.Results.Score.text);
        // A one-question set ends after that answer, and one right answer gives 100%.
        Assert.Equal("Answer Accuracy: 100%", scene.Results.ScorePercentage.text);
    }

    [Fact]
    public void PopupOfUnknownNameShowsNothing()
    {
        Start(1f);
        scene.Popup.PopupName = "Missing";
        // No popup is shown when no popup has the given name.
        Do("quit");
        Assert.Null(UIPopup.shown);
    }
}
