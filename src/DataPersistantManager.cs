/*
 * Keeps the first instance across scene loads and destroys this component on later ones; the
 * static IsNewGame flag carries the new-or-resume choice into the next scene.
 */
using UnityEngine;

public class DataPersistantManager : MonoBehaviour
{
    public static int IsNewGame;
    public static DataPersistantManager Ins;

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
        }
    }
}
