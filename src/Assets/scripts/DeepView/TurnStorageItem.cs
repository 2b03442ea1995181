/*
 * One recorded turn: the game snapshot, whether the AI played it, and its filters.
 */
using System.Collections.Generic;
using cathedral;

namespace DeepView
{
    public class TurnStorageItem
    {
        public Game Game { get; set; }
        public bool Ai { get; set; }

        public List<TurnStorageFilter> Filter { get; } = new List<TurnStorageFilter>();
    }
}
