/*
 * Builds the menu, the pause screen and the victory screen. Menu sets up a camera, the
 * ButtonManager object and a canvas whose ModalWindowManager gets its dialog prefab from
 * ModalWindow; the Play, Controls and Credits entries are wired to that manager's window methods
 * with their texts, and the fullscreen, resolution and volume controls to option components on the
 * controls themselves. Wire takes the target component, a method name as a string and any
 * arguments. Pause is called from the loading scene's builder and returns the pause screen already
 * switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The menu: the background's panels, the entries (each opens a dialog), the options and the
    // music player.
    static void Menu()
    {
        MainCamera().gameObject.AddComponent<CameraAspectRatio>();
        Make("ButtonManager").AddComponent<ButtonScripts>();
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        ModalWindowManager windows = canvas.AddComponent<ModalWindowManager>();
        windows.window = ModalWindow();

        Background bg = Make("Background", canvas).AddComponent<Background>();
        Image[] panels = new Image[5];
        // Panels sit 4 apart: x = -8 + 4i gives -8, -4, 0, 4 and 8.
        for (int i = 0; i < 5; i++) panels[i] = Add<Image>("Panel" + i, bg.gameObject, -8f + 4f * i, 0f);
        bg.panel0 = panels[0]; bg.panel1 = panels[1]; bg.panel2 = panels[2]; bg.panel3 = panels[3]; bg.panel4 = panels[4];

        Entry("Play", canvas, 3f, 0).Wire(windows, "CreateWindow", "Skip the tutorial?", false);
        Entry("Controls", canvas, 2f, 1).Wire(windows, "CreateMultWindow",
            (object)new[] { "A and D walk, W jumps", "The mouse aims the mirror", "Esc pauses" });
        Entry("Credits", canvas, 1f, 2).Wire(windows, "CreateWindow", "Made by the team", true);

        Toggle full = Add<Toggle>("Fullscreen", canvas, 0f, -1f);
        full.gameObject.AddComponent<FullScreenOptions>();
        full.Wire(full.GetComponent<FullScreenOptions>(), "fullscreenToggle");
        Dropdown res = Add<Dropdown>("Resolution", canvas, 0f, -2f);
        // Add takes world coordinates, so the label is placed at the dropdown's own y of -2 rather
        // than offset from it.
        Add<Text>("ResolutionText", res.gameObject, 0f, -2f).text = "Resolution";
        res.Wire(res.gameObject.AddComponent<ResolutionOptions>(), "changeResolution");
        Add<Image>("Duck", canvas, -5f, 5f).sprite = Art("duck");
        Slider music = Add<Slider>("MusicVolume", canvas, 0f, -3f);
        music.Wire(music.gameObject.AddComponent<MusicVolumeOptions>(), "soundChange");
        Slider sfx = Add<Slider>("SFXVolume", canvas, 0f, -4f);
        sfx.Wire(sfx.gameObject.AddComponent<SFXVolumeOptions>(), "soundChange");

        Add<AudioSource>("MusicPlayer").gameObject.AddComponent<SetAudioVolume>();
    }

    // A menu or pause entry: a button with its highlight and its text.
    static Button Entry(string name, GameObject parent, float y, int color)
    {
        Button button = Add<Button>(name, parent, 0f, y);
        // The colour index is passed on as given: 0, 1 and 2 for the menu's entries, 0 and 1 for
        // the pause screen's.
        button.gameObject.AddComponent<SelectionPointer>().color = color;
        Text text = Add<Text>(name + "Text", button.gameObject, 0f, y);
        text.text = name;
        return button;
    }

    // The dialog prefab: its text, the yes/no, OK and back/next panels and their buttons.
    static ModalWindow ModalWindow()
    {
        GameObject prefab = Engine.Prefab("ModalWindow");
        ModalWindow w = prefab.AddComponent<ModalWindow>();
        Add<Text>("WindowText", prefab);
        // mainGame and tutorial hold scene names, Hub and Tutorial0.
        w.mainGame = "Hub";
        w.tutorial = "Tutorial0";
        w.yesNo = Make("YesNo", prefab);
        w.ok = Make("OkPanel", prefab);
        w.backNext = Make("BackNext", prefab);
        // Only the yes/no panel starts active; the OK and back/next panels are hidden.
        w.ok.SetActive(false);
        w.backNext.SetActive(false);
        w.yes = WindowButton("Yes", w.yesNo, -1f, w, "PressYes");
        // The No button is wired but not kept in a field.
        WindowButton("No", w.yesNo, 1f, w, "PressNo");
        w.okButt = WindowButton("OK", w.ok, 0f, w, "PressOk");
        w.back = WindowButton("Back", w.backNext, -1f, w, "PressBack");
        w.next = WindowButton("Next", w.backNext, 1f, w, "PressNext");
        return w;
    }

    static Button WindowButton(string name, GameObject panel, float x, ModalWindow w, string handler)
    {
        Button button = Add<Button>(name, panel, x, -1f);
        button.gameObject.AddComponent<Image>();
        button.Wire(w, handler);
        return button;
    }

    // The pause screen on the overlay, shut: its panel and the Restart and Menu entries.
    static GameObject Pause(GameObject overlay)
    {
        GameObject pause = Make("PauseScreen", overlay);
        PauseScreen ps = pause.AddComponent<PauseScreen>();
        ps.panel = Add<Image>("PausePanel", pause);
        Button restart = Entry("Restart", pause, 1f, 0);
        restart.Wire(ps, "PressRestart");
        Entry("Menu", pause, -1f, 1).Wire(ps, "PressMenu");
        ps.lastselect = restart.gameObject;
        // The pause screen starts inactive, so Engine.Wake skips it and its PauseScreen gets Awake
        // only once it is switched on.
        pause.SetActive(false);
        return pause;
    }

    // The victory screen: a click goes to the menu.
    static void Victory()
    {
        MainCamera();
        // The victory text sits on its own root object, with no canvas.
        Text text = Add<Text>("VictoryScreen");
        text.text = "Victory";
        text.gameObject.AddComponent<VictoryScreen>();
    }
}
