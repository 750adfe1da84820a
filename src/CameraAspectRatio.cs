using UnityEngine;
using UnityEngine.UI;

public class CameraAspectRatio : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        fixAspectRatio();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void fixAspectRatio() {
        Camera mainCam = GetComponent<Camera>();
        float width = Screen.width;
        float height = Screen.height;

        if (mainCam.aspect == 1.7777778f) { // if aspect is already 16:9, resolution stays
            // do nothing
        }
        else {
            // The new size takes effect at the end of the frame, so the view is fitted to it here.
            Screen.SetResolution(1920, 1080, Screen.fullScreen);
            width = 1920;
            height = 1080;
        }

        // set the desired aspect ratio
        float desiredRatio = 16f / 9f;

        // The viewport rect is scaled to fit 16:9 in the window. A 1920x1200 window would give 1.6
        // / 1.778 = 0.9, so the view would be 0.9 high and start at y = 0.05.
        float scaleheight = width / height / desiredRatio;
        if (scaleheight < 1.0f) { // adds letterbox
            Rect rect = mainCam.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            mainCam.rect = rect;
        }
        else { // add pillarbox
            // Here the window is wider than 16:9. A 2560x1080 window would give 1.333, so the view
            // would be 0.75 wide and start at x = 0.125.
            float scheight = 1.0f / scaleheight;

            Rect rect = mainCam.rect;

            rect.width = scheight;
            rect.height = 1.0f;
            rect.x = (1.0f - scheight) / 2.0f;
            rect.y = 0;

            mainCam.rect = rect;
        }
    }
}
