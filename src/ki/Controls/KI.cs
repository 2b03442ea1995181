/*
 * Chooses a move by running the current possible turns through a chain of filters and picking one
 * of the survivors with selectionMethod. Filters are stored under integer indices and run in
 * ascending index order, each taking the previous one's output. takeTurn applies the chosen
 * placement and forfeits when the game rejects it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using cathedral;
using ki.helper;
using Debug = System.Diagnostics.Debug;

namespace ki
{
    public class KI
    {
        public string name { get; }
        public bool debug { get; set; } = false;
        public SelectionMethod selectionMethod { get; set; }
        /// <summary>
        /// Index gaps are allowed; keys only set the running order.
        /// </summary>
        public Dictionary<int, Filter> filter { get; } = new Dictionary<int, Filter>();

        public KI(string name)
        {
            this.name = name;
        }

        public void addFilter(int index, Filter filter)
        {
            // Replaces any filter already at that index.
            this.filter[index] = filter;
        }

        public void removeFilter(int index)
        {
            filter.Remove(index);
        }

        public Placement getATurn(Game game)
        {
            var totalTime = new Stopwatch();
            var filterTime = new Stopwatch();
            totalTime.Start();
            var possibleTurns = PossibleTurns.getTurnsFor(game, false);
            if (debug)
            {
                Console.WriteLine("start -> " + possibleTurns.Count);
            }

            // Every filter starts a new event history before any of them runs.
            foreach (Filter f in filter.Values)
            {
                f.NewTurn();
            }

            int encountered = 0;
            // Counts indices up from 0 until every stored filter has run, so keys 0, 2 and 5 run
            // in that order while 1, 3 and 4 are skipped.
            for (int i = 0; encountered < filter.Count; i++)
            {
                if (!filter.ContainsKey(i)) continue;
                encountered++;
                filterTime.Start();
                // Filter.execute returns its input when it keeps nothing, so the list only becomes
                // empty if it started empty.
                possibleTurns = filter[i].execute(game, possibleTurns);
                filterTime.Stop();
                if (debug)
                {
                    Console.WriteLine(i + ". " + filter[i].name + "(" + filterTime.ElapsedMilliseconds + ") -> " +
                                      possibleTurns.Count);
                }

                filterTime.Reset();
            }

            totalTime.Stop();
            if (debug)
            {
                Console.WriteLine("end(" + totalTime.ElapsedMilliseconds + ")   -> " +
                                  possibleTurns.Count);
            }

            if (possibleTurns.Count > 0) return selectTurn(possibleTurns).placement;
            // Null means there was no possible turn.
            return null;
        }

        public void takeTurn(Game game)
        {
            // When game.takeTurn reports failure the turn is forfeited.
            if (!game.takeTurn(getATurn(game), false))
            {
                game.forfeitTurn();
            }
        }

        private PossibleTurn selectTurn(List<PossibleTurn> possibleTurns)
        {
            switch (selectionMethod)
            {
                case SelectionMethod.First: return possibleTurns[0];
                case SelectionMethod.Last: return possibleTurns[possibleTurns.Count - 1];
                case SelectionMethod.Random: 
                default:
                    // Random and any unlisted value pick a uniformly random element.
                    return possibleTurns[new Random().Next(possibleTurns.Count)];
            }

        }
    }
}
