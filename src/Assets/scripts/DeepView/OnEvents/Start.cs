/*
 * On a new filter, stores the number of incoming turns, selects the EVENT_START text and lists the
 * incoming turns.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

namespace DeepView.OnEvents
{
    public class Start : Base
    {
        [SerializeField] private ValueStorage data;
        [SerializeField] private LocalizeStringEvent text;
        [SerializeField] private TurnExplorer turns;

        protected override void OnFilterSet()
        {
            data.intStorage1 = filter.filter.incoming.Count;
            text.StringReference.TableEntryReference = "EVENT_START";
            turns.setTurns(filter.filter.incoming);
        }
    }
}
