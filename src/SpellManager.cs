/*
 * Holds unlocked spells, the selected one, and the slot bar, and casts on left click. Start resets
 * or loads the unlock flags of ResourceManager's spells and fills the slots; each frame, a click
 * that misses the UI and hits a collider casts the current spell, if SpendMana succeeds, on every
 * enemy within its Range. Flags are saved on quit and on return to the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SpellManager : MonoBehaviour
{
    public AudioClip GroundSound;
    public Spell CurrentSpell;
    public List<Spell> UnlockedSpells;

    public static SpellManager Ins;

    public SpellSlot[] Slots = new SpellSlot[10];

    private List<Spell> _allSpells;
    private void Awake() 
    {
        if(Ins==null)
            Ins=this;
        GameManager.OnMainReturned += OnMainSceneReturned;
    }

    private void Start() 
    {
        _allSpells = ResourceManager.Ins.Spells;
        if(DataPersistantManager.IsNewGame==1)
        {
            foreach(Spell spell in _allSpells)
            {
                spell.Reset();
            }
        }
        else
        {
            foreach(Spell spell in _allSpells)
            {
                spell.Load();
            }
            // Only a loaded game rebuilds the list from flags; a new game keeps the list as set on
            // the component.
            UnlockedSpells = _allSpells.FindAll(s => s.IsUnlocked);
        }
        ShowSpells();
    }

    private void Update()
    {
        CastSpell();
    }

    private void OnDestroy()
    {
        GameManager.OnMainReturned -= OnMainSceneReturned;
    }

    // Quitting saves the unlock flags too, as returning to the enter scene does.
    private void OnApplicationQuit()
    {
        OnMainSceneReturned();
    }

    private void OnMainSceneReturned()
    {
        foreach(Spell spell in _allSpells)
        {
            spell.Save();
        }
    }
    private void CastSpell()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // detect whether the mouse position is on the button or not
            EventSystem eventSystem = EventSystem.current;
            // An id of -1 stands for the mouse pointer; with touches present, the first finger's
            // id is checked instead.
            int pointerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
            RaycastHit hit;
            if(!eventSystem.IsPointerOverGameObject(pointerId)&&Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // The && short-circuits, so mana is only spent when a spell is selected; no spell
                // or a false SpendMana both fall through to the ground sound.
                if(CurrentSpell!=null&&Player.Ins.SpendMana(CurrentSpell.ManaCost))
                {
                    AudioSource.PlayClipAtPoint(CurrentSpell.SpellSound, this.transform.position, 2f);
                    GameObject effect = GameObject.Instantiate(CurrentSpell.SpellEffect);
                    effect.transform.position = hit.point;

                    DectectNearbyEnemyAndCastSpell(hit.point, CurrentSpell);

                }
                else
                {
                    AudioSource.PlayClipAtPoint(GroundSound, this.transform.position, 2f);
                }
            }
        }
    }
    public void AddToUnlockedList(Spell spell)
    {
        // Duplicates are ignored, so unlocking an already listed spell does not redraw the slots.
        if(UnlockedSpells.Contains(spell))
            return;
        UnlockedSpells.Add(spell);
        ShowSpells();
    }
    public void ChangeCurrentSpell(Spell spell)
    {
        CurrentSpell = spell;
        DisplayManager.Ins.Display(spell);
    }

    private void DectectNearbyEnemyAndCastSpell(Vector3 spellCastPos, Spell spell)
    {
        // Adapted when spell range is modified
        Collider[] colliders = Physics.OverlapSphere(spellCastPos, spell.Range);
        // Each collider tagged Enemy in the sphere of radius Range gets CastOn with the hit point,
        // so a spell affects everything within range.
        foreach(Collider collider in colliders)
        {
            if(collider.gameObject.CompareTag("Enemy"))
            {
                spell.CastOn(collider.GetComponent<Enemy>(), spellCastPos);
            }
        }
    }

    private void ShowSpells()
    {
        for(int i = 0; i<Slots.Length; i++)
        {
            // Slots past the unlocked count are left untouched, e.g. 3 spells with 10 slots fills
            // slots 0 to 2 and stops; a null entry hides its slot.
            if(UnlockedSpells.Count <i+1)
                break;
            if(UnlockedSpells[i]!=null)
            {
                Slots[i].gameObject.SetActive(true);
                Slots[i].ChangeSpell(UnlockedSpells[i]);
            }
            else
            {
                Slots[i].gameObject.SetActive(false);
            }
        }
    }

}
