/*
 * Keeps one set of player preferences for the whole game and stores it in a binary file under
 * Application.dataPath. The first PrefManager to wake becomes the lasting instance. Whichever
 * Awake finds the static pref empty either loads it from disk or creates a fresh PlayerPrefs and
 * saves it. Other scripts read and change it through getPlayerPrefs, and nothing reaches disk
 * until SavePrefs is called. Loading goes through PrefBinder, which turns any foreign type in the
 * file into a failed load that gives null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class PrefManager : MonoBehaviour {

    public static Preference pref;
    public static PrefManager instance;

    void Awake()
    {
        //public static variable is empty => first run => make "this" public
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        } else if(this != instance)
        {
            Destroy(this.gameObject);
        }
        

        if (pref == null)
        {
            if (PrefsExist())
            {
                // A file that fails to load falls back to new defaults, and those defaults are not
                // written back to disk here.
                pref = LoadPrefs() ?? new PlayerPrefs();
            }
            else
            {
                pref = new PlayerPrefs();
                SavePrefs();
            }
        }
    }

    public static bool SavePrefs(string name = "PlayerPreferences.pref")
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        try
        {
            // FileMode.Create replaces any earlier file, so a save holds only the current pref.
            using (FileStream fileStream = new FileStream(PrefsPath(name), FileMode.Create))
            {
                bFormatter.Serialize(fileStream, pref);
            }
        }
        catch (Exception)
        {
            Debug.LogError("Saving Prefs failed");
            return false;
        }
        return true;
    }

    public static Preference LoadPrefs(string name = "PlayerPreferences.pref")
    {
        if (!PrefsExist(name))
        {
            Debug.LogError("No Prefs file found on attempted load");
            return null;
        }

        BinaryFormatter bFormatter = new BinaryFormatter();
        bFormatter.Binder = new PrefBinder();
        // Only deserialization errors are caught here; an error while opening the file reaches the
        // caller.
        using (FileStream fileStream = new FileStream(PrefsPath(name), FileMode.Open))
        {
            try
            {
                return bFormatter.Deserialize(fileStream) as Preference;
            }
            catch (Exception)
            {
                Debug.LogError("Loading Prefs failed");
                return null;
            }
        }
    }

    private static bool PrefsExist(string name = "PlayerPreferences.pref")
    {
        return File.Exists(PrefsPath(name));
    }

    private static string PrefsPath(string name)
    {
        return Path.Combine(Application.dataPath, name);
    }

    public static PlayerPrefs getPlayerPrefs()
    {
        // The assignment in Awake shows PlayerPrefs is a Preference; this cast throws if pref
        // holds some other Preference subtype.
        return (PlayerPrefs)PrefManager.pref;
    }

    // Only types declared by the game itself may be read back from the prefs file.
    private sealed class PrefBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly gameAssembly = typeof(Preference).Assembly;
            // Only the simple assembly name is compared, so a file written by a build with another
            // assembly version still binds.
            if (new AssemblyName(assemblyName).Name == gameAssembly.GetName().Name)
            {
                Type type = gameAssembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            // Thrown for a type from any other assembly, or for a name the game assembly can't
            // resolve; LoadPrefs catches it and returns null.
            throw new SerializationException("Unexpected type in prefs file: " + typeName);
        }
    }
}
