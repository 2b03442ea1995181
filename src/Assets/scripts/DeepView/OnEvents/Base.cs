/*
 * Stores the filter passed to SetEvent before calling OnFilterSet, so subclasses can read filter
 * from the start.
 */
using ki;
using UnityEngine;

namespace DeepView.OnEvents
{
    public abstract class Base : MonoBehaviour
    {
        protected TurnStorageFilter filter;

        protected abstract void OnFilterSet();

        public void SetEvent(TurnStorageFilter filter)
        {
            this.filter = filter;

            this.OnFilterSet();
        }
    }
}
