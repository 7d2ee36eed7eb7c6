/*
 * Binds a skill panel to its SkillData: on Awake it resets or loads the upgrade count, initialises
 * the data and wires the button to its Effect, then redraws text on each SkillInfoChanged and
 * saves the count when disabled, on quit or on main-scene return.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInstance : MonoBehaviour
{
    public Text Description;
    public Text Cost;
    public Button Apply;
    //only store the data retrieved from the SO
    public SkillData Data;

    private void Awake() 
    {
        // Setting or loading UpgradedTimes before Init lets the first computed cost reflect saved
        // upgrades.
        if(DataPersistantManager.IsNewGame==1)
        {
            // Clean previous data
            Data.PersistantDataInit();
        }
        else
        {
            // Load
            Data.LoadData();
        }
            
        Data.Init();
        Apply.onClick.AddListener(Data.Effect);

    }

    private void OnEnable()
    {
        GameManager.OnMainReturned += OnMainSceneReturned;
        SkillData.SkillInfoChanged += UpdateUI;
        UpdateUI();
    }

    private void OnDisable()
    {
        SkillData.SkillInfoChanged -= UpdateUI;
        GameManager.OnMainReturned -= OnMainSceneReturned;
        Data.SaveData();
    }

    private void OnApplicationQuit() 
    {
        Data.SaveData();
    }

    private void OnMainSceneReturned()
    {
        Data.SaveData();
    }

    private void UpdateUI()
    {
        Description.text = Data.Description;
        Cost.text = "金币： " + (Data.Cost).ToString("F2");
    }
}
