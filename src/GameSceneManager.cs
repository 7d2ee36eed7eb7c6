/*
 * Menu button handlers that toggle the new-game confirm panel, play a quiet click at the origin,
 * or show the loading panel and load the scene at build index 1 asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoBehaviour
{
    public GameObject ConfirmNewGame;
    public GameObject Loading;
    public AudioClip Clip;

    public void OpenConfirm()
    {
        ConfirmNewGame.SetActive(!ConfirmNewGame.activeSelf);
    }
    public void GoToMainScene()
    {
        // The flag is 1 for a new game and 0 for a resume; it is static, so it is still set when
        // scene 1 starts.
        DataPersistantManager.IsNewGame = 1;
        Loading.SetActive(true);
        SceneManager.LoadSceneAsync(1);
    }

    public void ResumeGame()
    {
        DataPersistantManager.IsNewGame = 0;
        Loading.SetActive(true);
        SceneManager.LoadSceneAsync(1);
    }

    public void PlayClip()
    {
        AudioSource.PlayClipAtPoint(Clip, Vector3.zero, 0.1f);
    }
}
