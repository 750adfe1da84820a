/*
 * Registers each scene's builder with Engine and holds the helpers every builder uses. Register
 * sets two layer-collision exceptions, then pairs the names LoadManager gives for build indices 0
 * to 10 with LoadingScreen or with the builder that Builder picks. LoadingScreen makes the overlay
 * with its fade, life, stamina and pause parts, the event system, the managers and the loading
 * text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The scenes, built in code with the fewest objects that the jobs need (in place of scene files).
public static partial class Scenes
{
    // The build list, in LoadManager.getSceneNameFromIndex's order.
    public static void Register()
    {
        // The layer collision matrix: the player's mirror passes through the player and through the
        // ground, walls and blocks (aimed at the crate, it lets it through rather than holding it back).
        Physics2D.IgnoreLayerCollision(12, 13);
        Physics2D.IgnoreLayerCollision(0, 12);
        // Eleven indices, 0 to 10, are registered in that order, so Engine.SceneIndex gives back
        // the index LoadManager used.
        for (int i = 0; i <= 10; i++)
        {
            string name = LoadManager.getSceneNameFromIndex(i);
            Engine.AddScene(name, name == "LoadingScreen" ? LoadingScreen : Builder(name));
        }
    }

    static System.Action Builder(string name)
    {
        switch (name)
        {
            case "Menu": return Menu;
            case "BossLevel": return BossLevel;
            case "Victory": return Victory;
            // Any name other than these three gets the level scene.
            default: return Level;
        }
    }

    public static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        // The position is set after parenting and in world terms, so x and y are world coordinates
        // even for a child.
        go.transform.position = new Vector3(x, y);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, float x = 0f, float y = 0f) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        // z = -10 keeps the camera in front of the objects at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static void LoadingScreen()
    {
        MainCamera();

        GameObject overlay = Make("Overlay");
        overlay.AddComponent<Canvas>();
        OverlayManager om = overlay.AddComponent<OverlayManager>();
        om.fade = Add<Image>("Fade", overlay);
        // The fade starts almost transparent, at alpha 0.01.
        om.fade.color = new Color(0f, 0f, 0f, 0.01f);
        om.life = Add<Image>("Life", overlay);
        om.life.gameObject.AddComponent<LifeCryal>().levels = new[] { Art("life0"), Art("life1"), Art("life2"), Art("life3") };
        om.stam = Add<Image>("Stam", overlay);
        StaminaCrystal stam = om.stam.gameObject.AddComponent<StaminaCrystal>();
        stam.canPulse = Art("canPulse");
        stam.cantPulse = Art("cantPulse");
        om.pause = Pause(overlay);
        Add<EventSystem>("EventSystem", overlay);

        GameObject managers = Make("Managers");
        SavePrefabs(managers.AddComponent<LoadManager>());
        managers.AddComponent<SaveManager>();
        managers.AddComponent<PrefManager>();
        AudioManager am = managers.AddComponent<AudioManager>();
        // Twelve clips, named clip0 to clip11.
        am.clips = new AudioClip[12];
        for (int i = 0; i < am.clips.Length; i++) am.clips[i] = new AudioClip("clip" + i);
        am.sfx = Engine.Prefab("SFX");
        am.sfx.AddComponent<AudioSource>();
        am.sfx.AddComponent<SFX>();

        Text text = Add<Text>("LoadingText");
        text.text = "Loading";
        text.gameObject.AddComponent<LoadingScreen>();
    }
}
