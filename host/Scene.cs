// The scene: plays the part of the Unity scene, building the objects, filling their inspector
// fields and wiring the signals the UI listens to.
using System.Collections.Generic;
using System.Reflection;
using Doozy.Runtime.Reactor.Animators;
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Components;
using Doozy.Runtime.UIManager.Containers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that Program drives and reads, the ones a Unity scene would hand over through
/// its inspector.
/// </summary>
public class Scene
{
    public ReviewerSaves RS;
    public ReviewWindow RW;
    public AudioPlayer Player;
    public SavePannelCreator Creator;
    public TMP_InputField NameField;
    public TMP_InputField DifficultyField;
    public Transform Content;
    public Results Results;
    public GameObject RenameBox;
    public TMP_InputField RenameInput;
    public Popup Popup;
    public PopupSound PopupSound;
    public FileBrowserUpdate Browser;

    /// <summary>
    /// Builds everything in one pass before any frame runs. Objects made here stay active unless
    /// switched off, so the first frame calls their Awake and Start.
    /// </summary>
    public Scene()
    {
        // Prefabs wait under an inactive object, so they never run.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        // Row template that ReviewerSaves receives as SavePrefab; each text sits on its own child
        // object.
        SavePannels row = Make<SavePannels>("Row", prefabs);
        row.Name = Make<TextMeshProUGUI>("Name", row.transform);
        row.Difficulty = Make<TextMeshProUGUI>("Difficulty", row.transform);
        row.score = Make<TextMeshProUGUI>("Score", row.transform);
        row.percentage = Make<TextMeshProUGUI>("Percentage", row.transform);
        row.Items = Make<TextMeshProUGUI>("Items", row.transform);

        ResultAnswer resultRow = Make<ResultAnswer>("ResultRow", prefabs);
        resultRow.Question = Input("Question", resultRow.transform);
        resultRow.Answer = Input("Answer", resultRow.transform);
        resultRow.QuestionNumber = Make<TextMeshProUGUI>("QuestionNumber", resultRow.transform);
        resultRow.BG = Make<Image>("BG", resultRow.transform);
        // The colours a result row uses for right and wrong answers, the same two that Program
        // names green and red.
        resultRow.RightColor = Color.green;
        resultRow.WrongColor = Color.red;

        // A null parent leaves the object at the root, where only its own active flag counts.
        Player = Make<AudioPlayer>("AudioPlayer", null);
        Player.Audio = Player.gameObject.AddComponent<AudioSource>();
        Player.Click = new AudioClip { name = "Click" };
        Player.Wrong = new AudioClip { name = "Wrong" };
        Player.Right = new AudioClip { name = "Right" };
        Player.Back = new AudioClip { name = "Back" };
        // Clip holds two entries: the same Click clip first, then a separate Confirm clip.
        Player.Clip.Add(Player.Click);
        Player.Clip.Add(new AudioClip { name = "Confirm" });

        RS = Make<ReviewerSaves>("ReviewerSaves", null);
        RW = Make<ReviewWindow>("ReviewWindow", null);
        for (int i = 0; i < 4; i++)
        {
            // Four answer holders numbered 0 to 3, matching the four answer fields below.
            RW.Ans[i] = new AnswerHolder { answerNum = i };
        }
        RW.QuestionNum = Make<TextMeshProUGUI>("QuestionNum", RW.transform);
        RW.Question_items = Make<TextMeshProUGUI>("Question_items", RW.transform);
        RW.Question = Input("Question", RW.transform);
        RW.Edit = Make<Toggle>("Edit", RW.transform);
        RW.UseImmage = Make<Toggle>("UseImmage", RW.transform);
        RW.Answer = new TMP_InputField[4];
        RW.Bg = new Image[4];
        RW.ImageAnswer = new RawImage[4];
        RW.UIanimator = new UIAnimator[4];
        // Index i of each array belongs to answer i + 1. Program prints indices 0 to 3, so every
        // array needs four entries.
        for (int i = 0; i < 4; i++)
        {
            RW.Answer[i] = Input("Answer" + (i + 1), RW.transform);
            RW.Bg[i] = Make<Image>("Bg" + (i + 1), RW.transform);
            RW.ImageAnswer[i] = Make<RawImage>("ImageAnswer" + (i + 1), RW.transform);
            RW.UIanimator[i] = Make<UIAnimator>("UIanimator" + (i + 1), RW.transform);
        }
        // White as the default background, which ColorName prints as default.
        RW.defaultColor = Color.white;
        RW.RS = RS;
        RW.AudioPlayer = Player;

        // The shipped set, made the way CreateReviewer makes one.
        _questions question = new _questions { _Question = "New Question 1", ans1 = "ans1", ans2 = "ans2", ans3 = "ans3", ans4 = "ans4" };
        // Put straight into the list before the first frame, so one set with one question exists
        // from the start.
        RS.data = new List<_Data> { new _Data { _dataName = "Sample", _difficulty = "Easy", questions = new List<_questions> { question } } };
        Content = new GameObject("Content").transform;
        // Stays hidden until the RenameSignal signal shows it, and the name command hides it
        // again.
        RenameBox = new GameObject("RenameBox");
        RenameBox.SetActive(false);
        RenameInput = Input("RenameInput", RenameBox.transform);
        // These ReviewerSaves fields are private, so Set fills them by reflection. Each name must
        // match a field exactly.
        Set(RS, "SavePrefab", row.gameObject);
        Set(RS, "Content", Content);
        Set(RS, "ReviewerWindow", RW.transform);
        Set(RS, "RenameInput", RenameInput);
        RS.onClickEvent = new UnityEvent();
        RS.Player = Player;
        RS.slider = Make<UISlider>("Volume", null);
        RS.slider.value = 1f;
        RS.rawImage = Make<RawImage>("Image", null);

        Creator = Make<SavePannelCreator>("SavePannelCreator", null);
        NameField = Input("Name", Creator.transform);
        DifficultyField = Input("Difficulty", Creator.transform);
        Set(Creator, "_name", NameField);
        Set(Creator, "difficulty", DifficultyField);
        // The creator gets both the input fields and their text components, which hold the text as
        // shown.
        Set(Creator, "NameInput", NameField.textComponent);
        Set(Creator, "DifficultyInput", DifficultyField.textComponent);

        Results = Make<Results>("Results", null);
        // Results stays hidden until the Results signal activates it.
        Results.gameObject.SetActive(false);
        Results.ScorePercentage = Make<TextMeshProUGUI>("ScorePercentage", Results.transform);
        Results.Score = Make<TextMeshProUGUI>("Score", Results.transform);
        Results.ResultAnswer = resultRow.gameObject;
        Results.Content = new GameObject("Content").transform;
        // Result rows go under this Content, which Program lists while Results is showing.
        Results.Content.SetParent(Results.transform);
        Results.RW = RW;
        Results.RS = RS;

        Popup = Make<Popup>("Popup", null);
        PopupSound = Popup.gameObject.AddComponent<PopupSound>();
        // This category and name are the pair that OnSignal answers with RS.quit.
        Popup.SignalCategory = "Reviewer";
        Popup.SignalName = "Quit";
        // Listeners run in the order they were added, so the confirm sound plays before the signal
        // is sent.
        Popup.OnPopupButtonClicked.AddListener(PopupSound.playConfirm);
        Popup.OnPopupButtonClicked.AddListener(Popup.TriggerSignal);
        // UIPopup.Get finds only registered names, so this makes the Confirmation popup available.
        UIPopup.registered.Add("Confirmation");

        Browser = Make<FileBrowserUpdate>("FileBrowser", null);
        // The browser and ReviewerSaves share one RawImage, the one Program reads for the image
        // line.
        Browser.rawImage = RS.rawImage;

        // Received is static, and PlayerLoop.Unload clears it so that a later scene doesn't get
        // this scene's listener.
        Signal.Received += OnSignal;
    }

