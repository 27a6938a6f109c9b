/*
 * Passes the name and difficulty typed into two input fields to the shared ReviewerSaves instance,
 * which creates a new reviewer from them. A separate method empties both fields.
 */
using TMPro;
using UnityEngine;

public class SavePannelCreator : MonoBehaviour
{

    [SerializeField] private TextMeshProUGUI NameInput;
    [SerializeField] private TextMeshProUGUI DifficultyInput;

    [SerializeField] private TMP_InputField _name;
    [SerializeField] private TMP_InputField difficulty;

    public void CreateSave()
    {
        // Reads the input fields' values, which Clear empties afterwards.
        ReviewerSaves.inst.CreateReviewer(_name.text, difficulty.text);

        
    }

    public void Clear()
    {
        _name.text = null;
        difficulty.text = null;
    }

    

}
