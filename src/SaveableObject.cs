/*
 * A flat record of one saved object's name, type, position and rotation. Its slide end points stay
 * 0 unless the type is SlideMirror.
 */
using System;


[Serializable]
public class SaveableObject {
    public string name;
    public string type;
    public float x;
    public float y;
    public float z;

    public float rotx;
    public float roty;
    public float rotz;
    public float rotw;

    public float slideFromX;
    public float slideFromY;
    public float slideToX;
    public float slideToY;
}
