/*
 * Compares the opponent's last building with the one the filter answers with. OnFilterSet shows
 * the opponent's building behind an arrow, plus either the filter's Building or a question mark.
 * It then starts BuildBuildingString, which fills the building-name sub-string, waits until
 * buildingData reports its value and only then sets the final explanation.
 */
using System.Collections;
using cathedral;
using ki.events;
using UnityEngine;

namespace DeepView.Filter
{
    public class SamePartAsOpponent : Base
    {
        [SerializeField]
        private OnEvents.Buildings enemyBuilding;

        [SerializeField]
        private OnEvents.Buildings ownBuilding;

        [SerializeField]
        private GameObject arrow;

        [SerializeField]
        private GameObject question;

        [SerializeField]
        private UnityEngine.Localization.Components.LocalizeStringEvent explanationBuilding;

        [SerializeField]
        private ValueStorageBuilding buildingData;

        protected override void OnFilterSet()
        {
            // Arrow and question start hidden; when the last turn has no action they stay hidden
            // and neither selector is built.
            this.arrow.SetActive(false);
            this.question.SetActive(false);

            this.enemyBuilding.SetEvent(this.filter);
            this.ownBuilding.SetEvent(this.filter);
            if (this.filter.filter.game.lastTurn().action != null)
            {
                this.arrow.SetActive(true);
                this.enemyBuilding.Build(new[]
                {
                    this.filter.filter.game.lastTurn().action.building
                }, true);

                var building = ((ki.SamePartAsOpponent) this.filter.filter).Building;
                if (building != null)
                {
                    // The flag for the own building is true only when at least one turn survived
                    // the filter.
                    this.ownBuilding.Build(new[]
                    {
                        building
                    }, this.filter.filter.outgoing.Count > 0);
                }
                else
                {
                    this.question.SetActive(true);
                }
            }

            // Started by name, so renaming the coroutine breaks this call without a compile error.
            this.StartCoroutine("BuildBuildingString");
        }

        private IEnumerator BuildBuildingString()
        {
            // The first two branches never yield, so they finish before StartCoroutine returns;
            // NOTHING_TO_COPY covers games of two turns or fewer as well as a last turn without an
            // action.
            if (this.filter.filter.incoming.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else if (this.filter.filter.game.turns.Count <= 2 || this.filter.filter.game.lastTurn().action == null)
            {
                this.explanation.StringReference.TableEntryReference = "SAME_PART_AS_OPPONENT_FILTER_NOTHING_TO_COPY";
            }
            else
            {
                // Raised before the key is set; the wait below ends only when other code sets it
                // back to false.
                this.buildingData.WaitingForValue = true;
                var building = ((ki.SamePartAsOpponent) this.filter.filter).Building;
                if (building != null)
                {
                    this.explanationBuilding.StringReference.TableEntryReference = $"BUILD_{building.name.ToUpperInvariant()}";
                }
                else
                {
                    this.explanationBuilding.StringReference.TableEntryReference = "ERROR";
                }

                yield return new WaitUntil(() => this.buildingData.WaitingForValue == false);

                if (this.filter.filter.outgoing.Count <= 0)
                {
                    this.explanation.StringReference.TableEntryReference = "SAME_PART_AS_OPPONENT_FILTER_NOT_AVAILABLE";
                }
                else
                {
                    this.explanation.StringReference.TableEntryReference = "SAME_PART_AS_OPPONENT_FILTER_OK";
                }
            }

            // Reached on every branch, so the explanation is refreshed even when no wait happened.
            this.explanation.RefreshString();
        }
    }
}
