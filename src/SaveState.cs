/*
 * The contents of a save: the level index and the snapshots of the saved objects.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveState : SaveFile {
    public int level;
    public List<SaveableObject> objects = new List<SaveableObject>();
}
