/*
 * Animates a mover along a bent path: horizontally while its x is above changeDirectionAt,
 * vertically otherwise. Each leg wraps back to a horizontal start position. ConnectionActive
 * switches the motion, the mover's visibility and the image material.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeepView
{
    public class ConnectorTurnEnd : MonoBehaviour
    {
        [SerializeField] private Image image;
        [SerializeField] private Transform mover;
        [SerializeField] private int speedHorizontal = 10;
        [SerializeField] private int speedVertical = 10;
        [SerializeField] private int changeDirectionAt = 100;

        [SerializeField] private Material inactive;
        [SerializeField] private Material active;

        private float moverWidth;

        private float localWidth;
        private bool isActive;

        /// <summary>
        /// Recomputed every frame from the mover's x rather than kept between frames.
        /// </summary>
        private bool horizontal = true;

        private float moverHeigth;

        private float localHeigth;

        /// <summary>
        /// Starting y from Start; every reset returns the mover to this height.
        /// </summary>
        private float moverY;

        private void Start()
        {
            localWidth = GetComponent<RectTransform>().rect.width;
            moverWidth = mover.GetComponent<RectTransform>().rect.width;

            localHeigth = GetComponent<RectTransform>().rect.height;
            moverHeigth = mover.GetComponent<RectTransform>().rect.height;
            moverY = mover.localPosition.y;
        }

        /// <summary>
        /// Trace with the default speeds and changeDirectionAt, a width of 400, a mover of 20 and a
        /// start x of 150: the mover moves right 10 per frame until x passes 200, then resets to
        /// (-220, moverY). Since -220 is not above 100, it then moves up 10 per frame until y
        /// passes localHeigth / 2, and resets to (-220, moverY) again.
        /// </summary>
        private void Update()
        {
            if (isActive)
            {
                horizontal = mover.localPosition.x > changeDirectionAt;
                if (horizontal)
                {
                    mover.localPosition += new Vector3(speedHorizontal, 0, 0);
                    if (speedHorizontal < 0 && mover.localPosition.x < -(moverWidth + localWidth / 2))
                    {
                        mover.localPosition = new Vector3(localWidth / 2, moverY, 0);
                    }
                    else if (speedHorizontal > 0 && mover.localPosition.x > localWidth / 2)
                    {
                        mover.localPosition = new Vector3(-(moverWidth + localWidth / 2), moverY, 0);
                    }
                }
                else
                {
                    mover.localPosition += new Vector3(0, speedVertical, 0);
                    if (mover.localPosition.y > localHeigth / 2 ||
                        mover.localPosition.y < -(moverHeigth + localHeigth / 2))
                    {
                        // The vertical leg's reset position is chosen by the sign of
                        // speedHorizontal, not speedVertical.
                        if (speedHorizontal < 0)
                        {
                            mover.localPosition = new Vector3(localWidth / 2, moverY, 0);
                        }
                        else
                        {
                            mover.localPosition = new Vector3(-(moverWidth + localWidth / 2), moverY, 0);
                        }
                    }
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
