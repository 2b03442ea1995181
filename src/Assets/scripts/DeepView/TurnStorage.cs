/*
 * Records a snapshot of the game after each turn, keyed by the game's turn count, for the deep
 * view to list. Each entry holds the result of the game's copy(), and AI turns also keep the
 * filters selected at that moment.
 */
using System.Collections.Generic;
using cathedral;
using DeepView.Filter;
using filter;
using UnityEngine;

namespace DeepView
{
    public class TurnStorage : MonoBehaviour, GameController.IGameListener
    {
        [SerializeField] private GameController gameController;
        [SerializeField] private GameObject currentFilterSelection;

        public SortedDictionary<int, TurnStorageItem> Memory { get; } = new SortedDictionary<int, TurnStorageItem>();

        private void Start()
        {
            gameController.Register(this);
            NewGame();
        }

        public void NewTurn(bool ai)
        {
            AddTurn(ai);
        }

        public void ForfeitTurn(bool ai)
        {
            AddTurn(ai);
        }

        private void AddTurn(bool ai)
        {
            var turnStorageItem = new TurnStorageItem();
            turnStorageItem.Game = gameController.GetGame().copy();
            turnStorageItem.Ai = ai;

            if (ai)
            {
                // One TurnStorageFilter per child of currentFilterSelection, in hierarchy order;
                // each child must have a CollectionItem.
                foreach (Transform filter in currentFilterSelection.transform)
                {
                    turnStorageItem.Filter.Add(
                        new TurnStorageFilter(filter.gameObject.GetComponent<CollectionItem>().filter));
                }
            }

            // Indexer assignment replaces any entry already stored under the same turn count
            // instead of throwing.
            Memory[turnStorageItem.Game.turns.Count] = turnStorageItem;
        }

        public void NewGame()
        {
            Memory.Clear();
            NewTurn(false);
        }

        public void UndoTurn()
        {
            // Removes the entry one past the current turn count; for example, with 4 turns it
            // removes key 5.
            Memory.Remove(gameController.GetGame().turns.Count + 1);
        }
    }
}
