/*
 * Turns its connector animation on as soon as the divider starts.
 */
using UnityEngine;

namespace DeepView
{
    public class Divider : MonoBehaviour
    {
        [SerializeField] private Connector connector;

        private void Start()
        {
            connector.ConnectionActive(true);
        }
    }
}
