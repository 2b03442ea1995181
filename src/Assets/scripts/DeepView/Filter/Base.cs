/*
 * Shared setup for a filter row. setFilter stores the recorded filter, fills in the symbol, name
 * and description, and hands the filter to the start, end and interrupted event views. It then
 * calls the subclass's OnFilterSet before setting the connector.
 */
using ki;
using ki.events;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace DeepView.Filter
{
    public abstract class Base : MonoBehaviour
    {
        [SerializeField] protected Image symbol;


        [SerializeField] protected LocalizeStringEvent nameOfFilter;

        [SerializeField] protected LocalizeStringEvent description;
        [SerializeField] protected LocalizeStringEvent explanation;

        [SerializeField] private OnEvents.Start start;
        [SerializeField] private OnEvents.End end;
        [SerializeField] private OnEvents.Interrupted interrupted;
        [SerializeField] private Connector connector;

        /// <summary>
        /// Set by setFilter before OnFilterSet runs, so subclasses can read it there.
        /// </summary>
        protected TurnStorageFilter filter;

        public void setFilter(TurnStorageFilter filter)
        {
            this.filter = filter;
            symbol.sprite = filter.sprite;
            nameOfFilter.StringReference.TableEntryReference = filter.longNameTag;
            description.StringReference.TableEntryReference = filter.descriptionTag;

            start.SetEvent(filter);
            end.SetEvent(filter);
            interrupted.SetEvent(filter);

            OnFilterSet();

            Connection();
        }

        /// <summary>
        /// The connector is animated unless some event of the filter has type Interrupted; for
        /// example, events Start and End turn it on, while Start and Interrupted leave it on the
        /// inactive material.
        /// </summary>
        private void Connection()
        {
            connector.ConnectionActive(!filter.filter.events.Exists(e => e.kiEventType == KiEventType.Interrupted));
        }

        protected abstract void OnFilterSet();
    }
}
