/*
 * Fills the row of the DoNotFallBehindOpponentInScore filter with the same flow as the
 * building-score row. The building list view is set up, distinct names of incoming and outgoing
 * buildings are counted, and each selected name is resolved in turn through the shared
 * WaitingForValue flag. Only then is the explanation entry chosen and refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace DeepView.Filter
{
    public class DoNotFallBehindOpponentInScore : Base
    {
        [SerializeField] private OnEvents.Buildings selectedBuildings;

        [SerializeField] private LocalizeStringEvent explanationBuildings;
        [SerializeField] private Scripts.Localization.ValueStorageBuildings explanationDataBuildings;

        protected override void OnFilterSet()
        {
            selectedBuildings.SetEvent(filter);
            selectedBuildings.Build();
            StartCoroutine(nameof(BuildBuildingString));
        }

        private IEnumerator BuildBuildingString()
        {
            explanationDataBuildings.Clear();

            var buildingNames = new HashSet<string>();

            // Distinct incoming names give NumberOfAllBuildings and distinct outgoing names give
            // NumberOfSelectedBuildings; the reused set ends up holding the selected names.
            foreach (var possibleTurn in filter.filter.incoming)
            {
                buildingNames.Add(possibleTurn.placement.building.name);
            }

            explanationDataBuildings.NumberOfAllBuildings = buildingNames.Count;

            buildingNames.Clear();

            foreach (var possibleTurn in filter.filter.outgoing)
            {
                buildingNames.Add(possibleTurn.placement.building.name);
            }

            explanationDataBuildings.NumberOfSelectedBuildings = buildingNames.Count;

            // One name at a time, since the flag and explanationBuildings are shared; each wait
            // lasts until the flag is cleared elsewhere.
            foreach (var building in buildingNames)
            {
                explanationDataBuildings.WaitingForValue = true;
                explanationBuildings.StringReference.TableEntryReference = "BUILD_" + building.ToUpperInvariant();
                yield return new WaitUntil(() => !explanationDataBuildings.WaitingForValue);
            }

            explanationDataBuildings.build();

            // Checks run in order: no incoming turns gives NOTHING_TO_PLACE, then the filter's
            // ToFarBehind flag overrides the counts, and only otherwise do the selected and
            // available counts decide.
            if (!filter.filter.incoming.Any())
            {
                explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else
            {
                // The cast holds because DeepViewBase picks this row's prefab only for
                // ki.DoNotFallBehindOpponentInScore filters.
                var doNotFallBehindOpponentInScore = (ki.DoNotFallBehindOpponentInScore) filter.filter;

                if (doNotFallBehindOpponentInScore.ToFarBehind)
                {
                    explanation.StringReference.TableEntryReference =
                        "DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_TOFARBEHIND";
                }
                else
                {
                    // There is no case 0, so zero selected buildings fall to the default. Incoming
                    // is non-empty there, so the available count is at least one and zero selected
                    // gives _SOME. For example, 0 of 2 gives _SOME, 1 of 1 gives _ONEONLY, 1 of 3
                    // gives _ONEOFMANY and 3 of 3 gives _ALL.
                    switch (explanationDataBuildings.NumberOfSelectedBuildings)
                    {
                        case 1:
                            if (explanationDataBuildings.NumberOfAllBuildings == 1)
                            {
                                explanation.StringReference.TableEntryReference =
                                    "DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_ONEONLY";
                            }
                            else
                            {
                                explanation.StringReference.TableEntryReference =
                                    "DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_ONEOFMANY";
                            }

                            break;
                        default:
                            if (explanationDataBuildings.NumberOfSelectedBuildings ==
                                explanationDataBuildings.NumberOfAllBuildings)
                            {
                                explanation.StringReference.TableEntryReference =
                                    "DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_ALL";
                            }
                            else
                            {
                                explanation.StringReference.TableEntryReference =
                                    "DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_SOME";
                            }

                            break;
                    }
                }
            }

            explanation.RefreshString();
        }
    }
}
