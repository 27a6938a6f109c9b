using TMPro;
using UnityEngine;

/// <summary>
/// A row of the list of sets; its button opens, renames or deletes the set numbered Number.
/// </summary>
public class Saves : MonoBehaviour
{
    public int Number;

    public TextMeshProUGUI Name;
    public TextMeshProUGUI Difficulty;
    public TextMeshProUGUI score;
    public TextMeshProUGUI percentage;
    public TextMeshProUGUI Items;

    public void OpenSave()
    {
        if (ReviewerSaves.inst.canDelete == true)
        {
            // Row numbers equal list indices, so the rows are rebuilt after the removal.
            ReviewerSaves.inst.data.RemoveAt(Number);
            ReviewerSaves.inst._SaveData();
            ReviewerSaves.inst._LateUpdated();
        }
        else if (ReviewerSaves.inst.canRename == true)
        {
            ReviewerSaves.inst.Renametitle(Number);
            ReviewerSaves.inst.RenameActivate();
        }
        else
        {
            _questions first = ReviewerSaves.inst.data[Number].questions[0];
            ReviewerSaves.inst.rw.DataNum = Number;
            ReviewerSaves.inst.OpenReviewer(first._Question, 0, first.ans1, first.ans2, first.ans3, first.ans4);
        }
    }
}
