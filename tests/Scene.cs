/*
 * Resets shared global state and builds game objects the way a scene would, as a base class for
 * the test classes. Its constructor clears the debug output, engine, prefs, input, level name,
 * screen size, ad handler and purchase event, and nulls every public static self-typed instance or
 * Instance field on global-namespace MonoBehaviours. Tests then build objects with helpers such as
 * MakePlayer, Sounds and Fade, and advance time with Frames or Seconds. Because all of this state
 * is static, the assembly attribute turns off parallel test runs.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects as a scene would, after a fresh start of the engine and prefs.</summary>
public abstract class Scene
{
    /// <summary>What the scripts log during the test.</summary>
    protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

    /// <summary>
    /// xUnit makes a new instance for each test, so this constructor runs before every test and
    /// each test starts from the same state.
    /// </summary>
    protected Scene()
    {
        // Script output goes into log, so a test can assert on messages, as the "Mission aborted"
        // check does.
        Debug.output = log.Add;
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        CrossPlatformInputManager.Reset();
        Application.loadedLevelName = "";
        Screen.width = 1280;
        Screen.height = 720;
        HeyzapHandler.Instance = new HeyzapHandler();
        // Clears the private static purchase event, so handlers left from an earlier test are not
        // raised by RaisePurchase.
        purchaseEvent.SetValue(null, null);
        foreach (Type t in typeof(PlayerManager).Assembly.GetTypes())
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // The field must be named instance or Instance and typed as its own declaring
                // type, and the type must be a MonoBehaviour with no namespace; only these count
                // as singletons to clear.
                if ((f.Name == "instance" || f.Name == "Instance") && f.FieldType == t && t.Namespace == null && typeof(MonoBehaviour).IsAssignableFrom(t))
                {
                    f.SetValue(null, null);
                }
            }
        }
    }

    protected PlayerManager player;
    protected Text money;
    protected GameObject deadPanel;
    GameObject prefabs;

    /// <summary>
    /// Wires every PlayerManager reference while the object is inactive, then activates it and runs
    /// one frame, so start-up code sees filled fields.
    /// </summary>
    protected PlayerManager MakePlayer()
    {
        deadPanel = Obj("DeadPanel");
        money = Label();
        GameObject g = Obj("Player");
        g.SetActive(false);
        Add<AudioSource>(g);
        Add<PlayerSounds>(g);
        PlayerEnterVehicle enter = Add<PlayerEnterVehicle>(g);
        enter.tankFireCooldown = Bar();
        Add<PlayerAtts>(g);
        PlayerManager p = g.AddComponent<PlayerManager>();
        p.healthGUI = Bar();
        p.armourGUI = Bar();
        p.expGUI = Bar();
        p.deadPanel = deadPanel;
        p.playerMoneyText = new[] { money };
        p.playerGoldText = new Text[0];
        p.playerLevelText = Label();
        p.bloodFX = Obj("Blood");
        p.deathPos = Obj("Death").transform;
        p.deathPos.position = new Vector3(0, -100, 0);
        p.respawnPos = Obj("Respawn").transform;
        g.SetActive(true);
        Frames(1);
        return p;
    }

    /// <summary>An object under an inactive root, as a prefab asset: it runs nothing, its copies do.</summary>
    protected GameObject Prefab(string name)
    {
        // The inactive root is made on first use and then reused, so all prefabs in one test share
        // it.
        prefabs = prefabs ?? Obj("Prefabs");
        prefabs.SetActive(false);
        return Obj(name, prefabs);
    }

    protected static GameObject Obj(string name = "Object", GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the child's local position, rotation and scale instead of its
            // world values.
            g.transform.SetParent(parent.transform, false);
        }
        return g;
    }

    protected static T Add<T>(GameObject g = null) where T : Component
    {
        // With no object given, a new one named after the component type is made, so each such
        // call gives a separate object.
        return (g ?? Obj(typeof(T).Name)).AddComponent<T>();
    }

    protected static Text Label() { return Add<Text>(); }
    protected static Image Bar() { return Add<Image>(); }

    /// <summary>Adds a component without running Awake, so a test can wire its fields first.</summary>
    protected static T Wired<T>(Action<T> wire) where T : Component
    {
        GameObject g = Obj(typeof(T).Name);
        g.SetActive(false);
        T c = g.AddComponent<T>();
        wire(c);
        g.SetActive(true);
        return c;
    }

    protected static void Frames(int n) { Engine.Run(n); }

    /// <summary>
    /// Rounds up to whole frames and adds one, so at least s seconds pass; with a FrameTime of
    /// 0.25, Seconds(1) runs 4 + 1 = 5 frames and Seconds(0.6) runs 3 + 1 = 4.
    /// </summary>
    protected static void Seconds(float s) { Engine.Run((int)Math.Ceiling(s / Engine.FrameTime) + 1); }

    protected static SoundManager Sounds()
    {
        GameObject g = Obj("Sounds");
        Add<AudioSource>(g);
        SoundManager s = Add<SoundManager>(g);
        // Clips get finite lengths, so any wait on them ends; the radio test waits 0.6 seconds
        // past the 0.5-second RadioNoise.
        s.RadioNoise = new AudioClip { length = 0.5f };
        s.CarExplosion = new AudioClip { length = 1 };
        return s;
    }

    /// <summary>A fade manager with loading and black screens; dontFade skips its opening fade.</summary>
    protected static FadeManager Fade(bool dontFade)
    {
        GameObject loading = Obj("Loading");
        GameObject black = Obj("Black");
        Add<CanvasGroup>(loading);
        Add<CanvasGroup>(black);
        // Wired sets the screens and flag before the fade manager starts.
        return Wired<FadeManager>(f => { f.LoadingScreen = loading; f.BlackScreen = black; f.dontFade = dontFade; });
    }

    protected static AnalyticsHandler Analytics() { return Add<AnalyticsHandler>(); }

    /// <summary>
    /// Looked up once by reflection; the constructor clears this field and RaisePurchase reads it.
    /// </summary>
    static readonly FieldInfo purchaseEvent = typeof(Unibiller).GetField("onPurchaseCompleteEvent", BindingFlags.Static | BindingFlags.NonPublic);

    /// <summary>
    /// Raises the event with an item whose Id and name are both id; with no subscriber the
    /// null-conditional call does nothing.
    /// </summary>
    protected static void RaisePurchase(string id)
    {
        ((Action<PurchaseEvent>)purchaseEvent.GetValue(null))?.Invoke(new PurchaseEvent { PurchasedItem = new PurchasableItem { Id = id, name = id } });
    }
}
