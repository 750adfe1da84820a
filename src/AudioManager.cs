using UnityEngine;

public class AudioManager : MonoBehaviour {

    //Clips and instance go here
    public static AudioManager instance;
    public AudioClip[] clips;
    public GameObject sfx;
    public GameObject loopingSound;

    void Awake()
    {
        loopingSound = null;
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //This will be the universal sound functioning method. Initialize it with a clipnumber, a number of seconds (however long you NEED it to be),
    //and whether or not the sound should loop
    public void playSound(int clipNum, float secs, bool looping = false)
    {
        // Spawned at the camera position so every sound plays at the listener regardless of where
        // it was triggered.
        GameObject newSound = Instantiate(sfx);
        newSound.transform.position = Camera.main.transform.position;
        SFX soundScript = newSound.GetComponent<SFX>();
        soundScript.sound = clips[clipNum];
        soundScript.destroySecs = secs;
        soundScript.loop = looping;
        if (looping == true)
        {
            if (loopingSound != null)
            {
                Destroy(loopingSound);
            }
            loopingSound = newSound;
        }
    }

	
	
}
