/*
 * Animates a mover sliding horizontally across this rect while active, wrapping to the far side,
 * with ConnectionActive switching the motion, the mover's visibility and the material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeepView
{
    public class Connector : MonoBehaviour
    {
        [SerializeField] private Image image;
        [SerializeField] private Transform mover;
        [SerializeField] private int speed = 10;

        [SerializeField] private Material inactive;
        [SerializeField] private Material active;

        private float moverWidth;

        private float localWidth;
        private bool isActive;

        /// <summary>
        /// Widths are read once at Start; resizing later does not update the wrap bounds.
        /// </summary>
        private void Start()
        {
            localWidth = GetComponent<RectTransform>().rect.width;
            moverWidth = mover.GetComponent<RectTransform>().rect.width;
        }

        /// <summary>
        /// Moves speed units per frame, not per second. Moving right, once past localWidth / 2 the
        /// mover jumps fully out on the left; for example, a width of 200 and a mover of 20 reset
        /// it from beyond 100 to -120, with y set to 0.
        /// </summary>
        private void Update()
        {
            if (isActive)
            {
                mover.localPosition += new Vector3(speed, 0, 0);
                if (speed < 0 && mover.localPosition.x < -(moverWidth + localWidth / 2))
                {
                    mover.localPosition = new Vector3(localWidth / 2, 0, 0);
                }
                else if (speed > 0 && mover.localPosition.x > localWidth / 2)
                {
                    mover.localPosition = new Vector3(-(moverWidth + localWidth / 2), 0, 0);
                }
            }
        }

        public void ConnectionActive(bool isActive)
        {
            this.isActive = isActive;
            mover.gameObject.SetActive(isActive);
            image.material = isActive ? active : inactive;
        }
    }
}
