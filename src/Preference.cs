/*
 * Abstract serializable base for the preference object that PrefManager saves and loads.
 */
using System;


[Serializable]
public abstract class Preference {

}
