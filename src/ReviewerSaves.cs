/*
 * Holds all reviewers in the data list, each a named set of questions, and persists the list with
 * ES3 under the key data. A single instance is exposed through inst. Start loads any saved data,
 * then opens the reviewer window. lateUpdate rebuilds one list row per reviewer and raises
 * UpdateUI twice, two seconds apart. The editing methods change data in memory only, so a save
 * must follow for changes to survive a restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Doozy.Runtime.Signals;
using Doozy.Runtime.UIManager.Components;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One question: four answer texts, plus rightans, the zero-based index of the correct one (0 means
/// ans1).
/// </summary>
[Serializable]
public class _questions
{
    public string _Question;
    public string ans1;
    public string ans2;
    public string ans3;
    public string ans4;
    public bool image;
    public RawImage imageAns1;
    public RawImage imageAns2;
    public RawImage imageAns3;
    public RawImage imageAns4;

    public int rightans;
}
[Serializable]
public class _Data
{
    public string _dataName;
    public string _difficulty;
    public int items;
    /// <summary>
    /// Accuracy of the last finished run as a percentage; rightanswers holds that run's count of
    /// right answers.
    /// </summary>
    public float clear_percentage;
    public int rightanswers;

    public List<_questions> questions;
}

public class ReviewerSaves : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake. A later duplicate destroys only its own component.
    /// </summary>
    public static ReviewerSaves inst { get; private set; }

    private void Awake()
    {
        if (inst != null && inst != this)
        {
            Destroy(this);
        }
        else
        {
            inst = this;
        }


        canDelete = false;
    }
    public List<_Data> data;

    public bool canDelete;
    public bool canRename;

    [SerializeField] private GameObject SavePrefab;
    [SerializeField] private Transform Content;
    [SerializeField] private Transform ReviewerWindow;

    [SerializeField] private TMP_InputField RenameInput;

    public UnityEvent onClickEvent;

    public Image Rename;

    public int dataToRename;
    public ReviewWindow rw;

    /// <summary>
    /// Holds each question's result for the current run, 1 for right and 0 for wrong, indexed like
    /// the open reviewer's questions.
    /// </summary>
    public int[] tempAnswers;
    public RawImage rawImage;
    public string path;

    public AudioPlayer Player;

    public UISlider slider;

    /// <summary>
    /// Replaces the inspector-set list only when the data key loads as non-null.
    /// </summary>
    private void Start()
    {
        

        if (ES3.Load<List<_Data>>("data", null) != null)
        {
            _LoadData();
        }
        rw = ReviewerWindow.GetComponent<ReviewWindow>();
        OpenReviewer("default", 0, "0", "1", "2", "3");
    }

    /// <summary>
    /// Copies the slider value to the volume every frame, so moving the slider takes effect on the
    /// next frame.
    /// </summary>
    private void Update()
    {
        Player.Audio.volume = slider.value;
    }

    /// <summary>
    /// Builds a reviewer with one placeholder question whose right answer is ans1, appends it and
    /// rebuilds the rows. Nothing is saved here.
    /// </summary>
    public void CreateReviewer(string name, string diff)
    {
        
        _Data _data = new _Data();
        _data._dataName = name;
            _data._difficulty = diff;
            

           
           

                _questions _question = new _questions();
                _question._Question = "New Question 1";
                _question.ans1 = "ans1";
                _question.ans2 = "ans2";
                _question.ans3 = "ans3";
                _question.ans4 = "ans4";
                _question.rightans = 0;
            

            data.Add(_data);
            _data.questions = new List<_questions>() { _question };
            Instantiate(SavePrefab, Content, false);
            _LateUpdated();

    }
    public event Action onCreateSaveUpdate;
    /// <summary>
    /// Raises onCreateSaveUpdate only when something is subscribed, since invoking a null delegate
    /// would throw.
    /// </summary>
    public void createsaveupdate()
    {
        if (onCreateSaveUpdate != null)
        {
            Debug.Log("Creating Save....");
            onCreateSaveUpdate();
        }
        
    }
    public event Action UpdateUI;
    public void updateUI()
    {
        if (UpdateUI != null)
        {
            Debug.Log("UI Updating....");
            UpdateUI();
        }

    }
    /// <summary>
    /// Adds one row per reviewer, in list order, and gives each row its list index as Number. A
    /// reviewer saved without a question list shows 0 items.
    /// </summary>
    public void LoadSavedObjs()
    {
        for (int i = 0; i < data.Count; i++)
        {
            GameObject obj = Instantiate(SavePrefab, Content, false);
            obj.GetComponent<Saves>().Number = i;
            obj.GetComponent<Saves>().Name.text = "Name: " + data[i]._dataName.ToString();
            obj.GetComponent<Saves>().Difficulty.text = "Difficulty: " + data[i]._difficulty.ToString();
            obj.GetComponent<Saves>().score.text = "Score: " + data[i].rightanswers.ToString();
            obj.GetComponent<Saves>().percentage.text = "Clear Percentage: " + data[i].clear_percentage.ToString() + "%";
            if (data[i].questions != null)
            {
                obj.GetComponent<Saves>().Items.text = "Items: " + data[i].questions.Count.ToString();
            }
            else
            {
                obj.GetComponent<Saves>().Items.text = "Items: " + 0.ToString();
            }
        }
    }

    /// <summary>
    /// Does nothing while rename mode is on. Otherwise it shows the window at question 0, fills it,
    /// sizes tempAnswers, starts the shuffle and resets the slot indices, then sends the SaveItem
    /// signal.
    /// </summary>
    public void OpenReviewer(string Question, int _questionnum, string A1, string A2, string A3, string A4)
    {
        if (canRename == false)
        {
            ReviewerWindow.gameObject.SetActive(true);
            ReviewWindow rw = ReviewerWindow.GetComponent<ReviewWindow>();
            rw._QuestionNum = 0;
            rw.Question.text = Question;
            rw.setAnswers();
            rw.setTempAnswers();
            rw.Randomizer();
            rw.setRealnumbers();

            Signal.Send("Reviewer", "SaveItem");
            if (rw.edit == true)
            {
                rw.rightAnswerVisual();
            }
        }
        

    }
    public void CloseReviewer()
    {
        ReviewerWindow.gameObject.SetActive(false);
    }




    /// <summary>
    /// Writes the volume and the whole list to the default ES3 file, and the list again to a second
    /// file; _LoadData reads only the default one.
    /// </summary>
    public void _SaveData()
    {
        Debug.Log("Saving data....");

        ES3.Save("volume", Player.Audio.volume);
        ES3.Save("data", data);
        ES3.Save("data", data, "myFolder/myFile.es3");


    }
    
    /// <summary>
    /// If nothing is stored yet, the current list is written instead. Otherwise the list and the
    /// volume are replaced from storage, and the slider follows the volume.
    /// </summary>
    public void _LoadData()
    {
        if (ES3.Load<List<_Data>>("data", null) == null)
        {
            ES3.Save("data", data);
        }
        else
        {
            data = ES3.Load<List<_Data>>("data");
            Player.Audio.volume = ES3.Load<float>("volume");
            slider.value = ES3.Load<float>("volume");
        }
        StartCoroutine("lateUpdate");

        // The coroutine started above has built the rows from the list just read, so rows are
        // only built here if it made none.
        if(Content.childCount == 0)
        {
            LoadSavedObjs();
        }
        
       

    }

    public void _LateUpdated()
    {
        StartCoroutine("lateUpdate");
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old rows still exist while the new ones
    /// are added.
    /// </summary>
    IEnumerator lateUpdate()
    {
        foreach (Transform child in Content)
        {
            Destroy(child.gameObject);
        }
        LoadSavedObjs();
        updateUI();
        yield return new WaitForSeconds(2f);
        updateUI();
    }

    public void DeleteToggle()
    {
        if(canDelete == false)
        {
            canDelete = true;

        }
        else
        {
            canDelete = false;

        }

    }

    public void RenameToggle()
    {
        if(canRename == false)
        {
            canRename = true;

        }
        else
        {
            canRename = false;
        }
    }

    /// <summary>
    /// a selects the answer, from 0 for ans1 to 3 for ans4; any other value only logs and changes
    /// nothing.
    /// </summary>
    public void EditAnswer(int d, int qn, int a, string s)
    {
        if (a == 0)
        {
            data[d].questions[qn].ans1 = s;
        }
        else if(a == 1)
        {
            data[d].questions[qn].ans2 = s;
        }
        else if (a == 2)
        {
            data[d].questions[qn].ans3 = s;
        }
        else if (a == 3)
        {
            data[d].questions[qn].ans4 = s;
        }
        else
        {
            Debug.Log("No such question number");
        }

    }

    public void EditQuestion(int d, int qn, string question)
    {
        data[d].questions[qn]._Question = question;
    }

    public void EditRightAns(int d, int qn, int ra)
    {
        data[d].questions[qn].rightans = ra;
    }
    public void quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Removes by index, which shifts later questions down by one.
    /// </summary>
    public void deleteQuestion(int d, int qn)
    {
        data[d].questions.RemoveAt(qn);
    }

    /// <summary>
    /// Sends SaveItem first, then invokes onClickEvent after a short wait, so the event runs on a
    /// later frame.
    /// </summary>
    public void onclickEventTrigger()
    {
        Signal.Send("Reviewer", "SaveItem");
        StartCoroutine("delay");
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.01f);
        onClickEvent.Invoke();

    }

    /// <summary>
    /// Sends the rename signal only in rename mode.
    /// </summary>
    public void RenameActivate()
    {
        if(canRename == true)
        {
            Signal.Send("Reviewer", "RenameSignal");
        }
    }

    /// <summary>
    /// Remembers which reviewer renametitle1 will rename, and clears the input.
    /// </summary>
    public void Renametitle(int i)
    {
        dataToRename = i;
        RenameInput.text = "";
    }
    /// <summary>
    /// Applies the input text to the remembered reviewer in memory only.
    /// </summary>
    public void renametitle1()
    {
        data[dataToRename]._dataName = RenameInput.text;
    }

    public void RenameON()
    {
        canRename = true;
    }
    public void RenameOFF()
    {
        canRename = false;
    }
    public void DeleteON()
    {
        canDelete = true;
    }
    public void DeleteOFF()
    {
        canDelete = false;
    }
   
}
