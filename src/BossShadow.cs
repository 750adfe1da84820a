using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossShadow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("suicide");
    }

    /// <summary>
    /// Afterimage lasts 0.1 s; dash spawns one per tick.
    /// </summary>
    IEnumerator suicide()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
