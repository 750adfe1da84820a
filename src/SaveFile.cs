/*
 * Abstract serializable base for SaveManager's save; SaveState is the kind in use.
 */
using System;

[Serializable]
public abstract class SaveFile {
}
