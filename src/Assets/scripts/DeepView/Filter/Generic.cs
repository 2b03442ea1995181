/*
 * Explains a filter through localized text and an optional picture. It shows the picture for a
 * fixed set of filter types and stores the x of SelectFirstX or SelectLastX in explanationData.
 * For the explanation key, SamePartAsOpponent and DoIKnowIt get special handling and every other
 * filter uses its detailsTag.
 */
using ki;
using ki.events;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

namespace DeepView.Filter
{
    public class Generic : Base
    {
        [SerializeField]
        private LocalizeSpriteEvent imageExplanation;

        [SerializeField]
        protected ValueStorage explanationData;

        [SerializeField]
        private LocalizeStringEvent building;

        [SerializeField]
        private string noBuilding;

        protected override void OnFilterSet()
        {
            this.SetPicture();

            // Only the two SelectX types write uintStorage1; for any other filter it keeps its
            // earlier value.
            switch (this.filter.filter)
            {
                case SelectFirstX selectFirstX:
                    explanationData.uintStorage1 = selectFirstX.x;
                    break;
                case SelectLastX selectLastX:
                    explanationData.uintStorage1 = selectLastX.x;
                    break;
            }

            switch (this.filter.filter)
            {
                // Qualified with ki. because inside DeepView.Filter the bare name would resolve to
                // this namespace's own SamePartAsOpponent class.
                case ki.SamePartAsOpponent _:
                    // Events are handled in order, so with several BuildingId events the last one
                    // decides both keys.
                    foreach (var kiEvent in this.filter.filter.events)
                    {
                        this.SetSpecialExplanation(kiEvent);
                    }
                    break;
                case DoIKnowIt _:
                    // Equal counts, including 0 and 0, give ALL; no survivors give NONE; anything
                    // between gives SOME.
                    if (this.filter.filter.incoming.Count == this.filter.filter.outgoing.Count)
                    {
                        this.explanation.StringReference.TableEntryReference = "DO_I_KNOW_IT_FILTER_ALL";
                    }
                    else if (this.filter.filter.outgoing.Count <= 0)
                    {
                        this.explanation.StringReference.TableEntryReference = "DO_I_KNOW_IT_FILTER_NONE";
                    }
                    else
                    {
                        this.explanation.StringReference.TableEntryReference = "DO_I_KNOW_IT_FILTER_SOME";
                    }

                    break;
                default:
                    this.explanation.StringReference.TableEntryReference = this.filter.detailsTag;
                    break;
            }
        }

        /// <summary>
        /// Activates the picture and points it at longNameTag only for the listed types; for any
        /// other type its active state is left as it was.
        /// </summary>
        private void SetPicture()
        {
            switch (this.filter.filter)
            {
                case SelectFirstX _:
                case SelectLastX _:
                case SortByPlacementColor _:
                case SortByRegionGain _:
                case SortByScore _:
                case SortByScoreDifference _:
                case DoIKnowIt _:
                    this.imageExplanation.gameObject.SetActive(true);
                    this.imageExplanation.AssetReference.TableEntryReference = this.filter.longNameTag;

                    break;
            }
        }

        private void SetSpecialExplanation(KiEvent kiEvent)
        {
            switch (kiEvent)
            {
                case BuildingId buildingId:
                    // The building name comes from the game's last turn, not from the event, and a
                    // turn without an action falls back to the noBuilding key.
                    var turn = this.filter.filter.game.lastTurn().action;
                    if (turn != null)
                    {
                        this.building.StringReference.TableEntryReference = $"BUILD_{turn.building.name.ToUpperInvariant()}";
                    }
                    else
                    {
                        this.building.StringReference.TableEntryReference = this.noBuilding;
                    }

                    // An id of 0 or more appends _SUCCESS to detailsTag, and -1 or lower appends
                    // _FAILURE.
                    if (buildingId.id > -1)
                    {
                        this.explanation.StringReference.TableEntryReference = $"{this.filter.detailsTag}_SUCCESS";
                    }
                    else
                    {
                        this.explanation.StringReference.TableEntryReference = $"{this.filter.detailsTag}_FAILURE";
                    }

                    break;
            }
        }
    }
}
