/*
 * Single access point for the game's UI panels, reached through Ins, that shows or hides each one
 * on request.
 */
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _powerUpPanel;
    [SerializeField]
    private GameObject _statPanel;
    [SerializeField]
    private GameObject _displayPanel;
    [SerializeField]
    private GameObject _saveFailPanel;
    [SerializeField]
    private GameObject _saveSuccessPanel;
    [SerializeField]
    private GameObject _cubePanel;
    [SerializeField]
    private GameObject _losePanel;
    [SerializeField]
    private GameObject _rewardPanel;

    public static UIPanelManager Ins;

    private void Awake() 
    {
        // Only the first instance becomes Ins; later ones stay in the scene but are not reachable
        // through it.
        if(Ins==null)
        {
            Ins = this;
        }
    }

    public void OpenSkillMenu()
    {
        // Each Open method flips the panel's active state, so the same button both opens and
        // closes it.
        _powerUpPanel.SetActive(!_powerUpPanel.activeSelf);
    }

    public void OpenStatMenu()
    {
        _statPanel.SetActive(!_statPanel.activeSelf);
    }

    public void OpenDisplayMenu()
    {
        _displayPanel.SetActive(!_displayPanel.activeSelf);
    }
    public void OpenCubeMenu()
    {
        _cubePanel.SetActive(!_cubePanel.activeSelf);
    }

    public void OpenSaveFailMenu()
    {
        _saveFailPanel.SetActive(!_saveFailPanel.activeSelf);
    }
    public void OpenSaveSuccessMenu()
    {
        _saveSuccessPanel.SetActive(!_saveSuccessPanel.activeSelf);
    }

    public void OpenLoseMenu()
    {
        _losePanel.SetActive(!_losePanel.activeSelf);
    }

    public void RewardMenu(bool status)
    {
        // Unlike the toggles, this sets the state outright, letting RewardManager open and close
        // the menu without tracking it.
        _rewardPanel.SetActive(status);
    }
}
