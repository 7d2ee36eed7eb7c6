// The start: a console program that plays the Unity engine's part for the game's scripts. It builds
// the assets once, builds each scene's objects when that scene loads (as loading the engine's scene
// files would), runs the frames, and takes the player's input as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    PlayerStat _stats;
    GameObject _floatingText;
    AudioClip _clickClip, _startClip, _groundClip;
    readonly List<SkillData> _skills = new List<SkillData>();

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        var host = new Host(args.Length > 0 ? args[0] : "playerprefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(host.Run(line));
        host.Quit();
    }

    /// <summary>Builds the assets, then loads the enter scene; the prefs are read from that file.</summary>
    public Host(string prefsPath)
    {
        Engine.Reset(prefsPath);
        BuildAssets();
        Engine.BuildScene = index =>
        {
            if (index == 0) BuildEnterScene();
            else BuildMainScene();
        };
        Engine.LoadScene(0);
    }

    /// <summary>OnApplicationQuit to every active behaviour; the prefs file is written.</summary>
    public void Quit() => Engine.Quit();

    /// <summary>Runs one command and gives back what it prints.</summary>
    public string Run(string line)
    {
        var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        switch (words[0])
        {
            case "click" when words.Length == 2:
                return Click(words[1]);
            case "tap" when words.Length == 3:
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.mouseDown = true;
                Engine.Frame();
                return "";
            case "key" when words.Length == 2:
                if (!Enum.TryParse(words[1], true, out KeyCode key)) return "unknown key " + words[1] + "\n";
                Input.keyDown = key;
                Engine.Frame();
                return "";
            case "wait" when words.Length == 2:
                for (int i = (int)Math.Round(Number(words[1]) / Engine.FrameTime); i > 0; i--) Engine.Frame();
                return "";
            case "show":
                return Show();
            default:
                return "unknown command: " + line.Trim() + "\n";
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static IEnumerable<GameObject> Active => Engine.Objects.Where(o => o.activeInHierarchy).ToList();

    static bool Clickable(GameObject o) => o.GetComponent<Button>() != null || o.GetComponent<IPointerClickHandler>() != null;

    string Click(string name)
    {
        var target = Active.FirstOrDefault(o => o.name == name && Clickable(o));
        if (target == null) return "no active button " + name + "\n";
        Input.mouseDown = true;
        EventSystem.pointerOverUI = true;
        Engine.Frame(() =>
        {
            var button = target.GetComponent<Button>();
            if (button != null) button.onClick.Invoke();
            else
                foreach (var handler in target.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
        });
        return "";
    }

    /// <summary>The texts, the buttons, and where each object with a collider stands on the screen.</summary>
    static string Show()
    {
        var sb = new StringBuilder();
        foreach (var o in Active)
        {
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMeshPro>()?.text;
            if (text != null) sb.Append(o.name).Append(": ").AppendLine(text.Replace("\n", " | "));
        }
        sb.Append("buttons:").AppendLine(string.Concat(Active.Where(Clickable).Select(o => " " + o.name)));
        var camera = Camera.main;
        if (camera != null)
            foreach (var o in Active.Where(o => o.GetComponent<Collider>() != null))
            {
                var p = camera.WorldToScreenPoint(o.transform.position);
                sb.AppendLine($"{o.name} at {p.x:F0} {p.y:F0}");
            }
        return sb.ToString();
    }

    // ---- Building blocks ----

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static Text AddText(string name, Transform parent, string text = "")
    {
        var t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button AddButton(string name, Transform parent, params UnityAction[] actions)
    {
        var b = Make(name, parent).AddComponent<Button>();
        foreach (var a in actions) b.onClick.AddListener(a);
        return b;
    }

    /// <summary>Sets a serialized private field, as the engine does from a scene file.</summary>
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static T Asset<T>(string name) where T : ScriptableObject
    {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Effect(string name, float duration)
    {
        var go = Make(name);
        go.AddComponent<ParticleSystem>().duration = duration;
        go.AddComponent<CFX_AutoDestructShuriken>();
        return go;
    }

    // ---- Assets, built once, in the same order every run ----

    void BuildAssets()
    {
        _stats = Asset<PlayerStat>("PlayerStat");
        _clickClip = Clip("Click");
        _startClip = Clip("WaveStart");
        _groundClip = Clip("Ground");

        _floatingText = Make("FloatingText");
        _floatingText.AddComponent<TextMeshPro>();
        _floatingText.AddComponent<FloatingText>();

        var bullet = Make("Bullet");
        var b = bullet.AddComponent<Bullet>();
        b.BaseDamage = 4;
        b._impactClip = Clip("Impact");
        b._impactEffect = Effect("HitEffect", 0.3f);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        _stats.Bullet = bullet;

        // Name, MoveSpeed, AttackSpeed, Damage, Health, ScoreValue, GoldValue
        var enemies = new (string, float, float, float, float, float, float)[]
        {
            ("肉方块", 0.5f, 0.5f, 3, 100, 10, 10),
            ("大方块", 1, 0.5f, 4, 40, 5, 5),
            ("中方块", 1.5f, 1, 2, 20, 3, 3),
            ("小方块", 2, 1, 1, 8, 1, 1),
            ("快方块", 4, 2, 1, 4, 2, 2),
        };
        foreach (var (name, speed, attack, damage, health, score, gold) in enemies)
        {
            var go = Make(name);
            go.tag = "Enemy";
            go.layer = LayerMask.NameToLayer("Enemy");
            go.transform.position = new Vector3(0, 0.5f, 0);
            var e = go.AddComponent<Enemy>();
            (e.Name, e.MoveSpeed, e.AttackSpeed, e.Damage, e.Health, e.ScoreValue, e.GoldValue) =
                (name, speed, attack, damage, health, score, gold);
            e.FloatingText = _floatingText;
            go.AddComponent<Rigidbody>().mass = 20;
            go.AddComponent<BoxCollider>();
            Resources.Add("Prefab/Enemies/", go);
        }

        var fire = Asset<DamageSpell>("Fireball");
        (fire.Name, fire.Range, fire.ManaCost, fire.Damage, fire.PushDistance) = ("火球术", 3, 3, 10, 3);
        fire.SpellEffect = Effect("FireEffect", 1);
        fire.SpellEffect.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 180, 0);
        var ice = Asset<ControlSpell>("Frost");
        (ice.Name, ice.Range, ice.ManaCost, ice.Duration) = ("冰冻术", 3, 2, 3);
        ice.SpellEffect = Effect("FrostEffect", 1);
        var spells = new Spell[] { fire, ice };
        foreach (var spell in spells)
        {
            spell.SpellSound = Clip(spell.name);
            spell.Icon = new Sprite { name = spell.name };
            Resources.Add("ScriptableObjects/Spell", spell);
        }

        var goldReward = Asset<GoldReward>("GoldReward");
        goldReward.Amount = 500;
        Resources.Add("ScriptableObjects/Reward", goldReward);
        var lifeReward = Asset<LifeReward>("LifeReward");
        lifeReward.Amount = 10;
        Resources.Add("ScriptableObjects/Reward", lifeReward);
        foreach (var spell in spells)
        {
            var r = Asset<SpellReward>(spell.name + "Reward");
            r.TheSpell = spell;
            Resources.Add("ScriptableObjects/Reward", r);
        }

        var skills = new (StatChangeType, float, float)[]
        {
            (StatChangeType.FiringRate, 0.5f, 10),
            (StatChangeType.DamageMultiplier, 0.2f, 10),
            (StatChangeType.CritChance, 0.05f, 10),
            (StatChangeType.CritMultiplier, 0.2f, 10),
            (StatChangeType.MaxHealth, 5, 10),
            (StatChangeType.PhysicalDef, 0.05f, 10),
            (StatChangeType.Regeneration, 0.5f, 10),
            (StatChangeType.ManaRegen, 0.2f, 10),
            (StatChangeType.CostMultiplier, 0.1f, 50),
        };
        foreach (var (type, value, cost) in skills)
        {
            var s = Asset<SkillData>(type + "Skill");
            (s.Stat, s.ChangeType, s.ChangeValue, s.DefaultCost, s.ActionClip) = (_stats, type, value, cost, _clickClip);
            _skills.Add(s);
        }
    }

    // ---- Scene 0: enter ----

    void BuildEnterScene()
    {
        Make("DataPersistantManager").AddComponent<DataPersistantManager>();
        var gsm = Make("GameSceneManager").AddComponent<GameSceneManager>();
        gsm.Clip = _clickClip;
        var canvas = Make("Canvas").transform;
        gsm.ConfirmNewGame = Make("ConfirmNewGame", canvas, false);
        AddButton("Confirm", gsm.ConfirmNewGame.transform, gsm.PlayClip, gsm.GoToMainScene);
        AddButton("Cancel", gsm.ConfirmNewGame.transform, gsm.PlayClip, gsm.OpenConfirm);
        gsm.Loading = Make("Loading", canvas, false);
        AddButton("NewGame", canvas, gsm.PlayClip, gsm.OpenConfirm);
        AddButton("Resume", canvas, gsm.PlayClip, gsm.ResumeGame);
    }

    // ---- Scene 1: main ----

    void BuildMainScene()
    {
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 30, 0);
        camera.AddComponent<Camera>().orthographicSize = 20;
        Make("EventSystem").AddComponent<EventSystem>();
        var ground = Make("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);

        var playerGo = Make("Player");
        playerGo.tag = "Player";
        playerGo.transform.position = new Vector3(0, 0.5f, 0);
        playerGo.AddComponent<BoxCollider>();
        var rotation = Make("PlayerRotation", playerGo.transform);
        var shooter = rotation.AddComponent<Shooter>();
        shooter.Stats = _stats;
        var player = playerGo.AddComponent<Player>();
        (player.Stats, player.PlayerShooter, player.PlayerRotation, player.FloatingTextGO) = (_stats, shooter, rotation, _floatingText);

        var canvas = Make("Canvas").transform;
        Make("ResourceManager").AddComponent<ResourceManager>();
        var gm = Make("GameManager").AddComponent<GameManager>();
        SetField(gm, "_scoreText", AddText("ScoreText", canvas));
        SetField(gm, "_goldText", AddText("GoldText", canvas));
        Make("PlayerStatManager").AddComponent<PlayerStatManager>().Stats = _stats;

        var ui = Make("UIPanelManager").AddComponent<UIPanelManager>();
        var panels = new Dictionary<string, GameObject>();
        foreach (var field in new[] { "_powerUpPanel", "_statPanel", "_displayPanel", "_saveFailPanel", "_saveSuccessPanel", "_cubePanel", "_losePanel", "_rewardPanel" })
        {
            panels[field] = Make(char.ToUpper(field[1]) + field.Substring(2), canvas, false);
            SetField(ui, field, panels[field]);
        }

        var wm = Make("WaveManager").AddComponent<WaveManager>();
        (wm.WaveText, wm.StartSound, wm.NumberOfWavesForReward) = (AddText("WaveText", canvas), _startClip, 5);
        Make("Spawner").AddComponent<Spawner>();

        var rm = Make("RewardManager").AddComponent<RewardManager>();
        for (int i = 0; i < rm.Rewards.Length; i++)
        {
            rm.Rewards[i] = Make("Reward" + (i + 1), panels["_rewardPanel"].transform).AddComponent<RewardInstance>();
            rm.Rewards[i].Description = AddText("Reward" + (i + 1) + "Text", rm.Rewards[i].transform);
        }

        var sm = Make("SpellManager").AddComponent<SpellManager>();
        (sm.GroundSound, sm.UnlockedSpells) = (_groundClip, new List<Spell>());
        for (int i = 0; i < sm.Slots.Length; i++)
        {
            var slot = Make("Slot" + (i + 1), canvas, false);
            slot.AddComponent<Image>();
            sm.Slots[i] = slot.AddComponent<SpellSlot>();
            sm.Slots[i].Icon = Make("Slot" + (i + 1) + "Icon", slot.transform).AddComponent<Image>();
        }
        Make("DisplayManager").AddComponent<DisplayManager>().DisplayText = AddText("DisplayText", panels["_displayPanel"].transform);
        Make("BulletPool").AddComponent<BulletPool>();
        Make("CubePool").AddComponent<CubePool>();
        foreach (var isHealth in new[] { true, false })
        {
            string kind = isHealth ? "Health" : "Mana";
            var bar = Make(kind + "Bar", canvas).AddComponent<SliderBar>();
            (bar.Stats, bar.IsHealth, bar.Fill, bar.TheText) = (_stats, isHealth, Make(kind + "Fill", bar.transform), AddText(kind + "Text", bar.transform));
        }

        AddButton("StartWave", canvas, wm.StartWave);
        AddButton("Speed", canvas, gm.SpeedUp);
        AddButton("Save", canvas, gm.SaveWave);
        AddButton("Back", canvas, gm.BackToEnterScene);
        AddButton("SkillsButton", canvas, ui.OpenSkillMenu);
        AddButton("StatsButton", canvas, ui.OpenStatMenu);
        AddButton("DisplayButton", canvas, ui.OpenDisplayMenu);
        AddButton("CubesButton", canvas, ui.OpenCubeMenu);

        foreach (var skill in _skills)
        {
            string kind = skill.ChangeType.ToString();
            var card = Make(kind + "Card", panels["_powerUpPanel"].transform).AddComponent<SkillInstance>();
            (card.Data, card.Description, card.Cost, card.Apply) =
                (skill, AddText(kind + "Description", card.transform), AddText(kind + "Cost", card.transform), AddButton("Apply" + kind, card.transform));
        }

        var sheet = Make("PlayerStatSheet", panels["_statPanel"].transform).AddComponent<PlayerStatSheet>();
        sheet.Stats = _stats;
        foreach (var field in new[] { "RateText", "BulletDMGText", "PhyDefText", "DMGMultText", "CritMultText", "CritChanceText", "CostMultText" })
            typeof(PlayerStatSheet).GetField(field).SetValue(sheet, AddText(field, sheet.transform));

        var info = Make("EnemyInfoPanel", panels["_cubePanel"].transform).AddComponent<EnemyInfoPanel>();
        AddText("EnemyInfoText", info.transform);
        AddButton("Next", panels["_cubePanel"].transform, info.ShowNext);

        AddText("SaveFailText", panels["_saveFailPanel"].transform, "存档失败：战斗中");
        AddButton("CloseSaveFail", panels["_saveFailPanel"].transform, ui.OpenSaveFailMenu);
        AddText("SaveSuccessText", panels["_saveSuccessPanel"].transform, "存档成功");
        AddButton("SaveSuccessBack", panels["_saveSuccessPanel"].transform, gm.BackToEnterScene);
        AddText("LoseText", panels["_losePanel"].transform, "失败");
        AddButton("LoseBack", panels["_losePanel"].transform, gm.BackToEnterScene);
    }
}
