/*
 * Loads the saved volume into the "MusicVolume" slider at start, and soundChange writes the slider
 * value back, truncated to an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeOptions : MonoBehaviour
{
    Slider sound;
    SetAudioVolume music;
    
    // Start is called before the first frame update
    void Start()
    {
        sound = GameObject.Find("MusicVolume").GetComponent<Slider>();
        sound.value = PrefManager.getPlayerPrefs().volume;
    }

    public void soundChange() {
        PrefManager.getPlayerPrefs().volume = (int) sound.value;
    }
}
