/*
 * Tracks the player's gold and score, shows each on a UI text with two decimals, and keeps both in
 * PlayerPrefs. On Awake it zeroes them for a new game or loads the saved values. It then
 * subscribes its save to the static OnMainReturned event, which BackToEnterScene raises before
 * loading scene 0 and which PlayerStatManager also listens to. It also toggles game speed and
 * answers save-wave requests.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it unchanged but still runs the
    /// rest of Awake.
    /// </summary>
    public static GameManager Instance;

    [SerializeField] private Text _scoreText;
    [SerializeField] private Text _goldText;

    [SerializeField] private float _gold;
    [SerializeField] private float _score;

    public static event Action OnMainReturned;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // A value of 1 starts fresh; any other value loads from PlayerPrefs.
        if (DataPersistantManager.IsNewGame == 1)
        {
            _score = 0;
            _gold = 0;
        }
        else
        {
            LoadData();
        }

        OnMainReturned += SaveData;

        _scoreText.text = "分数： " + _score.ToString("F2");
        _goldText.text = "金币： " + _gold.ToString("F2");
    }

    private void OnDisable()
    {
        OnMainReturned -= SaveData;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
            RewardManager.Ins.ShowRewards();

        if (Input.GetKeyDown(KeyCode.P))
            ScreenCapture.CaptureScreenshot(Application.dataPath + "/screenshot.png");

        if (Input.GetKeyDown(KeyCode.C))
            ChangeGold(100000);
    }

    private void OnApplicationQuit()
    {
        SaveData();
    }

    public void ChangeScore(float value)
    {
        _score += value;
        _scoreText.text = "分数： " + _score.ToString("F2");
    }

    public void ChangeGold(float value)
    {
        _gold += value;
        _goldText.text = "金币： " + _gold.ToString("F2");
    }

    /// <summary>
    /// Returns false and leaves gold untouched when the balance is short; with 50 gold,
    /// SpendGold(80) fails while SpendGold(50) succeeds and leaves 0.
    /// </summary>
    public bool SpendGold(float value)
    {
        if (_gold >= value)
        {
            ChangeGold(-value);
            return true;
        }

        return false;
    }

    private void SaveData()
    {
        PlayerPrefs.SetFloat("Gold", _gold);
        PlayerPrefs.SetFloat("Score", _score);
    }

    private void LoadData()
    {
        // GetFloat returns 0 for a missing key, so loading with no save gives zero gold and score.
        _gold = PlayerPrefs.GetFloat("Gold");
        _score = PlayerPrefs.GetFloat("Score");
    }

    public void SpeedUp()
    {
        // Any scale other than 3, such as 0 after SaveWave, switches to triple speed.
        if (Time.timeScale == 3)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 3;
        }
    } 
    
    public void BackToEnterScene()
    {
        // Reset before leaving so the next scene does not inherit a paused or sped-up time scale.
        Time.timeScale = 1;
        // Raised before the scene load so subscribers save while they still exist.
        OnMainReturned?.Invoke();
        SceneManager.LoadScene(0);
    }

    public void SaveWave()
    {
        if (Shooter._isShooting)
        {
            UIPanelManager.Ins.OpenSaveFailMenu();
            return;
        }
        
        Time.timeScale = 0;
        UIPanelManager.Ins.OpenSaveSuccessMenu();
    }
}
