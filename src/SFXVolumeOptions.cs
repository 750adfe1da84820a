/*
 * Ties a slider to the volume in the shared player preferences. The slider shows the stored volume
 * at Start and writes it back, cut to an int, on each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXVolumeOptions : MonoBehaviour {

    Slider sound;

    void Awake()
    {
        sound = GetComponent<Slider>();
    }

    void Start()
    {
        sound.value = PrefManager.getPlayerPrefs().volume;
    }

    public void soundChange()
    {
        PrefManager.getPlayerPrefs().volume = (int)sound.value;
    }
}
