/*
 * Defines per-type spawn counts, a wave built from them, and the component that starts waves and
 * counts finished ones. StartWave creates a WaveInfo from CurrentWave and hands it to Spawner,
 * which advances each EnemySpawnInfo and raises OnWaveSpawned when done; WaveManager then bumps
 * FinishedWave and may open the reward menu. Both counters persist in PlayerPrefs on quit or on
 * return to the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class EnemySpawnInfo
{
    // This section will be fill in in the inspector
    public string Name;
    public int Rate;
    public int Total;

    /// <summary>
    /// The spawner advances Spawned until it reaches Total, then sets SpawnFinished.
    /// </summary>
    [HideInInspector]
    public float Spawned;
    [HideInInspector]
    public bool SpawnFinished;

    public EnemySpawnInfo(string name, int rate, int total)
    {
        Name = name;
        Rate = rate;
        Total = total;
        Spawned = 0;
        SpawnFinished = false;
    }

    public void Reset()
    {
        Spawned = 0;
        SpawnFinished = false;
    }
}

public class WaveInfo
{
    private int _waveNumber;
    public List<EnemySpawnInfo> Enemies;

    public WaveInfo(int number)
    {
        _waveNumber = number;
        Init();
    }
    private void Init()
    {
        Enemies = new List<EnemySpawnInfo>();
        //Fill in the prefab name, which need to be the same with the pool key
        Enemies.Add(new EnemySpawnInfo("肉方块", 1, Mathf.FloorToInt(_waveNumber/8f)));
        Enemies.Add(new EnemySpawnInfo("大方块", 1, Mathf.FloorToInt(_waveNumber/6f)));
        Enemies.Add(new EnemySpawnInfo("中方块", 1, Mathf.FloorToInt(_waveNumber/4f)));
        Enemies.Add(new EnemySpawnInfo("小方块", 1, _waveNumber + 1));
        Enemies.Add(new EnemySpawnInfo("快方块", 1, Mathf.FloorToInt(_waveNumber/2f)));

        // fill in the list depend on what you need at certain wave number

        Enemies.RemoveAll(e => e.Total == 0);
    }

    public override string ToString()
    {
        // The header shows n+1, so the first wave (n = 0) reads as wave 1; each type lists its
        // remaining count, Total minus Spawned.
        string msg = "第 " + (_waveNumber+1) + " 波" + "\n";
        foreach(EnemySpawnInfo info in Enemies)
        {
            msg += "敌人类型： "+ info.Name + "\n" + "生成速度： " + info.Rate + "\n" + "剩余总数： " + (info.Total - info.Spawned) + "\n";
        }

        return msg;
    }

    /// <summary>
    /// True only when every type has finished, and also true for an empty list.
    /// </summary>
    public bool IsSpawnFinished()
    {
        bool b = true;
        foreach(EnemySpawnInfo info in Enemies)
        {
            if(info.SpawnFinished==false)
            {
                b = false;
                break;
            }
            b = true;
        }
        return b;
    }

    public void Reset()
    {
        foreach(EnemySpawnInfo info in Enemies)
        {
            info.Reset();
        }
    }
}

/// <summary>
/// Handles the game progress: tracks wave count and completed waves, and hands out a reward every
/// NumberOfWavesForReward waves.
/// </summary>
public class WaveManager : MonoBehaviour
{
    public static WaveManager Ins;
    public Text WaveText;
    public AudioClip StartSound;
    public int NumberOfWavesForReward;

    private WaveInfo ThisWave;
    public int CurrentWave;
    public int FinishedWave;
    
    private void Awake() 
    {
        if(Ins==null)
        {
            Ins=this;
        }
        GameManager.OnMainReturned += OnMainSceneReturned;
    }

    private void Start() 
    {
        if(DataPersistantManager.IsNewGame==1)
        {
            Reset();
        }
        else
        {
            LoadData();
        }
    }

    private void OnEnable() 
    {
        Spawner.OnWaveSpawned += FinishedWaveIncrease;
    }

    private void OnDisable()
    {
        Spawner.OnWaveSpawned -= FinishedWaveIncrease;    
    }

    private void OnDestroy()
    {
        GameManager.OnMainReturned -= OnMainSceneReturned;
    }

    private void Update()
    {
        // The text is rebuilt every frame so remaining counts follow the spawner.
        if(ThisWave!=null)
        {
            DisplayWaveInfo(ThisWave);
        }
        // Skip ahead 20 waves
        if(Input.GetKeyDown(KeyCode.V))
        {
            // Only the size of waves started afterward changes; FinishedWave and the reward count
            // stay as they were.
            CurrentWave+=20;
        }
    }

    private void OnApplicationQuit() 
    {
        SaveData();
    }

    private void OnMainSceneReturned()
    {
        SaveData();
    }

    private void SaveData()
    {
        PlayerPrefs.SetInt("CurrentWave", CurrentWave);
        PlayerPrefs.SetInt("FinishedWave", FinishedWave);
    }
    private void LoadData()
    {
        // Missing keys read as 0, matching a fresh start.
        CurrentWave = PlayerPrefs.GetInt("CurrentWave");
        FinishedWave = PlayerPrefs.GetInt("FinishedWave");
    }

    public void StartWave()
    {
        // A running wave blocks a new one; the flag is set and cleared by the spawner.
        if(Spawner.IsSpawning)
            return;
        // Post-increment builds this wave from the old number, so CurrentWave names the next wave
        // to start.
        ThisWave = new WaveInfo(CurrentWave++);
        AudioSource.PlayClipAtPoint(StartSound, this.transform.position);
        Spawner.Ins.SpawnWave(ThisWave);
    }

    private void DisplayWaveInfo(WaveInfo newwave)
    {
        WaveText.text = newwave.ToString();
    }

    private void FinishedWaveIncrease()
    {
        FinishedWave++;
        // NumberOfWavesForReward must be positive, since a modulo by zero throws; with 5, rewards
        // open after waves 5, 10, 15 and so on, counting waves whose spawning completed.
        if(FinishedWave%NumberOfWavesForReward==0)
        {
            RewardManager.Ins.ShowRewards();
        }
    }

    public void Reset()
    {
        CurrentWave = 0;
        FinishedWave = 0;
    }
}
