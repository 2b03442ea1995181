/*
 * On start, shows or hides the object as set by visibility and moves it once by the offsets in its
 * local space, then logs the offset.
 */
using UnityEngine;
public class FramePositioning : MonoBehaviour
{
    public bool visibility;
    public float offsetX;
    public float offsetY;
    public float offsetZ;

    private void Start()
    {
        this.gameObject.SetActive(visibility);
        this.gameObject.transform.Translate(new Vector3(offsetX, offsetY, offsetZ));
        System.Console.WriteLine("frame positioned at - (" + offsetX + ", " + offsetY + ", " + offsetZ + ")");
    }
}
