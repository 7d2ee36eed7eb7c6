/*
 * Draws a health or mana bar from the shared PlayerStat, chosen by IsHealth: the text shows
 * current, maximum and regeneration per second, and the fill's x scale shows the current fraction.
 * It redraws on each HealthOrManaChanged while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderBar : MonoBehaviour
{
    public PlayerStat Stats;
    public GameObject Fill;
    public Text TheText;

    // To compare the status when update
    public bool IsHealth;
    public bool IsMana;
    private void Start() 
    {
        UpdateBar();
    }
    private void OnEnable()
    {
        // Subscribing here does not redraw; the first draw comes from Start.
        PlayerStat.HealthOrManaChanged += UpdateBar;
    }
    private void OnDisable()
    {
        PlayerStat.HealthOrManaChanged -= UpdateBar;
    }

    // Status is based on game condition, not just fixed on start

    public void UpdateBar()
    {
        if(Stats==null)
            return;
            // For the inactive panel

        if(IsHealth)
        {
            TheText.text = Stats.Health.ToString("F1") + "/" + Stats.MaxHealth.ToString("F1") + 
            "  " + Stats.HealthRegen.ToString("F1")+"/秒";
            // Fill width follows the ratio, e.g. 30 of 120 health scales x to 0.25; the clamp
            // keeps values above the maximum or below zero inside 0..1.
            float slider = Mathf.Clamp(Stats.Health/Stats.MaxHealth,0f,1f);
            Fill.transform.localScale = new Vector3(slider, Fill.transform.localScale.y, Fill.transform.localScale.z);
            IsMana = false;

        }
        else
        {
            TheText.text = Stats.Mana.ToString("F1") + "/" + Stats.MaxMana.ToString("F1") + 
            "  " + Stats.ManaRegen.ToString("F1")+"/秒";
            float FillValue = Mathf.Clamp(Stats.Mana/Stats.MaxMana,0f,1f);
            Fill.transform.localScale = new Vector3(FillValue, Fill.transform.localScale.y, Fill.transform.localScale.z);
            IsMana = true;
        }
    }
    
}
