/*
 * Removes a particle effect once it has finished. Each time the object is enabled, a coroutine
 * checks every half second whether the system or any child system is still alive. When none is, it
 * deactivates the object if OnlyDeactivate is set, so it can be reused, and destroys it otherwise.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");

    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();

        while (true && ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
					break;
                }
                else
                {
                    GameObject.Destroy(this.gameObject);
					break;
                }
            }
        }
    }

}