    /// <summary>
    /// Stands in for the scene's signal listeners. Signals outside the Reviewer category, and names
    /// not tested here, change nothing.
    /// </summary>
    void OnSignal(string category, string name)
    {
        if (category != "Reviewer")
        {
            return;
        }
        if (name == "SaveItem")
        {
            RW.gameObject.SetActive(true);
        }
        else if (name == "Results")
        {
            // Activated before SetData runs, so SetData fills a view that is already showing.
            Results.gameObject.SetActive(true);
            Results.SetData();
        }
        else if (name == "RenameSignal")
        {
            RenameBox.SetActive(true);
        }
        else if (name == "Quit")
        {
            RS.quit();
        }
    }

    /// <summary>
    /// The new object joins the player loop when it is made, so its behaviour gets Awake, Start and
    /// Update while it is active in the hierarchy.
    /// </summary>
    static T Make<T>(string name, Transform parent) where T : Component, new()
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj.AddComponent<T>();
    }

    // An input field with the text component that shows its text.
    static TMP_InputField Input(string name, Transform parent)
    {
        // The text component is a child named Text; without it the field would show its text
        // nowhere.
        TMP_InputField input = Make<TMP_InputField>(name, parent);
        input.textComponent = Make<TextMeshProUGUI>("Text", input.transform);
        return input;
    }

    // Fills a private field that the inspector fills in Unity.
    static void Set(object target, string field, object value)
    {
        // Looks only among non-public instance fields. A wrong name makes GetField return null,
        // and the call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
