/*
 * Keeps one persistent instance that runs scene transitions as coroutines. Each transition fades
 * the overlay to black, shows a loading scene, loads the target scene with activation held back,
 * fades to black again, can rebuild saved objects from the save state, then fades out. A loading
 * flag drops any transition requested while another is running. Number keys jump to fixed levels
 * through SaveManager, and static helpers report the active scene's name or build index, or map an
 * index to a scene name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// manages loading screen, saving, and loading "saved" objects
// LoadScreen and this should persist throughout the entire playthrough
public class LoadManager : MonoBehaviour
{
    /// <summary>
    /// The first Awake sets this field, and later copies destroy themselves, so callers reach the
    /// same object across scene loads.
    /// </summary>
    public static LoadManager instance;
    private OverlayManager overlay;
    /// <summary>
    /// Set from the start of startScene or victory until its final fade ends; a request made in
    /// that time returns at once and does nothing.
    /// </summary>
    private bool loading;

    /// <summary>
    /// Prefabs that startScene instantiates when it rebuilds saved objects, chosen by each entry's
    /// type string.
    /// </summary>
    public GameObject player;
    public GameObject mirror;
    public GameObject pushmirror;
    public GameObject platform;
    public GameObject slidemirror;

    void Awake()
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad (this);
        }
        else if (instance != this) {
            // A scene that also contains this object keeps only the first instance, because the
            // duplicate's whole game object is removed in the same frame.
            DestroyImmediate(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Read in Start rather than Awake, so that OverlayManager's Awake, which sets its
        // instance, has already run for objects in the same scene.
        overlay = OverlayManager.instance;
        // Start runs once on the persistent instance, so this first fade-out and the jump to the
        // menu happen only when the game boots in LoadingScreen.
        if (getCurrentScene() == "LoadingScreen") {
            overlay.init();
            SceneManager.LoadScene("Menu");
        }
    }

    void Update() {
        // Keys 1 to 4 pass a fixed level name to SaveManager.NextLevel and set
        // CameraController.curLevel to the matching number; key 0 goes to Hub and leaves curLevel
        // unchanged.
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            SaveManager.NextLevel("Blueland");
            CameraController.curLevel = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            SaveManager.NextLevel("Greenland");
            CameraController.curLevel = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            SaveManager.NextLevel("Redland");
            CameraController.curLevel = 3;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            SaveManager.NextLevel("BossLevel");
            CameraController.curLevel = 4;
        }
        if (Input.GetKeyDown(KeyCode.Alpha0)) {
            SaveManager.NextLevel("Hub");
        }
    }

    // starts a scene transition where the current scene is not recreated in its rest state
    // i.e. no new instances of objects and such are created
    public void changeScene(string name) {
        StartCoroutine(startScene(name, false));
    }

    // starts a scene transition where the current scene IS recreated in its rest state
    // i.e. any new instances of objects or w/e are destroyed and instantiated
    public void changeScene(string name, bool b) {
        StartCoroutine(startScene(name, b));
    }

    /// <summary>
    /// When objects is true, the saved objects are destroyed and instantiated again after the
    /// target scene activates; if the save holds no objects, the game is saved instead.
    /// </summary>
    public IEnumerator startScene(string name, bool objects) {
        if (loading) { yield break; }
        loading = true;
        // The old scene's Saveables go with it; the new scene's register in their own Start.
        SaveManager.saveables.Clear();

        // The fade reaches full black before any loading starts, so the scene switch is never
        // seen.
        yield return StartCoroutine(overlay.fadeIn());

        overlay.toggleCrystals(false);

        Application.backgroundLoadingPriority = ThreadPriority.Low;
        AsyncOperation op = SceneManager.LoadSceneAsync("LoadingScreen");
        op.allowSceneActivation = false;
        // While activation is held back, Unity reports progress only up to 0.9, so this loop waits
        // until the scene has loaded but not yet replaced the current one.
        while (op.progress < 0.9f) {
            yield return null;
        }
        op.allowSceneActivation = true;

        // The loading scene, with its animated text, stays visible while the target scene loads.
        yield return StartCoroutine(overlay.fadeOut());

        // Enforces at least 0.1 s on the loading screen: if the target finishes loading after 0.03
        // s, the wait below adds about 0.07 s.
        float endTime = Time.time + 0.1f;
        op = SceneManager.LoadSceneAsync(name);
        op.allowSceneActivation = false;
        while (op.progress < 0.9f) {
            yield return null;
        }
        if (Time.time < endTime) {
            yield return new WaitForSecondsRealtime(endTime - Time.time);
        }
        
        // The screen is black again before activation, so the target scene first appears under the
        // fade.
        yield return StartCoroutine(overlay.fadeIn());
        op.allowSceneActivation = true;
        // wait to transition objects so no objects get destroyed
        yield return new WaitForSecondsRealtime(0.1f); // give enough time to transition into screen
        
        if (objects) {
            if (((SaveState)SaveManager.save).objects.Count > 0) {
                SaveManager.DestroyObjects();
                GameObject cam = GameObject.Find("Main Camera");
                // The new scene's Main Camera gets abrupt set, and its player reference is pointed
                // at the rebuilt Player.
                cam.GetComponent<CameraController>().abrupt = true;

                foreach (SaveableObject obj in ((SaveState)SaveManager.save).objects) {
                    switch(obj.type) {
                        case "Player":
                            // Each entry stores a position and four rotation components, which are
                            // used as given to build the Quaternion.
                            GameObject p = Instantiate(player, new Vector3(obj.x, obj.y, obj.z), new Quaternion(obj.rotx, obj.roty, obj.rotz, obj.rotw));
                            cam.GetComponent<CameraController>().player = p;
                            break;
                        case "Mirror":
                            Instantiate(mirror, new Vector3(obj.x, obj.y, obj.z), new Quaternion(obj.rotx, obj.roty, obj.rotz, obj.rotw));
                            break;
                        case "Moving Platform":
                            Instantiate(platform, new Vector3(obj.x, obj.y, obj.z), new Quaternion(obj.rotx, obj.roty, obj.rotz, obj.rotw));
                            break;
                        case "PushMirror":
                            Instantiate(pushmirror, new Vector3(obj.x, obj.y, obj.z), new Quaternion(obj.rotx, obj.roty, obj.rotz, obj.rotw));
                            break;
                        case "SlideMirror":
                            // Slide mirrors also get both endpoints' x and y restored, and their
                            // position is set again afterwards.
                            MirrorSlide ms = Instantiate(slidemirror, new Vector3(obj.x, obj.y, obj.z), new Quaternion(obj.rotx, obj.roty, obj.rotz, obj.rotw)).GetComponent<MirrorSlide>();
                            ms.position0.x = obj.slideFromX;
                            ms.position0.y = obj.slideFromY;
                            ms.position1.x = obj.slideToX;
                            ms.position1.y = obj.slideToY;
                            ms.transform.position = new Vector3(obj.x, obj.y, obj.z);
                            break;
                        // Entries with any other type string are skipped.
                        default:
                            break;
                    }
                }
            } else {
                // With no stored objects, the game is saved under this fixed name instead.
                SaveManager.SaveGame("DETERMINATION");
            }

            
        }

        // The crystals come back only in play scenes, because the menu and the victory screen stay
        // clear of them.
        if (getCurrentScene() != "Menu" && getCurrentScene() != "Victory") {
            overlay.toggleCrystals(true);
        }
        
        yield return StartCoroutine(overlay.fadeOut());

        // Cleared only after the last fade, so transitions can't overlap.
        loading = false;
    }

    // starts the white fade transition into the victory scene
    public void startVictory() {
        StartCoroutine(victory());
    }

    /// <summary>
    /// Works like the first half of startScene but fades through white, loads Victory directly
    /// without the loading screen, and rebuilds no objects.
    /// </summary>
    public IEnumerator victory() {
        if (loading) { yield break; }
        loading = true;
        SaveManager.saveables.Clear();

        yield return StartCoroutine(overlay.whiteIn());

        overlay.toggleCrystals(false);

        Application.backgroundLoadingPriority = ThreadPriority.Low;
        AsyncOperation op = SceneManager.LoadSceneAsync("Victory");
        op.allowSceneActivation = false;
        while (op.progress < 0.9f) {
            yield return null;
        }
        op.allowSceneActivation = true;
        
        yield return StartCoroutine(overlay.whiteOut());

        loading = false;
    }

    public static string getCurrentScene() {
        Scene curScene = SceneManager.GetActiveScene();
        return curScene.name;
    }

    public static string getSceneNameFromIndex(int idx) {
        // Index 0 gives LoadingScreen and 10 gives Victory; any index outside 0 to 10 throws
        // IndexOutOfRangeException.
        string[] scenes = {"LoadingScreen", "Menu", "Tutorial0",
                "Hub", "Blueland", "Greenland", "L3Connected",
                "Spikes", "Redland", "BossLevel", "Victory"};
        return scenes[idx];
    }

    public static int getCurrentSceneIndex() {
        Scene curScene = SceneManager.GetActiveScene();
        return curScene.buildIndex;
    }
}
