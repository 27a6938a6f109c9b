/*
 * Fills one result row with a question, an answer and a one-based number. It tints the row's
 * background by whether the stored answer code is zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResultAnswer : MonoBehaviour
{
    public TMP_InputField Question;
    public TMP_InputField Answer;
    public TextMeshProUGUI QuestionNumber;


    public Image BG;

    public Color RightColor;
    public Color WrongColor;


    public void SetData(int q, string question, string answer, int ans)
    {
        Question.text = question;
        Answer.text = answer;
        QuestionNumber.text = "Q: " + (q + 1);

        // Zero marks a wrong answer; any other value counts as right.
        if(ans == 0)
        {
            BG.color = WrongColor;
        }
        else
        {
            BG.color = RightColor;

        }
    }
}
