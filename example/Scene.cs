/*
 * Builds in code the tree of objects a Unity editor scene would hold: a managers node, a canvas
 * with a UI layer and a tip layer, panels whose behaviours are wired to buttons, toggles and
 * texts, and inactive prefab templates. Run then reads one typed command and acts on that tree: it
 * activates a panel, copies the settings template, clicks a button or toggle, sends a
 * pointer-down, waits some frames or prints the active tree. Every command ends with one Host
 * frame. Build must run before Run, because Run relies on layer, canvas, player and settingPrefab,
 * which only Build sets.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the objects the game's scene and prefabs hold, wired as in the editor, and the typed
/// commands that drive them, one frame after each.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Slot counts for the shop's item rows and the skin picker's grid; they set how many item0,
    /// item1… children Build creates under Shop and Content.
    /// </summary>
    const int ShopSlots = 4, SkinSlots = 12;

    /// <summary>
    /// Set by Build and read by Run: layer receives opened panels and each settings copy, and
    /// canvas and player are where show starts printing.
    /// </summary>
    static Transform layer, canvas, player;

    /// <summary>
    /// Template that open Setting copies; it sits under the inactive Prefabs node, so its own
    /// SettingUI never wakes.
    /// </summary>
    static GameObject settingPrefab;

    public static void Build()
    {
        // Created inactive so that no manager's Awake runs while its fields are still unset. When
        // it is activated at the end of Build, the components wake in the order they were added,
        // so SaveManager's Awake runs before GameManager's and UIManager's.
        GameObject managers = Node("Managers", null, false);
        managers.AddComponent<SaveManager>();
        GameManager game = managers.AddComponent<GameManager>();
        UIManager ui = managers.AddComponent<UIManager>();
        GameSoundManger sound = managers.AddComponent<GameSoundManger>();
        sound.musicSource = managers.AddComponent<AudioSource>();
        sound.soundSource = managers.AddComponent<AudioSource>();
        // An active root outside the canvas; GameManager puts the chosen skin's sprite on its
        // Image, and show prints it first.
        player = Node("Player", null).transform;
        game.playerCar = player.gameObject.AddComponent<Image>();

        // The canvas stays inactive until after the managers are activated, so the panels'
        // behaviours wake only once the managers' Awake has set their static Instance fields.
        canvas = Node("Canvas", null, false).transform;
        layer = game.uiLayer = Node("UILayer", canvas).transform;
        ui.tipLayer = Node("TipLayer", canvas).transform;
        // The mask must be the tip layer's first child, because UIManager.ShowBuyTipsUI hides
        // tipLayer.GetChild(0) when a buy dialog closes; its Button has no listener.
        AddButton(Node("Mask", ui.tipLayer, false), null);

        GameObject gm = Node("GM", layer);
        gm.AddComponent<DebugGMUI>();
        GameObject skinPick = ui.skinPickUI = Node("SkinPick", layer, false);
        // The lambda captures gm and skinPick, so clicking GM/Skin hides the GM panel and shows
        // the skin picker without going through UIManager.
        AddButton(Node("Skin", gm), () => { gm.SetActive(false); skinPick.SetActive(true); });

        GameObject shopObj = Node("Shop", layer, false);
        ShopUI shop = ui.shopUI = shopObj.AddComponent<ShopUI>();
        shop.coinNumTextObj = AddText("Coins", shopObj).gameObject;
        // AddButton returns the Button, and AddText accepts it as a parent Component, so the label
        // lands at Shop/RV/Text.
        shop.rvBtn = AddButton(Node("RV", shopObj), shop.RVAction);
        shop.coinRVTextObj = AddText("Text", shop.rvBtn).gameObject;
        shop.navBackObj = AddButton(Node("Nav", shopObj), shop.HomeAction).gameObject;
        // Load gives null when the home icon file is missing, and the Image is then left with no
        // sprite.
        Node("Image", shop.navBackObj).AddComponent<Image>().sprite = Load("UI/Common/home");
        shop.items = new GameObject[ShopSlots];
        // Each slot gets item{i}/Bg/Image, Bg/Extra/Text, Bg/Icon/Text and BuyBtn/Text; for i = 2
        // that is Shop/item2/BuyBtn/Text. BuyBtn is given no listener here.
        for (int i = 0; i < ShopSlots; i++)
        {
            GameObject item = shop.items[i] = Node("item" + i, shopObj);
            GameObject bg = Node("Bg", item);
            Node("Image", bg).AddComponent<Image>();
            AddText("Text", Node("Extra", bg));
            AddText("Text", Node("Icon", bg));
            AddText("Text", AddButton(Node("BuyBtn", item), null));
        }

        SkinPickUI pick = skinPick.AddComponent<SkinPickUI>();
        pick.txt56 = AddText("Title", skinPick);
        pick.txt57 = AddText("Tip", skinPick);
        pick.coinNumTextObj = AddText("Text", AddButton(Node("Coins", skinPick), pick.CoinsAction)).gameObject;
        AddButton(Node("Back", skinPick), pick.BackAction);
        pick.scrollContent = Node("Content", skinPick);
        // Twelve slots, item0 to item11, under SkinPick/Content, each with a background, an image
        // button and a labelled button, none of them given a listener here.
        for (int i = 0; i < SkinSlots; i++)
        {
            GameObject item = Node("item" + i, pick.scrollContent);
            Node("Bg", item).AddComponent<Image>();
            AddButton(Node("Image", item), null);
            AddText("Text", AddButton(Node("Button", item), null));
        }

        GameObject rewardAD = game.rewardADUI = Node("RewardAD", layer, false);
        RewardADUI ad = rewardAD.AddComponent<RewardADUI>();
        ad.txt50 = AddText("Title", rewardAD);
        ad.coinText = AddText("Coins", rewardAD);
        // AddToggle returns the toggle's Transform, so the label lands at RewardAD/Life/Text. Each
        // toggle calls the matching RewardADUI method with its new value.
        ad.txt52 = AddText("Text", AddToggle(Node("Life", rewardAD), ad.togLife));
        ad.txt53 = AddText("Text", AddToggle(Node("Score", rewardAD), ad.togScore));
        ad.txt54 = AddText("Text", AddToggle(Node("No", rewardAD), ad.togNo));
        ad.txt67 = AddText("Text", AddButton(Node("Confirm", rewardAD), ad.NoAction));
        AddButton(Node("BackHome", rewardAD), ad.backHomeAction);

        GameObject victoryObj = Node("Victory", layer, false);
        VictoryUI victory = victoryObj.AddComponent<VictoryUI>();
        victory.txt21 = AddText("Title", victoryObj);
        victory.victoryTipGameObject = AddText("Tip", victoryObj);

        GameObject scoreObj = Node("Score", layer, false);
        ScoreUI score = scoreObj.AddComponent<ScoreUI>();
        score.scoreTxt = AddText("Kills", scoreObj);
        score.lifeTxt = AddText("Lives", scoreObj);

        // Prefabs is an inactive root, so the templates under it and their behaviours never wake;
        // only copies made by Instantiate under an active parent do.
        Transform prefabs = Node("Prefabs", null, false).transform;
        GameObject rvObj = ui.rvTipsUIPrefab = Node("RVTipsUI", prefabs);
        RVTipsUI rv = rvObj.AddComponent<RVTipsUI>();
        rv.TitleTxt = AddText("Title", rvObj);
        // These listeners are bound to the template's RVTipsUI; Instantiate points them at the
        // copy's RVTipsUI, so a clicked button acts on the popup that is open.
        rv.ShopTxt = AddText("Text", AddButton(Node("Shop", rvObj), rv.ShowShopAction));
        rv.fs_Button = AddButton(Node("Watch", rvObj), rv.ShowRVAction);
        rv.CoinNumTxt = AddText("Text", rv.fs_Button);
        AddButton(Node("Close", rvObj), rv.CloseAction);

        // BuyTipsUI gets no behaviour: UIManager.ShowBuyTipsUI finds Price, OK and Close by name
        // on each copy and adds the listeners there.
        GameObject buy = ui.buyTipsUIPrefab = Node("BuyTipsUI", prefabs);
        AddText("Price", buy);
        AddButton(Node("OK", buy), null);
        AddButton(Node("Close", buy), null);

        settingPrefab = Node("SettingUI", prefabs);
        SettingUI setting = settingPrefab.AddComponent<SettingUI>();
        setting.txt3 = AddText("Title", settingPrefab);
        // SettingUI takes the Image that AddButton put on each button node, which it then fills
        // from the matching Icons pair.
        setting.shakeImg = AddButton(Node("Shake", settingPrefab), setting.ChangeShakeAction).GetComponent<Image>();
        setting.musicImg = AddButton(Node("Music", settingPrefab), setting.ChangeMusicAction).GetComponent<Image>();
        setting.soundImg = AddButton(Node("Sound", settingPrefab), setting.ChangeSoundAction).GetComponent<Image>();
        setting.shakeImages = Icons("shake");
        setting.musicImages = Icons("music");
        setting.soundImages = Icons("sound");
        setting.txt13 = AddText("Text", AddButton(Node("Restore", settingPrefab), setting.RestoreAction));
        setting.leaderboardGameObject = AddButton(Node("Leaderboard", settingPrefab), setting.LeaderboardAction).gameObject;

        // GameManager.SetPlayerLeftLife copies this template under the UI layer when play resumes.
        GameObject reviveObj = game.reviveTimeUI = Node("ReviveTimeUI", prefabs);
        ReviveTimeUI revive = reviveObj.AddComponent<ReviveTimeUI>();
        revive.titletxt = AddText("Title", reviveObj);
        revive.timeObj = AddText("Time", reviveObj).gameObject;

        // Not made through Node, because adding a RectTransform replaces the plain Transform and
        // removes it from the component list. The registry key lets Resources.Load with type
        // GameObject return this object.
        GameObject itemID = new GameObject("itemID");
        itemID.AddComponent<RectTransform>();
        itemID.AddComponent<Text>();
        itemID.transform.SetParent(prefabs);
        Host.prefabs["Prefab/UI/itemID"] = itemID;

        // Managers go first so their Awake sets the singletons; the canvas follows, and its
        // behaviours wake next.
        managers.SetActive(true);
        canvas.gameObject.SetActive(true);
        // This first frame runs Start on every live behaviour, GameManager.Start among them, which
        // loads the chosen skin's sprite onto the player car.
        Host.Frame(1 / 30f);
    }

    /// <summary>
    /// open NAME, click PATH, tap PATH, wait SECONDS or show; a frame runs after each.
    /// </summary>
    public static void Run(string line)
    {
        // Splits into at most two parts, the command and the rest as its argument with spaces
        // kept: "wait 1.5" gives arg "1.5". A blank line gives the command "" and the help text.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // Looked up only for click and tap, among active objects whose path ends with arg, so
        // "GM/Skin" finds Canvas/UILayer/GM/Skin. When nothing matches, the guarded cases fail and
        // the click-or-tap case below reports it.
        GameObject target = words[0] is "click" or "tap" ? GameObject.Find(arg) : null;
        try
        {
            switch (words[0])
            {
                // Each open Setting makes a new copy under the UI layer. The other panels already
                // exist and are only activated, and any other name gets the help text.
                case "open" when arg == "Setting":
                    UnityEngine.Object.Instantiate(settingPrefab, layer);
                    break;
                case "open" when arg is "RewardAD" or "Victory" or "Score":
                    // Find looks only at direct children of the UI layer, which is where Build put
                    // these panels.
                    layer.Find(arg).gameObject.SetActive(true);
                    break;
                // This case must come before the unguarded click-or-tap case, which catches a null
                // or destroyed target.
                case "click" when target:
                    Button button = target.GetComponent<Button>();
                    Toggle toggle = target.GetComponent<Toggle>();
                    // A control that is not interactable is skipped without a message, and a node
                    // with both a Button and a Toggle gets both actions. Flipping isOn runs the
                    // toggle's listeners with the new value.
                    if (button && button.interactable) button.onClick.Invoke();
                    if (toggle && toggle.interactable) toggle.isOn = !toggle.isOn;
                    break;
                case "tap" when target:
                    Transform t = target.transform;
                    while (t && t.GetComponent<IPointerDownHandler>() == null) t = t.parent;
                    t?.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
                    break;
                case "wait":
                    // Runs frames of 1/30 s until less than 0.001 s remains, so wait 1 gives 30
                    // frames: the threshold absorbs the float drift of repeated subtraction, which
                    // could otherwise add a 31st. A number that does not parse throws, and the
                    // catch prints its message.
                    for (float s = float.Parse(arg); s > 0.001f; s -= 1 / 30f) Host.Frame(1 / 30f);
                    break;
                case "show":
                    // Only the player and canvas trees are printed; Managers and Prefabs are left
                    // out.
                    Show(player);
                    Show(canvas);
                    break;
                case "click" or "tap":
                    Console.WriteLine("nothing active at " + arg);
                    break;
                default:
                    Console.WriteLine("commands: open Setting|RewardAD|Victory|Score, click PATH, tap PATH, wait SECONDS, show");
                    break;
            }
        }
        catch (Exception e)
        {
            // Only the message is printed, so a failing command leaves the loop running.
            Console.WriteLine(e.Message);
        }
        // Runs after every command, failed ones included, so newly activated behaviours get Start
        // and objects destroyed by a listener are removed before the next line is read.
        Host.Frame(1 / 30f);
    }

    /// <summary>
    /// Each active object's path, its text, its sprite, and "(disabled)" for a button that can't be pressed.
    /// </summary>
    static void Show(Transform t)
    {
        // Stops at an inactive node and skips its whole subtree, so starting from a root only what
        // is active in the hierarchy gets printed.
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Button button = t.GetComponent<Button>();
        // A line reads like Canvas/UILayer/Shop/Nav/Image [home]; the sprite's name is its file
        // name without folder or extension.
        Console.WriteLine(Host.Path(t) + (text ? " \"" + text.text + "\"" : "") + (image && image.sprite ? " [" + image.sprite.name + "]" : "")
            + (button && !button.interactable ? " (disabled)" : ""));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i));
    }

    static GameObject Node(string name, UnityEngine.Object parent, bool active = true)
    {
        var node = new GameObject(name);
        node.SetActive(active);
        // The parent may be a GameObject, a Component or null; null leaves the node at the top of
        // the tree.
        node.transform.SetParent((parent as GameObject)?.transform ?? (parent as Component)?.transform);
        return node;
    }

    static Text AddText(string name, UnityEngine.Object parent)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    static Button AddButton(GameObject node, Action onClick)
    {
        // The Image goes on first, so every button node also carries an Image, which SettingUI
        // uses for its icons.
        node.AddComponent<Image>();
        Button button = node.AddComponent<Button>();
        // A null onClick leaves a button with no listener, for code elsewhere to wire.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Transform AddToggle(GameObject node, Action<bool> onValueChanged)
    {
        // Returns the Transform rather than the Toggle, so a label can be parented straight under
        // it.
        node.AddComponent<Toggle>().onValueChanged.AddListener(onValueChanged);
        return node.transform;
    }

    static Sprite Load(string path)
    {
        return Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    static Sprite[] Icons(string name)
    {
        // Off sits at index 0 and on at 1: Icons("music") loads UI/Common/music_off and
        // UI/Common/music_on.
        return new[] { Load("UI/Common/" + name + "_off"), Load("UI/Common/" + name + "_on") };
    }
}
