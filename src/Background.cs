/*
 * Fades five UI panels together toward one of three colors, or back to white. colors() steps a
 * cycle index through red, green and blue and starts the matching fade coroutine, while
 * resetColor() starts the white fade. Each fade keeps running only while lastColor still names its
 * own color (-1 for white). A later call that changes lastColor therefore ends an older fade on
 * its next tick, and the new fade continues from the panels' current color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour
{

    public Image panel0;
    public Image panel1;
    public Image panel2;
    public Image panel3;
    public Image panel4;
    /// <summary>
    /// Keeps the cycle position across resets, so colors() can resume where it left off after
    /// lastColor has been set to -1.
    /// </summary>
    public int lastLastColor;
    /// <summary>
    /// -1 means no color is chosen; the white fade runs only while lastColor holds this value.
    /// </summary>
    public int lastColor = -1;
    Color brightBlue = new Color(0.3f, 0.3f, 1.0f);
    Color betterRed = new Color(151.0f / 255.0f, 24.0f / 255.0f, 23.0f / 255.0f);
    Color betterGreen = new Color(123.0f / 255.0f, 219.0f / 255.0f, 69.0f / 255.0f);
    Color betterBlue = new Color(0.0f, 166.0f / 255.0f, 172.0f / 255.0f);

    public void colors()
    {
        // Resumes from the saved position. For example, lastLastColor 1 becomes lastColor 1, the
        // increment below makes it 2, and blue fades in.
        if (lastColor == -1)
        {
            lastColor = lastLastColor;
        }

        lastColor++;

        if (lastColor > 2)
        {
            lastColor = 0;
        }

        lastLastColor = lastColor;

        switch (lastColor)
        {
            case 0:
                // Coroutines are started by method name, so renaming red, green, blue or white
                // breaks these calls without a compile error.
                StartCoroutine("red");
                break;
            case 1:
                StartCoroutine("green");
                break;
            case 2:
                StartCoroutine("blue");
                break;
            default:
                StartCoroutine("blue");
                break;
        }

    }

    IEnumerator blue()
    {
        float idx = 0;
        // Every panel lerps from panel0's starting color, and only panel0 is checked to end the
        // loop.
        Color old = panel0.canvasRenderer.GetColor();

        while (lastColor == 2 && panel0.canvasRenderer.GetColor() != betterBlue)
        {
            panel0.canvasRenderer.SetColor(Color.Lerp(old, betterBlue, idx));
            panel1.canvasRenderer.SetColor(Color.Lerp(old, betterBlue, idx));
            panel2.canvasRenderer.SetColor(Color.Lerp(old, betterBlue, idx));
            panel3.canvasRenderer.SetColor(Color.Lerp(old, betterBlue, idx));
            panel4.canvasRenderer.SetColor(Color.Lerp(old, betterBlue, idx));
            yield return new WaitForSeconds(0.01f);
            // idx climbs 0, 0.2 and so on to 0.8. On the sixth tick it reaches about 1.0, which
            // Color.Lerp clamps, so panel0 matches the target and the loop exits.
            idx += 0.2f;
        }
    }

    IEnumerator red()
    {

        float idx = 0;
        Color old = panel0.canvasRenderer.GetColor();

        while (lastColor == 0 && panel0.canvasRenderer.GetColor() != betterRed)
        {
            panel0.canvasRenderer.SetColor(Color.Lerp(old, betterRed, idx));
            panel1.canvasRenderer.SetColor(Color.Lerp(old, betterRed, idx));
            panel2.canvasRenderer.SetColor(Color.Lerp(old, betterRed, idx));
            panel3.canvasRenderer.SetColor(Color.Lerp(old, betterRed, idx));
            panel4.canvasRenderer.SetColor(Color.Lerp(old, betterRed, idx));
            yield return new WaitForSeconds(0.01f);
            idx += 0.2f;
        }
    }

    IEnumerator green()
    {
        float idx = 0;
        Color old = panel0.canvasRenderer.GetColor();

        while (lastColor == 1 && panel0.canvasRenderer.GetColor() != betterGreen)
        {
            panel0.canvasRenderer.SetColor(Color.Lerp(old, betterGreen, idx));
            panel1.canvasRenderer.SetColor(Color.Lerp(old, betterGreen, idx));
            panel2.canvasRenderer.SetColor(Color.Lerp(old, betterGreen, idx));
            panel3.canvasRenderer.SetColor(Color.Lerp(old, betterGreen, idx));
            panel4.canvasRenderer.SetColor(Color.Lerp(old, betterGreen, idx));
            yield return new WaitForSeconds(0.01f);
            idx += 0.2f;
        }
    }

    public void resetColor()
    {
        // This only has an effect while lastColor is -1; with any other value the white loop exits
        // before its first step.
        StartCoroutine("white");
    }
    IEnumerator white()
    {
        float idx = 0;
        Color old = panel0.canvasRenderer.GetColor();

        while (lastColor == -1 && panel0.canvasRenderer.GetColor() != Color.white)
        {
            panel0.canvasRenderer.SetColor(Color.Lerp(old, Color.white, idx));
            panel1.canvasRenderer.SetColor(Color.Lerp(old, Color.white, idx));
            panel2.canvasRenderer.SetColor(Color.Lerp(old, Color.white, idx));
            panel3.canvasRenderer.SetColor(Color.Lerp(old, Color.white, idx));
            panel4.canvasRenderer.SetColor(Color.Lerp(old, Color.white, idx));
            yield return new WaitForSeconds(0.01f);
            idx += 0.2f;
        }
    }

}
