/*
 * Animates the first child Text, stepping it from "Loading" up to three dots every half second for
 * as long as the object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    private AsyncOperation op;
    private Text text;

    void Awake() {
        text = gameObject.GetComponentInChildren<Text>();
        StartCoroutine(animate());
    }

    public IEnumerator animate() {
        while (true) {
            yield return new WaitForSeconds(0.5f);

            // Any other text, including the three-dot form, resets to "Loading" so the cycle
            // starts over.
            switch (text.text) {
                case "Loading":
                    text.text = "Loading.";
                    break;
                case "Loading.":
                    text.text = "Loading..";
                    break;
                case "Loading..":
                    text.text = "Loading...";
                    break;
                default:
                    text.text = "Loading";
                    break;
            }
        }
    }
}
