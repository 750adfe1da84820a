/*
 * Holds the one current save, a SaveState, in a static field and moves it between memory, disk and
 * the scene. Saveable components register in the static saveables list. SaveGame asks each of them
 * to append a snapshot, stamps the current scene index and writes the file. LoadGame reads a file
 * back and asks LoadManager to open the stored level. NextLevel and LoadGame both empty saveables
 * before a scene change so the new scene's objects register fresh, and the first SaveManager's
 * Awake must run before any of this.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using System.Collections;
using System;

public class SaveManager : MonoBehaviour {

    public static SaveManager instance;

    public static SaveFile save = null;

    static bool loading;

    public static List<Saveable> saveables;

	void Awake () {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            // Only the first instance creates this list, and Saveable.Start adds to it, so it must
            // exist before any Saveable starts.
            saveables = new List<Saveable>();
            
            if (save == null)
            {
                if (SaveExist())
                {
                    save = LoadSave();
                }
                else
                {
                    NewSave();
                }
            }
        }
        else if (this != instance)
        {
            Destroy(this.gameObject);
        }
	}

    IEnumerator UsedBandage()
    {
        // Real time is used so the wait still ends while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);

        if (save == null)
        {
            if (SaveExist())
            {
                save = LoadSave();
            }
            else
            {
                NewSave();
            }
        }
    }

    void Update()
    {
        // Keys are read once a frame, and not while time is frozen (the pause screen, a dialog).
        if (Time.timeScale == 0)
            return;

        if (Input.GetKeyDown(KeyCode.Equals))
        {
            Debug.Log("Saving game...");
            SaveGame();
        }

        if (Input.GetKeyDown(KeyCode.Minus))
        {
            Debug.Log("Loading game...");
            LoadGame();
        }
    }

    public static void DestroyObjects()
    {
        while (saveables.Count > 0)
        {
            // Each entry is removed before its object is destroyed, so the list always shrinks,
            // even for entries whose objects are already gone. Unity's null check is true for
            // destroyed objects.
            Saveable saveable = saveables[0];
            saveables.Remove(saveable);
            if (saveable != null)
            {
                Destroy(saveable.gameObject);
            }
        }
    }

    /// <summary>
    /// Throws if save is null or not a SaveState. A write error is logged and gives false.
    /// </summary>
    public static bool SaveGame(string name = "DETERMINATION")
    {
        SaveState state = (SaveState)save;

        // A new list is needed before the loop because each Saveable.SaveObject appends to the
        // save's objects.
        state.objects = new List<SaveableObject>();

        foreach (Saveable saveable in saveables)
        {
            saveable.SaveObject();
        }

        // The level comes from the open scene, so any level stored earlier is overwritten on each
        // save.
        state.level = LoadManager.getCurrentSceneIndex();

        BinaryFormatter bFormatter = new BinaryFormatter();
        try
        {
            using (FileStream file = new FileStream(SavePath(name), FileMode.Create))
            {
                bFormatter.Serialize(file, save);
            }
        }
        catch (Exception)
        {
            Debug.LogError("Saving game failed");
            return false;
        }

        return true;
    }

    public static bool NextLevel(string name)
    {
        if (!loading)
        {
            // The flag is cleared before returning, so it only turns away calls made while
            // changeScene is running.
            loading = true;

            saveables.Clear();

            SaveState state = (SaveState)save;
            // The level goes up by one whatever scene name is passed; for example, a save at level
            // 3 becomes level 4.
            state.level++;
            state.objects.Clear();

            LoadManager.instance.changeScene(name, true);

            loading = false;

            return true;
        }

        return false;
    }

    public static bool LoadGame(string name = "DETERMINATION")
    {
        if (!loading)
        {
            loading = true;

            SaveFile state = LoadSave(name);

            // Null means there was no file, or the file's root was not a SaveFile; the current
            // save stays as it was.
            if (state == null)
            {
                loading = false;
                return false;
            }

            saveables.Clear();

            save = state;

            LoadManager.instance.changeScene(LoadManager.getSceneNameFromIndex(((SaveState)save).level), true);

            loading = false;

            return true;
        }

        return false;
    }

    public static SaveFile LoadSave(string name = "DETERMINATION")
    {
        if (!SaveExist(name))
        {
            Debug.LogError("No save file found on attempted load");
            return null;
        }

        BinaryFormatter bFormatter = new BinaryFormatter();
        bFormatter.Binder = new SaveBinder();
        using (FileStream file = new FileStream(SavePath(name), FileMode.Open))
        {
            // Unlike LoadPrefs, errors here are not caught and reach the caller, including the
            // binder's SerializationException.
            return bFormatter.Deserialize(file) as SaveFile;
        }
    }

    public static void NewSave(string name = "DETERMINATION")
    {
        save = new SaveState();

        // Called from Awake right after the list is created, this writes an empty objects list
        // with the current scene index.
        SaveGame(name);
    }


    static bool SaveExist(string name = "DETERMINATION")
    {
        return File.Exists(SavePath(name));
    }

    static string SavePath(string name)
    {
        // With the default name, this gives DETERMINATION.save in Application.dataPath.
        return Path.Combine(Application.dataPath, name + ".save");
    }

    // Only the save state types may be read back from a save file.
    private sealed class SaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The assembly name is ignored; types are matched by full name only.
            if (typeName == typeof(SaveState).FullName)
            {
                return typeof(SaveState);
            }
            if (typeName == typeof(SaveableObject).FullName)
            {
                return typeof(SaveableObject);
            }
            if (typeName == typeof(SaveableObject).FullName + "[]")
            {
                // List<SaveableObject> stores its items as a SaveableObject[], so the array type
                // must also be allowed.
                return typeof(SaveableObject[]);
            }
            // A generic List name carries its element type's assembly-qualified name in brackets,
            // so only the part up to the first comma is matched.
            if (typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(SaveableObject).FullName + ","))
            {
                return typeof(List<SaveableObject>);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

}
