/*
 * Fills the results screen for the reviewer the ReviewWindow has open. It writes the stored
 * accuracy and score, clears the previous rows under Content, and adds one ResultAnswer row per
 * question showing the correct answer's text. Each row is coloured from the matching entry of
 * ReviewerSaves.tempAnswers, so that array must hold at least as many entries as the reviewer has
 * questions.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Results : MonoBehaviour
{

    public TextMeshProUGUI ScorePercentage;
    public TextMeshProUGUI Score;
    
    [Header("------------------------")]
    public GameObject ResultAnswer;
    public Transform Content;
    public ReviewWindow RW; 
    public ReviewerSaves RS;

    public void SetData()
    {
        ScorePercentage.text = "Answer Accuracy: " + RS.data[RW.DataNum].clear_percentage.ToString() + "%";
        Score.text = "Total Score: " + RS.data[RW.DataNum].rightanswers.ToString();

        foreach (Transform item in Content)
        {
            Destroy(item.gameObject);
        }

        for (int i = 0; i < RS.data[RW.DataNum].questions.Count; i++)
        {
            int temp = RS.tempAnswers[i];

            GameObject newObj = Instantiate(ResultAnswer, Content, false);

            // rightans picks which of the four answer strings is the correct one; for example, 2
            // shows ans3. Any value outside 0 to 3 leaves the row with its prefab defaults.
            if(RS.data[RW.DataNum].questions[i].rightans == 0)
            {
                newObj.GetComponent<ResultAnswer>().SetData(i, RS.data[RW.DataNum].questions[i]._Question, RS.data[RW.DataNum].questions[i].ans1, temp);
            }
            else if (RS.data[RW.DataNum].questions[i].rightans == 1)
            {
                newObj.GetComponent<ResultAnswer>().SetData(i, RS.data[RW.DataNum].questions[i]._Question, RS.data[RW.DataNum].questions[i].ans2, temp);
            }
            else if (RS.data[RW.DataNum].questions[i].rightans == 2)
            {
                newObj.GetComponent<ResultAnswer>().SetData(i, RS.data[RW.DataNum].questions[i]._Question, RS.data[RW.DataNum].questions[i].ans3, temp);
            }
            else if (RS.data[RW.DataNum].questions[i].rightans == 3)
            {
                newObj.GetComponent<ResultAnswer>().SetData(i, RS.data[RW.DataNum].questions[i]._Question, RS.data[RW.DataNum].questions[i].ans4, temp);
            }
        }
    }
}
