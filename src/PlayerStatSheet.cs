/*
 * Fills a stat panel's text fields from the shared PlayerStat asset, showing fractional stats as
 * percentages and bullet damage taken from the bullet prefab. It redraws whenever
 * PlayerStat.StatsChanged fires while the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatSheet : MonoBehaviour
{
    public Text RateText;
    public Text BulletDMGText;
    public Text PhyDefText;
    public Text DMGMultText;
    public Text CritMultText;
    public Text CritChanceText;
    public Text CostMultText;
    
    public PlayerStat Stats;


    private void OnEnable()
    {
        PlayerStat.StatsChanged += UpdateStat;
        // Refreshing right after subscribing makes the panel current on opening, since changes
        // made while it was disabled raised no update here.
        UpdateStat();
    }
    private void OnDisable()
    {
        PlayerStat.StatsChanged -= UpdateStat;
    }

    public void UpdateStat()
    {
        RateText.text = "发射速度： " + Stats.FiringRate.ToString("F2");
        BulletDMGText.text = "子弹基础伤害： " + Stats.Bullet.GetComponent<Bullet>().BaseDamage.ToString("F2");
        // Fractional stats are scaled by 100 for display, so a PhysicalDef of 0.15 reads 15.00%.
        PhyDefText.text = "防御： " + (Stats.PhysicalDef*100f).ToString("F2") + "%";
        DMGMultText.text = "子弹伤害系数： " + (Stats.DamageMultiplier*100f).ToString("F2") + "%";
        CritMultText.text = "暴击伤害： " + (Stats.CritMultiplier*100f).ToString("F2") + "%";
        CritChanceText.text = "暴击几率： " + (Stats.CritChance*100f).ToString("F2") + "%";
        CostMultText.text = "花费增长系数： " + (Stats.CostMultiplier*100f).ToString("F2") + "%";
    }
}
