/*
 * Switches its turn-end connector to the active, animated state when the divider starts.
 */
using UnityEngine;

namespace DeepView
{
    public class DividerTurnEnd : MonoBehaviour
    {
        [SerializeField] private ConnectorTurnEnd connector;

        private void Start()
        {
            connector.ConnectionActive(true);
        }
    }
}
