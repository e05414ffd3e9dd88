/*
 * Builds each scene's objects in code. Make creates a named object, optionally under a parent and
 * inactive, and can add one component. With adds further components to that same object, and Set
 * writes serialized fields by name, private ones too. Game makes the managers, player, theme and
 * water, then the canvas panels with each button wired to the method it drives. Last it makes an
 * inactive Prefabs root of templates that the shop and level generator reference. Flash makes one
 * panel whose button calls its hidePanel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Water;

/// <summary>
/// The game's two scenes, built in code as the editor would have laid them out, with the inspector's
/// values. Game is build index 0, Flash index 1.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A new list on every read. SceneManager.LoadScene reaches an entry by its position and
    /// Application.LoadLevel by its name, so reordering or renaming entries changes what those
    /// calls load.
    /// </summary>
    public static List<(string name, Action build)> All => new List<(string name, Action build)> { ("Game", Game), ("Flash", Flash) };

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Button Button(string name, GameObject parent, UnityAction onClick, bool active = true)
    {
        var button = Make<Button>(name, parent, active);
        button.onClick.AddListener(onClick);
        return button;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text, bool active = true)
    {
        var label = Make<TextMeshProUGUI>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// An extension on any component: it adds T to that component's own object, so a script and its
    /// Animator, Collider or Button share one object.
    /// </summary>
    static T With<T>(this Component component) where T : Component, new()
    {
        return component.gameObject.AddComponent<T>();
    }

    // What the inspector sets: serialized fields, private ones included.
    static void Set(object target, string field, object value)
    {
        // A private field declared on a base class is not found here. A missing or misspelled
        // field makes GetField return null, so SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static void Game()
    {
        var gm = Make<GameManager>("GameManager");
        gm.styleData = new PropStyleData();
        gm.completedColor = new Color(0.2f, 0.8f, 0.2f);
        var sound = Make<SoundManager>("SoundManager");
        sound.mainMixer = new AudioMixer { name = "Main" };
        sound.audioSource = sound.With<AudioSource>();
        // Each name gives a field of that name plus Sound (propsHit sets propsHitSound), and the
        // clip itself carries the bare name.
        foreach (string clip in new[] { "propsHit", "bonus", "stageComplete", "levelComplete", "lost", "confetti" })
        {
            Set(sound, clip + "Sound", new AudioClip { name = clip });
        }
        Make<UICommunicator>("UICommunicator");

        var player = Make<Player>("Player");
        player.With<Collider>();
        Set(player, "anim", player.With<Animator>());
        var theme = Make<LevelTheme>("LevelTheme");
        theme.colors = new[] { new Color(0.9f, 0.9f, 0.9f), new Color(1, 0.8f, 0.6f), new Color(0.6f, 0.8f, 1) };
        // The track starts on colors[0]. The first LevelTheme.NewTheme call moves it to colors[1],
        // (1, 0.8, 0.6), and the third wraps back to colors[0].
        theme.trackMaterial = new Material { name = "Track", color = theme.colors[0] };
        var water = Make<WaterPropertyBlockSetter>("Water");
        Set(water, "waterColor", new Color(0.1f, 0.4f, 0.8f));
        // The Renderer must be on the object before the setter wakes, since the setter's Awake
        // fetches it to hold the property block.
        water.With<Renderer>();
        Set(water.With<WaterArea>(), "waterProperties", water);

        var canvas = Make("Canvas");
        var menu = Make("Menu", canvas);
        gm.menuPanel = menu;
        Set(gm, "menuAnim", menu.AddComponent<Animator>());
        var start = Button("StartButton", menu, gm.StartGame);
        // This second listener runs after StartGame on the same click and hides the button once
        // the game has started.
        start.onClick.AddListener(() => start.gameObject.SetActive(false));
        gm.startButton = start.gameObject;
        foreach (string settingName in new[] { "Music", "Sound" })
        {
            var setting = Make<UISettings>(settingName, menu);
            setting.settingName = settingName;
            setting.targetImage = setting.With<Image>();
            setting.activeColor = Color.white;
            setting.inactiveColor = new Color(0.5f, 0.5f, 0.5f);
            setting.With<Button>().onClick.AddListener(setting.SetSettings);
        }
        var shop = Make<ShopManager>("Shop", menu);
        Set(shop, "shopMoneyText", Text("Money", shop.gameObject, ""));
        var skins = Make("Skins", shop.gameObject);
        Set(shop, "skinPanel", skins.transform);
        Set(shop, "selector", Make("Selector", skins).transform);
        Set(shop, "goTxtPopUpTips", Text("Tip", shop.gameObject, "Not enough money", false).gameObject);
        Set(shop, "playerMat", new Material { name = "Player" });

        var game = Make("Game", canvas, false);
        gm.gamePanel = game;
        gm.currentLevelText = Text("Level", game, "");
        Set(gm, "curLvlAnim", gm.currentLevelText.With<Animator>());
        gm.nextLevelText = Text("NextLevel", game, "");
        Set(gm, "nextLvlAnim", gm.nextLevelText.With<Animator>());
        // Three stage markers, one for each of the three stages LevelGenerator lays out. Each has
        // its own Animator at the same index in stageAnims.
        gm.stageProgress = new Image[3];
        var stageAnims = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            gm.stageProgress[i] = Make<Image>("Stage" + (i + 1), game);
            stageAnims[i] = gm.stageProgress[i].With<Animator>();
        }
        Set(gm, "stageAnims", stageAnims);
        gm.scoreText = Text("Score", game, "");
        Set(gm, "scoreAnim", gm.scoreText.With<Animator>());
        var topPanel = Make<TopPanel>("TopPanel", game);
        Button("Pause", topPanel.gameObject, topPanel.Pause);
        topPanel.pausePanel = Make("PausePanel", topPanel.gameObject, false);
        Button("Continue", topPanel.pausePanel, topPanel.GameContinue);
        Button("Home", topPanel.pausePanel, topPanel.MainScene);

        gm.gameOverPanel = Make("GameOver", canvas, false);
        Button("Revive", gm.gameOverPanel, gm.Revive);
        Button("Restart", gm.gameOverPanel, gm.Restart);

        var message = Make<UIMessages>("Message", canvas);
        message.anim = message.With<Animator>();
        message.messageText = Text("Text", message.gameObject, "");

        var service = Make<CustomerService>("CustomerService", canvas);
        Make<Button>("btnCustomerService", service.gameObject);
        Make<Button>("btnHideCS", service.gameObject, false);
        Text("imgTips_CS", service.gameObject, "Customer service: write to us from the store page", false);

        var privacy = Make<PrivacyPolicyPanel>("PrivacyPolicy", canvas);
        var content = Make("Content", privacy.gameObject);
        foreach (string name in new[] { "btnPrivacyPolicy", "btnAgree", "btnDisagree" })
        {
            Make<Button>(name, content);
        }
        Make<Button>("btnHide_PP", privacy.gameObject, false);
        Text("PrivacyPolicy", privacy.gameObject, "The game keeps its progress and settings on this device only.", false);

        // An inactive root for templates. Their components and colliders stay out of play, while
        // clones placed under an active parent are live.
        var prefabs = Make("Prefabs", null, false);
        var holder = Make<SkinHolder>("SkinHolder", prefabs);
        Set(holder, "iconImage", Make<Image>("Icon", holder.gameObject));
        Set(holder, "priceText", Text("Price", holder.gameObject, ""));
        Set(holder, "locker", Make("Locker", holder.gameObject));
        // This listener targets the template's own holder. Instantiate retargets it to each
        // clone's holder.
        holder.With<Button>().onClick.AddListener(holder.HandleSkinButton);
        Set(shop, "skinHolderPrefab", holder.gameObject);

        var generator = Make<LevelGenerator>("LevelGenerator");
        var prop = Make<Collider>("Prop", prefabs);
        prop.gameObject.tag = "Prop";
        // A prop is half the player's size. With the player's unit box, a prop is touched only
        // when |Δx| < 0.75, so only props in the player's own lane count, since lanes are 2 apart.
        prop.transform.localScale = Vector3.one * 0.5f;
        Set(generator, "propPrefab", prop.gameObject);
        var bonus = Make<SizeUpBonus>("Bonus", prefabs);
        bonus.With<Collider>();
        Make("Model", bonus.gameObject);
        Set(generator, "bonusPrefab", bonus.gameObject);
        var counter = Make<ScoreCounter>("Counter", prefabs);
        counter.With<Collider>();
        // The counter is 8 wide so it spans all three lanes. With the player's width of 1 it
        // overlaps for |Δx| < 4.5, and the lanes sit at x = −2, 0 and 2.
        counter.transform.localScale = new Vector3(8, 2, 1);
        // countText must be set on the template, because ScoreCounter's Awake writes
        // count/required into it when a clone wakes.
        Set(counter, "countText", Text("Count", counter.gameObject, ""));
        Set(counter, "gates", Make("Gates", counter.gameObject));
        Set(generator, "counterPrefab", counter.gameObject);
    }

    public static void Flash()
    {
        var panel = Make<startPanel>("Flash");
        Button("Start", panel.gameObject, panel.hidePanel);
    }
}
