/*
 * Rebuilds a list of recorded turns as UI rows under deepViewFilterList each time the component is
 * enabled, and destroys those rows when it is disabled. setFilterSelection walks the TurnStorage
 * memory in ascending turn order and starts one small coroutine for each row it adds.
 * createFilterEntry picks a prefab and Filter component by the runtime type of the stored AI
 * filter. Each coroutine instantiates its prefab at once and configures it one frame later, so row
 * order follows call order while setup is deferred.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cathedral;
using DeepView.Filter;
using ki;
using UnityEngine;

namespace DeepView
{
    public class DeepViewBase : MonoBehaviour
    {
        /// <summary>
        /// Source of the recorded turns; Memory is a SortedDictionary, so its keys come out in
        /// ascending turn order.
        /// </summary>
        [SerializeField] private TurnStorage memory;

        /// <summary>
        /// Row prefabs; the turn rows must carry the TurnStart or TurnEnd component that the
        /// coroutines below fetch with GetComponent.
        /// </summary>
        [SerializeField] private GameObject start;
        [SerializeField] private GameObject end;
        [SerializeField] private GameObject turnStart;
        [SerializeField] private GameObject turnEnd;
        [SerializeField] private GameObject dividerTurnEnd;

        [SerializeField] private GameObject dividerFilter;

        /// <summary>
        /// Fallback prefab for filter types without their own case; it must carry a Filter.Base
        /// subclass.
        /// </summary>
        [SerializeField] private GameObject generic;

        /// <summary>
        /// Per-filter prefabs; each must carry the Filter component of the same name that
        /// createFilterEntry looks up, and buildingScore serves both the lowest and the highest
        /// building score filters.
        /// </summary>
        [SerializeField] private GameObject buildingScore;
        [SerializeField] private GameObject freeTile;
        [SerializeField] private GameObject goodCathedralPlacement;
        [SerializeField] private GameObject doNotFallBehindOpponentInScore;
        [SerializeField] private GameObject samePartAsOpponent;
        [SerializeField] private GameObject mirrorOpponent;
        [SerializeField] private GameObject protectFromCapture;
        [SerializeField] private GameObject increaseOpponentScore;
        [SerializeField] private GameObject biggestRegionGain;
        [SerializeField] private GameObject preventOpponentAreaClaim;
        [SerializeField] private GameObject placeOnSavePosition;
        [SerializeField] private GameObject fitToSpace;

        /// <summary>
        /// Parent of all generated rows; its children make up the whole list, and Clear removes
        /// every one of them.
        /// </summary>
        [SerializeField] private Transform deepViewFilterList;

        public void OnEnable()
        {
            setFilterSelection();
        }

        private void OnDisable()
        {
            Clear();
        }

        /// <summary>
        /// Destroy only takes effect at the end of the frame, so old rows are still children while
        /// setFilterSelection adds new ones right after.
        /// </summary>
        private void Clear()
        {
            foreach (Transform child in deepViewFilterList.transform)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Turns numbered 1 or lower produce only the start row. Every later turn gets a turn-start
        /// row, then for AI turns its filters with filter dividers between them and a turn-end
        /// divider if there was at least one filter, then a turn-end row. Example: keys 1, 2 and 3,
        /// with turn 3 played by the AI using filters A and B, give start, start 2, end 2, start 3,
        /// A, divider, B, turn-end divider, end 3.
        /// </summary>
        public void setFilterSelection()
        {
            Clear();

            foreach (var turnNumber in memory.Memory.Keys)
            {
                if (turnNumber <= 1)
                {
                    StartCoroutine(createStart());
                    continue;
                }

                StartCoroutine(createTurnStartEntry(memory.Memory[turnNumber]));

                if (memory.Memory[turnNumber].Ai)
                {
                    // hasFilter becomes true after the first filter, so a divider only goes
                    // between filters and never before the first one.
                    var hasFilter = false;
                    foreach (var filter in memory.Memory[turnNumber].Filter)
                    {
                        if (hasFilter)
                        {
                            StartCoroutine(createDividerFilter());
                        }

                        hasFilter = true;
                        StartCoroutine(createFilterEntry(filter));
                    }

                    if (hasFilter)
                    {
                        StartCoroutine(createDividerTurnEnd());
                    }
                }


                StartCoroutine(createTurnEndEntry(memory.Memory[turnNumber]));
            }
        }

        private IEnumerator createStart()
        {
            Instantiate(start, deepViewFilterList);
            yield return 0;
        }

        /// <summary>
        /// StartCoroutine runs the body up to its first yield at once, so Instantiate fixes the
        /// row's place in the list immediately. The header is filled one frame later from the
        /// stored game's last turn number and last player, plus the AI flag.
        /// </summary>
        private IEnumerator createTurnStartEntry(TurnStorageItem turnStorageItem)
        {
            var turn = Instantiate(turnStart, deepViewFilterList);
            yield return 0;
            turn.GetComponent<TurnStart>()
                .Turn(turnStorageItem.Game.lastTurn().turnNumber, turnStorageItem.Game.getLastPlayer(),
                    turnStorageItem.Ai);
        }

        /// <summary>
        /// Same one-frame deferral as the turn-start row; TurnEnd receives the stored game snapshot
        /// and whether the AI made the turn.
        /// </summary>
        private IEnumerator createTurnEndEntry(TurnStorageItem turnStorageItem)
        {
            var turn = Instantiate(turnEnd, deepViewFilterList);
            yield return 0;
            turn.GetComponent<TurnEnd>()
                .SetTurn(turnStorageItem.Game, turnStorageItem.Ai);
        }

        private IEnumerator createDividerFilter()
        {
            Instantiate(dividerFilter, deepViewFilterList);
            yield return 0;
        }

        private IEnumerator createDividerTurnEnd()
        {
            Instantiate(dividerTurnEnd, deepViewFilterList);
            yield return 0;
        }

        /// <summary>
        /// Pattern matches on the runtime type of the stored ki filter and, after one frame, passes
        /// the TurnStorageFilter to the matching component's setFilter, which fills the row and
        /// calls the subclass's OnFilterSet.
        /// </summary>
        private IEnumerator createFilterEntry(TurnStorageFilter filter)
        {
            switch (filter.filter)
            {
                // Both building score variants share one prefab and one component.
                case ki.LowestBuildingScore _:
                case ki.HighestBuildingScore _:
                {
                    var newFilterEntry = Instantiate(buildingScore, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.BuildingScore>().setFilter(filter);
                    break;
                }
                case ki.OnFreeTile _:
                {
                    var newFilterEntry = Instantiate(freeTile, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.FreeTile>().setFilter(filter);
                    break;
                }
                case ki.GoodCathedralPlacement _:
                {
                    var newFilterEntry = Instantiate(goodCathedralPlacement, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.GoodCathedralPlacement>().setFilter(filter);
                    break;
                }
                case ki.DoNotFallBehindOpponentInScore _:
                {
                    var newFilterEntry = Instantiate(doNotFallBehindOpponentInScore, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.DoNotFallBehindOpponentInScore>().setFilter(filter);
                    break;
                }
                case ki.SamePartAsOpponent _:
                {
                    var newFilterEntry = Instantiate(samePartAsOpponent, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.SamePartAsOpponent>().setFilter(filter);
                    break;
                }
                case ki.MirrorOpponent _:
                {
                    var newFilterEntry = Instantiate(mirrorOpponent, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.MirrorOpponent>().setFilter(filter);
                    break;
                }
                case ki.ProtectFromCapture _:
                {
                    var newFilterEntry = Instantiate(protectFromCapture, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.ProtectFromCapture>().setFilter(filter);
                    break;
                }
                case ki.IncreaseOpponentScore _:
                {
                    var newFilterEntry = Instantiate(increaseOpponentScore, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.IncreaseOpponentScore>().setFilter(filter);
                    break;
                }
                case ki.BiggestRegionGain _:
                {
                    var newFilterEntry = Instantiate(biggestRegionGain, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.BiggestRegionGain>().setFilter(filter);
                    break;
                }
                case ki.PreventOpponentAreaClaim _:
                {
                    var newFilterEntry = Instantiate(preventOpponentAreaClaim, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.PreventOpponentAreaClaim>().setFilter(filter);
                    break;
                }
                case ki.PlaceOnSavePosition _:
                {
                    var newFilterEntry = Instantiate(placeOnSavePosition, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.PlaceOnSavePosition>().setFilter(filter);
                    break;
                }
                case ki.FitToSpace _:
                {
                    var newFilterEntry = Instantiate(fitToSpace, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.FitToSpace>().setFilter(filter);
                    break;
                }
                // A filter type without a case of its own is shown with the generic prefab,
                // through the Filter.Base it carries.
                default :
                {
                    var newFilterEntry = Instantiate(generic, deepViewFilterList);
                    yield return 0;
                    newFilterEntry.GetComponent<Filter.Base>().setFilter(filter);
                    break;
                }
            }
        }
    }
}
