using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a wave's enemies one type at a time from the cube pool.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static Spawner Ins;
    public static event System.Action OnWaveSpawned;
    public static bool IsSpawning;

    private void Awake() 
    {
        if(Ins==null)
        {
            Ins=this;
        }
        Player.OnPlayerDead += StopSpawning;
    }

    private void OnDisable() 
    {
        Player.OnPlayerDead -= StopSpawning;
        // Leaving the scene mid-wave ends the coroutine too, so the flag is cleared here as well.
        IsSpawning = false;
    }

    public void SpawnWave(WaveInfo wave)
    {
        StartCoroutine(SpawningWave(wave));
    }

    public void StopSpawning()
    {
        // Stopping the coroutine this way raises no OnWaveSpawned; the flag is cleared so a later
        // wave can start.
        StopAllCoroutines();
        IsSpawning = false;
    }
    private IEnumerator SpawningWave(WaveInfo wave)
    {
        IsSpawning = true;
        foreach(EnemySpawnInfo spawnInfo in wave.Enemies)
        {
            while(spawnInfo.Spawned<spawnInfo.Total)
            {
                // Counted before spawning, so the wave text already includes this cube.
                spawnInfo.Spawned++;
                //Instantiate the prefab according to the info name 
                GameObject enemy = CubePool.GetCube(spawnInfo.Name);
                enemy.transform.position = RandomPosOnGround(enemy);
                enemy.transform.rotation = Quaternion.identity;
                enemy.gameObject.SetActive(true);
                // Integer division: a Rate of 1 waits 1 s, and any Rate above 1 gives zero,
                // leaving a single-frame wait.
                yield return new WaitForSeconds(1/spawnInfo.Rate);
            }
            spawnInfo.SpawnFinished = true;
        }
        // Raised only after every type has finished, which is what drives the finished-wave count.
        OnWaveSpawned?.Invoke();
        IsSpawning = false;
    }

    /// <summary>
    /// Places the enemy in a 5-unit band on the edge of a 40×40 square, keeping the spawn height.
    /// </summary>
    private Vector3 RandomPosOnGround(GameObject enemy)
    {
        // Prevent spawning on the corner of ground
        float RandX;
        float RandZ;
        float y = enemy.transform.position.y;
        float EdgePos = Random.Range(15f,20f);
        float EdgeNeg = Random.Range(-20f,-15f);
        float Across = Random.Range(-20f,20f);

        // Half the time x is random across the square and z sits in a band, otherwise the reverse.
        if(Random.Range(-1f,1f)>=0)
        {
            RandX = Across;
            RandZ = (Random.Range(-1f, 1f)>=0 ? EdgePos : EdgeNeg);
        }
        else
        {
            RandX = (Random.Range(-1f, 1f)>=0 ? EdgePos : EdgeNeg);
            RandZ = Across;
        }


        return new Vector3(RandX, y, RandZ);
    }
}
