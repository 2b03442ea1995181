/*
 * On a new filter, stores the number of outgoing turns and the filter's time, selects the
 * EVENT_END text and lists the outgoing turns.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

namespace DeepView.OnEvents
{
    public class End : Base
    {
        [SerializeField] private ValueStorage data;
        [SerializeField] private LocalizeStringEvent text;
        [SerializeField] private TurnExplorer turns;

        protected override void OnFilterSet()
        {
            data.intStorage1 = filter.filter.outgoing.Count;
            data.longStorage1 = filter.filter.time;
            text.StringReference.TableEntryReference = "EVENT_END";
            turns.setTurns(filter.filter.outgoing);
        }
    }
}
