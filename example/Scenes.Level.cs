using UnityEngine;

public static partial class Scenes
{
    static void Level() { }
    static void Menu() { }
    static void BossLevel() { }
    static void Victory() { }

    static GameObject Pause(GameObject overlay)
    {
        GameObject pause = Make("PauseScreen", overlay);
        pause.SetActive(false);
        return pause;
    }
}
