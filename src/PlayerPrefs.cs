/*
 * Serializable preference data holding a music volume that starts at 10.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerPrefs : Preference {
    public int volume = 10;
}
