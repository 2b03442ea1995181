/*
 * Shows this object only when the filter's events include an Interrupted event. In that case it
 * stores maxExecutionTimeInMs and selects the EVENT_INTERRUPT text. Otherwise it hides itself and
 * leaves the stored values as they were.
 */
using ki.events;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace DeepView.OnEvents
{
    public class Interrupted : Base
    {
        [SerializeField] private ValueStorage data;
        [SerializeField] private LocalizeStringEvent text;

        protected override void OnFilterSet()
        {
            var interrupted = filter.filter.events.Exists(e => e.kiEventType == KiEventType.Interrupted);
            gameObject.SetActive(interrupted);
            if (interrupted)
            {
                data.longStorage1 = filter.filter.maxExecutionTimeInMs;
                text.StringReference.TableEntryReference = "EVENT_INTERRUPT";
            }
        }
    }
}
