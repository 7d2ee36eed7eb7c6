/*
 * Shows a damage number that rises 5 units a second and loses 2 alpha a second, so from full
 * opacity it is clear after half a second. Init sets the text and makes crits larger and yellow,
 * and the object destroys itself after one second.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingText : MonoBehaviour
{
    private TextMeshPro Text;

    private void Awake()
    {
        Text = GetComponent<TextMeshPro>();
    }

    private void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * 5f);
        Text.alpha -= 2f * Time.deltaTime;
    }

    public void Init(string value, bool IsCrit)
    {
        StartCoroutine(ShowText(value, IsCrit));
    }

    IEnumerator ShowText(string value, bool IsCrit)
    {
        Text.SetText(value);
        if (IsCrit)
        {
            Text.fontSize = 40;
            Text.color = Color.yellow;
        }

        yield return new WaitForSeconds(1);
        Destroy(this.gameObject);
    }
}
