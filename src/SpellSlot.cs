/*
 * A clickable spell button: clicking toggles its spell as SpellManager's current spell and turns
 * its background red, while other slots clear their highlight when a different spell is chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpellSlot : MonoBehaviour, IPointerClickHandler
{
    public Spell TheSpell;
    public Image Icon;

    private Image BackGround;

    /// <summary>
    /// Static, so one click notifies every enabled slot; each slot whose spell differs resets to
    /// white, leaving the selected one red.
    /// </summary>
    private static event System.Action<Spell> OnSpellSelected;

    private void Awake() 
    {
        BackGround = GetComponent<Image>();
    }

    private void OnEnable()
    {
        OnSpellSelected += Deselect;
    }

    private void OnDisable()
    {
        OnSpellSelected -= Deselect;
    }

    public void ChangeSpell(Spell spell)
    {
        TheSpell = spell;
        Icon.sprite = spell.Icon;
    }

    private void Deselect(Spell spell)
    {
        if(spell!=TheSpell)
        {
            BackGround.color = Color.white;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking the selected slot again clears the current spell.
        if(SpellManager.Ins.CurrentSpell==TheSpell)
        {
            SpellManager.Ins.ChangeCurrentSpell(null);
            BackGround.color = Color.white;
        }
        else
        {
            BackGround.color = Color.red;
            SpellManager.Ins.ChangeCurrentSpell(TheSpell);
            OnSpellSelected?.Invoke(TheSpell);
        }
    }
}
