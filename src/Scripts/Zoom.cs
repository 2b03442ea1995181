/*
 * Positions, rotates and scales a target between a start and an end transform from a slider value,
 * and shows or hides that slider.
 */
using UnityEngine;

public class Zoom : MonoBehaviour
{
    [SerializeField] private Transform start;
    [SerializeField] private Transform end;
    [SerializeField] private Transform target;
    [SerializeField] private GameObject slider;

    private int interpolationFramesCount = 100;

    public void toggleSlider()
    {
        slider.SetActive(!slider.activeSelf);
        Audio.AudioController.getInstance().PlaySound("click");
    }

    public void setZoom(float min, float max)
    {
        // Slider values 0 to 100 map to 0 to 1; a max of 50 gives 0.5, halfway, and Vector3.Lerp
        // clamps anything outside that range.
        float ratio = max / interpolationFramesCount;
        Vector3 position = Vector3.Lerp(start.localPosition, end.localPosition, ratio);
        Vector3 rotation = Vector3.Lerp(start.eulerAngles, end.eulerAngles, ratio);
        Vector3 scale = Vector3.Lerp(start.localScale, end.localScale, ratio);
        target.position = position;
        target.eulerAngles = rotation;
        target.localScale = scale;
    }
}
