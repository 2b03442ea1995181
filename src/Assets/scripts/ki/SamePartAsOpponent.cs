/*
 * Restricts our turns to the building whose id mirrors the one the opponent just placed, using
 * Methods.GetIdOfBuildingMirroringTheOnePlacedInLastTurn. The matching free building, or null, is
 * recorded in Building; the filtering itself uses only the id.
 */
using System.Collections.Generic;
using cathedral;
using ki.events;
using ki.helper;

namespace ki
{
    public class SamePartAsOpponent : Filter
    {
        #region Properties

        public Building Building { get; private set; }

        #endregion

        #region Constructor

        public SamePartAsOpponent() : base("Uses the same part as the opponent")
        {
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            int id = Methods.GetIdOfBuildingMirroringTheOnePlacedInLastTurn(game);
            this.Building = null;
            // Building stays null when no free building has the mirrored id.
            foreach (Building building in game.getBoard().freeBuildings.Keys)
            {
                if (building.id == id)
                {
                    this.Building = building;
                    break;
                }
            }

            // Only ids 1 to 22 filter; -1 and any other value return the input unchanged. If no
            // candidate uses the id, the result is empty.
            if (id < 23 && id > 0)
            {
                return possibleTurns.FindAll(possibleTurn => possibleTurn.placement.building.id == id);
            }

            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new SamePartAsOpponent
            {
                Building = this.Building,
            };
        }

        #endregion
    }
}
