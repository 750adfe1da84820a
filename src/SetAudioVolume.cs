/*
 * Sets the MusicPlayer AudioSource volume from a 0 to 10 scale; for example, a stored volume of 7
 * gives 0.7.
 */
using UnityEngine;

public class SetAudioVolume : MonoBehaviour {

    private AudioSource music;

    void Awake() {
        music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
        music.volume = PrefManager.getPlayerPrefs().volume / 10.0f;
    }
    public void setVol(int vol){
        music.volume = vol / 10.0f;
    }
}
