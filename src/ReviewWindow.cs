/*
 * Runs one reviewer from ReviewerSaves.data both as a quiz and as an editor. Each frame, Update
 * copies the current question's right-answer index into rightAnsNum and the rightans flags, and
 * _edit colours the answer backgrounds from that value when editing is on. In quiz mode,
 * AnswerEvent starts the delayed coroutine: it grades the tapped slot, records 0 or 1 in
 * ReviewerSaves.tempAnswers, and advances. On the last question it instead saves the score and
 * sends the Results signal. Ans maps each on-screen slot to a stored answer index, so shuffling
 * reorders the answers without touching the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Doozy.Runtime.Signals;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Doozy.Runtime.Reactor.Animators;
using Color = UnityEngine.Color;

/// <summary>
/// Pairs the text shown in a slot with the index (0 to 3) of the stored answer it came from.
/// Grading compares that index with the question's rightans.
/// </summary>
[Serializable]
public class AnswerHolder
{
    public string Answer;
    public int answerNum;
}

public class ReviewWindow : MonoBehaviour
{
    [Space]
    public AnswerHolder[] Ans = new AnswerHolder[4];
    public TextMeshProUGUI QuestionNum;
    public TMP_InputField Question;
    public TextMeshProUGUI Question_items;
    public Toggle Edit;
    public Toggle UseImmage;
    public TMP_InputField[] Answer;
    [Header("-------------------------")]
    public Image[] Bg;
    public RawImage[] ImageAnswer;
    /// <summary>
    /// Update sets these so that only the entry at the current right-answer index, in stored order,
    /// is true.
    /// </summary>
    public bool[] rightans = new bool[4];
    [Header("-------------------------")]
    public UIAnimator[] UIanimator;

    public UIAnimator[] UIcolors;
    [Header("-------------------------")]


    public Color defaultColor;
    [Space]

    public int DataNum;

    /// <summary>
    /// Zero-based index of the current question; the label shows it plus one.
    /// </summary>
    public int _QuestionNum;
    /// <summary>
    /// Counts correct answers in the current run. It is reset when a run ends or when ResetValues
    /// is called.
    /// </summary>
    public int rightanscount;
    public float rightanspercentage;

    /// <summary>
    /// Update copies this from the current question every frame, and _edit reads it.
    /// </summary>
    private int rightAnsNum;

    public bool edit;
    /// <summary>
    /// True while the current question is the final one, so the next graded answer ends the run
    /// instead of advancing.
    /// </summary>
    public bool lastquestion;
    /// <summary>
    /// Blocks new answers while delayed runs its timed sequence.
    /// </summary>
    private bool clickable;

    public ReviewerSaves RS;

    public AnswerHolder tempAns;
    public AudioPlayer AudioPlayer;


    private void Awake()
    {
        rightanscount = 0;
        rightanspercentage = 0f;
        lastquestion = false;
        clickable = true;
        edit = false;


    }
    /// <summary>
    /// Recomputes the labels and flags every frame from the stored question, so edits to rightans
    /// show without an explicit refresh. Any value other than 0, 1 or 2 is treated as slot 3.
    /// </summary>
    private void Update()
    {
        Question_items.text = "Question Items:" + RS.data[DataNum].questions.Count;
        QuestionNum.text = "Question: " + (_QuestionNum + 1);

        rightAnsNum = RS.data[DataNum].questions[_QuestionNum].rightans;
        if (rightAnsNum == 0)
        {
            rightans[0] = true;
            rightans[1] = false;
            rightans[2] = false;
            rightans[3] = false;
        }
        else if (rightAnsNum == 1)
        {
            rightans[0] = false;
            rightans[1] = true;
            rightans[2] = false;
            rightans[3] = false;
        }
        else if (rightAnsNum == 2)
        {
            rightans[0] = false;
            rightans[1] = false;
            rightans[2] = true;
            rightans[3] = false;
        }
        else
        {
            rightans[0] = false;
            rightans[1] = false;
            rightans[2] = false;
            rightans[3] = true;
        }
    }

    /// <summary>
    /// Moves forward only when another question exists; for example, with 3 questions and
    /// _QuestionNum at 2, nothing happens. A blank stored question shows placeholder texts instead
    /// of its stored answers.
    /// </summary>
    public void NextQuestion()
    {
        if (_QuestionNum + 1 < RS.data[DataNum].questions.Count)
        {
            _QuestionNum++;
            StartCoroutine("_edit");
            if (String.IsNullOrWhiteSpace(RS.data[DataNum].questions[_QuestionNum]._Question))
            {
                
                Question.text = "Input a Question";
                for (int i = 0; i < Answer.Length; i++)
                {
                    Answer[i].text = "Input an answer";
                }
                
            }
            else
            {
                Question.text = RS.data[DataNum].questions[_QuestionNum]._Question;
                setAnswers();
            }
        }



    }

    public void PreviousQuestion()
    {
        if (_QuestionNum > 0)
        {
            _QuestionNum--;
            StartCoroutine("_edit");
            if (String.IsNullOrWhiteSpace(RS.data[DataNum].questions[_QuestionNum]._Question))
            {
                
                Question.text = "Input a Question";
                for (int i = 0; i < Answer.Length; i++)
                {
                    Answer[i].text = "Input an answer";
                }
                
            }
            else
            {
                Question.text = RS.data[DataNum].questions[_QuestionNum]._Question;
                setAnswers();
            }
        }
    }

    /// <summary>
    /// Appends a question with null texts and rightans 0. Nothing is saved or redrawn here.
    /// </summary>
    public void AddQuestion()
    {
        RS.data[DataNum].questions.Add(new _questions());
    }

    /// <summary>
    /// Writes the question field's text into the current stored question in memory only; saving is
    /// a separate step.
    /// </summary>
    public void EQ()
    {
        RS.EditQuestion(DataNum, _QuestionNum, Question.text);
    }

    /// <summary>
    /// ans picks both the input field and the stored answer, so field 0 goes to ans1 and field 3 to
    /// ans4.
    /// </summary>
    public void EA(int ans)
    {
        RS.EditAnswer(DataNum, _QuestionNum, ans, Answer[ans].text);
    }

    /// <summary>
    /// Stores a, or 0 for any value outside 0 to 3, as the right answer. It then recolours the
    /// slots and saves at once.
    /// </summary>
    public void ERA(int a)
    {
        if(a == 0)
        {
            RS.EditRightAns(DataNum, _QuestionNum, 0);
        }else if(a == 1)
        {
            RS.EditRightAns(DataNum, _QuestionNum, 1);
        }else if(a == 2)
        {
            RS.EditRightAns(DataNum, _QuestionNum, 2);
        }else if( a == 3)
        {
            RS.EditRightAns(DataNum, _QuestionNum, 3);
        }
        else
        {
            RS.EditRightAns(DataNum, _QuestionNum, 0);
        }
        rightAnswerVisual();
        saveData();
    }

    public void saveData()
    {
        RS._SaveData();
    }

    /// <summary>
    /// ans is the on-screen slot. Taps while a previous answer is still being animated are ignored.
    /// </summary>
    public void AnswerEvent(int ans)
    {
        if (clickable == true)
        {
            StartCoroutine(delayed(ans));

        }
    }

    /// <summary>
    /// Grades slot ans by comparing its stored answer index with the question's rightans. It plays
    /// a sound, records 1 or 0 in tempAnswers, and flashes the slot green or red; on a miss it also
    /// marks the correct slot green. After the waits it either shows the next question or, on the
    /// last one, stores the score and percentage, saves, rebuilds the save rows and sends the
    /// Results signal.
    /// </summary>
    IEnumerator delayed(int ans)
    {
        // Cleared first, so taps during the waits below do nothing until clickable is restored at
        // the end.
        clickable = false;
        if(lastquestion == true)
        {
            if(Ans[ans].answerNum != RS.data[DataNum].questions[_QuestionNum].rightans)
            {

                AudioPlayer.PlayWrong();
                ReviewerSaves.inst.tempAnswers[_QuestionNum] = 0;

                Bg[ans].color = Color.red;

                // Finds the slot whose stored index is the right answer, wherever the shuffle put
                // it.
                for (int i = 0; i < 4; i++)
                {
                    if (RS.data[DataNum].questions[_QuestionNum].rightans == Ans[i].answerNum)
                    {
                        Bg[i].color = Color.green;
                    }
                   

                }

            }
            else
            {
                AudioPlayer.PlayRight();
                ReviewerSaves.inst.tempAnswers[_QuestionNum] = 1;
                Bg[ans].color = Color.green;
                rightanscount += 1;

            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 4; i++)
            {

                Bg[i].color = defaultColor;
            }

            yield return new WaitForSeconds(0.5f);

            // Computes the share of all questions answered right; for example, 3 right out of 4
            // gives 75.
            rightanspercentage = ((float)rightanscount / RS.data[DataNum].questions.Count) * 100;

            yield return new WaitForSeconds(0.5f);

            lastquestion = false;

            for (int i = 0; i < 4; i++)
            {
                UIanimator[i].Play();
            }

            
            yield return new WaitForSeconds(0.9f);

            // The score and percentage are written onto the reviewer and saved before the counter
            // is reset.
            RS.data[DataNum].rightanswers = rightanscount;
            RS.data[DataNum].clear_percentage = rightanspercentage;
            RS._SaveData();
            yield return new WaitForSeconds(0.5f);
            clickable = true;
            // Reset after the score is stored, so the next run starts from zero.
            rightanscount = 0;
            // Rebuilds the save rows so they show the new score.
            RS._LateUpdated();

            triggerSignal();
            

        }
        else
        {
            if (Ans[ans].answerNum != RS.data[DataNum].questions[_QuestionNum].rightans)
            {

                AudioPlayer.PlayWrong();
                ReviewerSaves.inst.tempAnswers[_QuestionNum] = 0;

                Bg[ans].color = Color.red;

                for (int i = 0; i < 4; i++)
                {
                    if (RS.data[DataNum].questions[_QuestionNum].rightans == Ans[i].answerNum)
                    {
                        Bg[i].color = Color.green;
                    } 
                }
                
            }
            else
            {
                AudioPlayer.PlayRight();
                ReviewerSaves.inst.tempAnswers[_QuestionNum] = 1;
                Bg[ans].color = Color.green;
                rightanscount += 1;

            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 4; i++)
            {

                Bg[i].color = defaultColor;
            }

            yield return new WaitForSeconds(0.5f);


            for (int i = 0; i < 4; i++)
            {
                UIanimator[i].Play();
            }

            

            yield return new WaitForSeconds(0.9f);

            // Advances to the next question; the last-question branch above is the one that ends
            // the run instead.
            _QuestionNum += 1;
            Question.text = RS.data[DataNum].questions[_QuestionNum]._Question;
            // Fills the slots in the current Ans order, so the answers keep the order the last
            // shuffle gave them.
            setAnswers();
            yield return new WaitForSeconds(0.5f);
            
            // Counts unanswered questions as misses; for example, 2 right out of 5 questions gives
            // 40 here.
            rightanspercentage = ((float)rightanscount / RS.data[DataNum].questions.Count) * 100;



            // Flags the new question as final when it sits at the last index (for example, index 4
            // of 5), so its answer takes the ending branch.
            if (_QuestionNum + 1 == RS.data[DataNum].questions.Count)
            {
                lastquestion = true;
            }
            clickable = true;
        }

    }

    public void _update()
    {
        RS._LateUpdated();
    }

    /// <summary>
    /// Keeps at least one question. After removing the current one, it steps back one place unless
    /// already at the first, then shows that question's answers in stored order and saves. For
    /// example, deleting index 0 of 3 leaves index 0 showing what was the second question.
    /// </summary>
    public void deleteQuestion()
    {
        if(RS.data[DataNum].questions.Count != 1)
        {
            RS.deleteQuestion(DataNum, _QuestionNum);
            if (_QuestionNum > 0)
            {
                _QuestionNum -= 1;
            }
            Question.text = RS.data[DataNum].questions[_QuestionNum]._Question;
            Answer[0].text = RS.data[DataNum].questions[_QuestionNum].ans1;
            Answer[1].text = RS.data[DataNum].questions[_QuestionNum].ans2;
            Answer[2].text = RS.data[DataNum].questions[_QuestionNum].ans3;
            Answer[3].text = RS.data[DataNum].questions[_QuestionNum].ans4;
            RS._SaveData();
        }
    }

    /// <summary>
    /// Both branches start _edit, which itself chooses default or right/wrong colours from edit.
    /// </summary>
    public void rightAnswerVisual()
    {
        Debug.Log("updating visuals");
        

        if (edit == false)
        {
            StartCoroutine("_edit");
        }
        else
        {
            StartCoroutine("_edit");
        }


    }

    /// <summary>
    /// With edit off, resets all slots to defaultColor. With edit on, marks the slot at the stored
    /// right-answer index green and the rest red, indexing Bg by stored order rather than by the
    /// shuffled Ans order.
    /// </summary>
    IEnumerator _edit()
    {
        // The short wait lets Update refresh rightAnsNum for the current question before the
        // colours use it.
        yield return new WaitForSeconds(0.1f);
        if (edit == false)
        {
            for (int i = 0; i < 4; i++)
            {

                Bg[i].color = defaultColor;
            }
        }
        else
        {
            Debug.Log("setting color");
            if (rightAnsNum == 0)
            {
                Bg[0].color = Color.green;
                Bg[1].color = Color.red;
                Bg[2].color = Color.red;
                Bg[3].color = Color.red;
            }
            else if (rightAnsNum == 1)
            {
                Bg[0].color = Color.red;
                Bg[1].color = Color.green;
                Bg[2].color = Color.red;
                Bg[3].color = Color.red;
            }
            else if (rightAnsNum == 2)
            {
                Bg[0].color = Color.red;
                Bg[1].color = Color.red;
                Bg[2].color = Color.green;
                Bg[3].color = Color.red;
            }
            else
            {
                Bg[0].color = Color.red;
                Bg[1].color = Color.red;
                Bg[2].color = Color.red;
                Bg[3].color = Color.green;
            }
        }
    }

    /// <summary>
    /// Copies the toggle state into edit; colours change only on the next _edit run.
    /// </summary>
    public void editToggle()
    {
        if(Edit.isOn == true)
        {
            edit = true;
        }
        else
        {
            edit = false;
        }
    }

    public void EditOn()
    {
        edit = true;
    }
    public void EditOff()
    {
        edit = false;
    }

    public void resetcolor()
    {
        Debug.Log("Reseting color");
        Bg[0].color = defaultColor;
        Bg[1].color = defaultColor;
        Bg[2].color = defaultColor;
        Bg[3].color = defaultColor;
    }

    /// <summary>
    /// Sizes tempAnswers to one entry per question, each 0 (read as wrong) until graded. A
    /// single-question reviewer is marked as already on its last question.
    /// </summary>
    public void setTempAnswers()
    {
        if(RS.data[DataNum].questions.Count == 1)
        {
            lastquestion = true;
        }
        ReviewerSaves.inst.tempAnswers = new int[ReviewerSaves.inst.data[DataNum].questions.Count];
    }

    /// <summary>
    /// Resolves each slot's stored index to its answer text, then copies the texts into the four
    /// input fields. For example, an Ans order of 2, 0, 3, 1 shows ans3, ans1, ans4, ans2. A holder
    /// with an index outside 0 to 3 keeps its old text.
    /// </summary>
    public void setAnswers()
    {
        

        Question.text = ReviewerSaves.inst.data[DataNum].questions[_QuestionNum]._Question;
        for (int i = 0; i < 4; i++)
        {
            if (Ans[i].answerNum == 0)
            {
                Ans[i].Answer = RS.data[DataNum].questions[_QuestionNum].ans1;
            }
            else if (Ans[i].answerNum == 1)
            {
                Ans[i].Answer = RS.data[DataNum].questions[_QuestionNum].ans2;

            }
            else if (Ans[i].answerNum == 2)
            {
                Ans[i].Answer = RS.data[DataNum].questions[_QuestionNum].ans3;

            }
            else if (Ans[i].answerNum == 3)
            {
                Ans[i].Answer = RS.data[DataNum].questions[_QuestionNum].ans4;

            }
        }


        for (int i = 0; i < 4; i++)
        {
            Answer[i].text = Ans[i].Answer;
        }
    }
    /// <summary>
    /// Rewrites the indices by slot position and leaves the texts already in the holders as they
    /// are.
    /// </summary>
    public void setRealnumbers()
    {
        Ans[0].answerNum = 0;
        Ans[1].answerNum = 1;
        Ans[2].answerNum = 2;
        Ans[3].answerNum = 3;
    }

    public void Randomizer()
    {
       StartCoroutine(sequencer());
        
    }

    /// <summary>
    /// Shuffles, then after a short wait refills the fields from the new order.
    /// </summary>
    IEnumerator sequencer()
    {
        Shuffle();
        yield return new WaitForSeconds(0.01f);
        setAnswers();

    }

    public void Shuffle()
    {

        // Each slot but the last swaps with a random slot from itself to the end, so every order is
        // equally likely.
        for (int t = 0; t < Ans.Length-1; t++)
        {

            int rand = UnityEngine.Random.Range(t, Ans.Length);
            // Holders are swapped as whole objects, so each text stays paired with its stored
            // index.
            tempAns = Ans[rand];
            Ans[rand] = Ans[t];
            Ans[t] = tempAns;
        }
        
    }

    /// <summary>
    /// Sent from delayed once per finished run.
    /// </summary>
    public void triggerSignal()
    {
        Signal.Send("Reviewer", "Results");
    }

    /// <summary>
    /// Starts a run again at the first question with a zero score. lastquestion is cleared only
    /// when there is more than one question, so a one-question reviewer stays on its ending branch.
    /// </summary>
    public void ResetValues()
    {
       
        _QuestionNum = 0;
        rightanscount = 0;
        rightanspercentage = 0f;
       
        if(RS.data[DataNum].questions.Count != 1)
        {
            lastquestion = false;
        }
    }

}
