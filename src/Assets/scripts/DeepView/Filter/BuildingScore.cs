/*
 * Fills a building-score filter row. The building list view is configured from the filter, then a
 * coroutine counts distinct building names and resolves a localized name for each selected
 * building, one at a time. Finally it picks the explanation entry from the counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace DeepView.Filter
{
    public class BuildingScore : Base
    {
        [SerializeField] private OnEvents.Buildings selectedBuildings;

        [SerializeField] protected LocalizeStringEvent explanationBuildings;
        [SerializeField] protected Scripts.Localization.ValueStorageBuildings explanationDataBuildings;

        protected override void OnFilterSet()
        {
            selectedBuildings.SetEvent(filter);
            selectedBuildings.Build();
            StartCoroutine(nameof(BuildBuildingString));
        }

        private IEnumerator BuildBuildingString()
        {
            explanationDataBuildings.Clear();

            // NumberOfAllBuildings counts distinct names among incoming turns, and
            // NumberOfSelectedBuildings among outgoing turns; the set is reused, so after the
            // second loop it holds only the selected names.
            var buildingNames = new HashSet<string>();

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

            // Names are resolved one at a time because they share the single WaitingForValue flag
            // and the explanationBuildings entry. Each step waits until the flag is cleared
            // elsewhere, and the coroutine stays suspended if it never is.
            foreach (var building in buildingNames)
            {
                explanationDataBuildings.WaitingForValue = true;
                explanationBuildings.StringReference.TableEntryReference = "BUILD_" + building.ToUpperInvariant();
                yield return new WaitUntil(() => !explanationDataBuildings.WaitingForValue);
            }

            explanationDataBuildings.build();

            // The suffix comes from the counts. 0 selected gives _NONE; 1 gives _ONEONLY when only
            // one building was available and _ONEOFMANY otherwise; more gives _ALL when every
            // available building was selected and _SOME otherwise. For example, 2 of 3 gives
            // _SOME.
            switch (explanationDataBuildings.NumberOfSelectedBuildings)
            {
                case 0:
                    explanation.StringReference.TableEntryReference = filter.detailsTag + "_NONE";
                    break;
                case 1:
                    if (explanationDataBuildings.NumberOfAllBuildings == 1)
                    {
                        explanation.StringReference.TableEntryReference = filter.detailsTag + "_ONEONLY";
                    }
                    else
                    {
                        explanation.StringReference.TableEntryReference = filter.detailsTag + "_ONEOFMANY";
                    }

                    break;
                default:
                    if (explanationDataBuildings.NumberOfSelectedBuildings ==
                        explanationDataBuildings.NumberOfAllBuildings)
                    {
                        explanation.StringReference.TableEntryReference = filter.detailsTag + "_ALL";
                    }
                    else
                    {
                        explanation.StringReference.TableEntryReference = filter.detailsTag + "_SOME";
                    }

                    break;
            }

            
            // Refreshed last, after build() has run and the table entry is set.
            explanation.RefreshString();
        }
    }
}
