/*
 * Writes a spell's name, mana cost, range, and either its damage or its control duration into a UI
 * Text, using Chinese labels. Null spells and other spell types leave the text as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayManager : MonoBehaviour
{
    public Text DisplayText;
    public static DisplayManager Ins;

    private void Awake()
    {
        // The first instance becomes Ins; later ones stay in the scene but are not registered.
        if (Ins == null)
        {
            Ins = this;
        }
    }

    public void Display(Spell spell)
    {
        if (spell == null)
        {
            return;
        }
        if (spell is DamageSpell)
        {
            DamageSpell s = spell as DamageSpell;
            string t = s.Name + "\n法力消耗：" + s.ManaCost + "\n法术范围：" + s.Range + "\n法术伤害：" + s.Damage;
            DisplayText.text = t;
        }
        else if(spell is ControlSpell)
        {
            ControlSpell s = spell as ControlSpell;
            string t = s.Name + "\n法力消耗：" + s.ManaCost + "\n法术范围：" + s.Range + "\n控制时间：" + s.Duration;
            DisplayText.text = t;
        }
    }
}
