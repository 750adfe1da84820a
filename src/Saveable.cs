/*
 * Registers its object with SaveManager at Start. When asked, it appends a snapshot of the
 * object's name, base type, position and rotation to the current save.
 */
using UnityEngine;

public class Saveable : MonoBehaviour {

    void Start()
    {
        SaveManager.saveables.Add(this);
    }

    public void SaveObject()
    {

        SaveableObject saveable = new SaveableObject();

        saveable.name = this.name;

        // The type drops any "(...)" suffix, so "SlideMirror (2)" gives "SlideMirror" and
        // "Box(Clone)" gives "Box".
        if(this.name.IndexOf("(") == -1)
        {
            saveable.type = this.name;
        }
        else
        {
            saveable.type = this.name.Substring(0, this.name.IndexOf("(")).Trim();
        }

        saveable.x = this.transform.position.x;
        saveable.y = this.transform.position.y;
        saveable.z = this.transform.position.z;

        // These are the rotation quaternion's components, not Euler angles.
        saveable.rotx = this.transform.rotation.x;
        saveable.roty = this.transform.rotation.y;
        saveable.rotz = this.transform.rotation.z;
        saveable.rotw = this.transform.rotation.w;

        if (saveable.type == "SlideMirror")
        {
            // An object whose type is SlideMirror must also carry a MirrorSlide, and the x and y
            // of its two end points are stored.
            MirrorSlide slideMirror = this.gameObject.GetComponent<MirrorSlide>();
            saveable.slideFromX = slideMirror.position0.x;
            saveable.slideFromY = slideMirror.position0.y;
            saveable.slideToX = slideMirror.position1.x;
            saveable.slideToY = slideMirror.position1.y;
        }

        if (saveable.type == "Player")
        {
            Debug.Log(this.transform.position);
        }

        ((SaveState)SaveManager.save).objects.Add(saveable);
    }
}
