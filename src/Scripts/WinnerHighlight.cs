/*
 * Pulses a UI rectangle by pushing its edges out and back each frame. The outward offset runs
 * between 0 and max in steps of speed and turns around at either end.
 */
using UnityEngine;

public class WinnerHighlight : MonoBehaviour
{
    private RectTransform self;

    [SerializeField] private int speed = 1;
    [SerializeField] private int max = 10;

    private int _change = 1;
    private int _direction = 1;

    private void Start()
    {
        self = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Frame based with no time scaling; with speed 1 and max 10 one cycle takes about 20 frames.
    /// </summary>
    private void Update()
    {
        self.offsetMin = new Vector2(-_change, -_change);
        self.offsetMax = new Vector2(_change, _change);
        _change += _direction * speed;
        // With speed 4 the steps go 1, 5, 9, 13, so the shown offset can go past max once before
        // turning back.
        if (_change >= max)
        {
            _direction = -1;
            return;
        }

        if (_change <= 0)
        {
            _direction = 1;
        }
    }
}
