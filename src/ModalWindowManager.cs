using UnityEngine;

/**
 * This class allows other scripts to create modal windows
 */
public class ModalWindowManager : MonoBehaviour
{
    
    public ModalWindow window;

    // method that allows other scripts to instantiate modal window
    public void CreateWindow(string txt, bool ok)
    {
        Debug.Log("CreateWindowCalled");
        // A "Canvas" object must exist. The fields set here are in place before the new window's
        // Start runs.
        ModalWindow temp = Instantiate(window);
        temp.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // When ok is false, buttonType keeps the prefab's value.
        if (ok) {
            temp.buttonType = 1;
        }
        temp.setText(txt);
        
        
    }

    public void CreateMultWindow(string[] txts) {
        Debug.Log("CreateMultWindowCalled");
        ModalWindow temp = Instantiate(window);
        temp.transform.SetParent(GameObject.Find("Canvas").transform, false);
        temp.buttonType = 2; // 2 -> multiple windows window
        temp.texts = txts;
        // Three pages give maxWinIdx 2. An empty array gives -1, so the window closes on its first
        // Update.
        temp.maxWinIdx = txts.Length - 1; // subtract 1 as texts will be 1 greater than desired max window idx
    }

}
