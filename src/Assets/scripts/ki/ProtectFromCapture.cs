/*
 * Keeps only our turns that cover a piece the opponent could capture next. It collects opponent
 * turns that can close an area and raise the opponent's claimed area at all. Any building on the
 * current board that is missing from one of those turns' resulting boards counts as in peril. Our
 * own such buildings are stored in PlacementsInPeril, and their cells are gathered into a set. A
 * candidate survives if any cell of its silhouette lands on one of them. When nothing of ours is
 * in peril, the input list is returned unchanged.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using cathedral;
using ki.events;
using ki.helper;
using Debug = UnityEngine.Debug;


namespace ki
{
    public class ProtectFromCapture : Filter
    {
        #region Properties

        /// <summary>
        /// Reset on each call; lists our placements that some opponent gain would remove.
        /// </summary>
        public List<Placement> PlacementsInPeril { get; private set; } = new List<Placement>();

        #endregion

        #region Constructor

        public ProtectFromCapture() : base("Protect our pieces from capture")
        {
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            PlacementsInPeril = new List<Placement>();
            // Turns for the Blue player pass through untouched.
            if (game.getCurrentPlayer() == Color.Blue)
            {
                return possibleTurns;
            }

            Color opponent = game.getCurrentPlayer() == Color.White ? Color.Black : Color.White;

            // Get the opponent's perspective
            List<PossibleTurn> opponentPossibleTurns = PossibleTurns.getTurnsFor(game, opponent, true);
            // Filter for turns that can claim an area
            opponentPossibleTurns = opponentPossibleTurns.FindAll(turn => Methods.CanCloseAnArea(turn, game.getBoard()));
            // Filter for turns that are gaining more than the current area
            opponentPossibleTurns = opponentPossibleTurns.FindAll(p =>
                p.GetBoard(true).getClaimedArea(opponent) > game.getBoard().getClaimedArea(opponent));


            // Look at all placements, that the opponent can make for next turn
            if (opponentPossibleTurns.Count > 0)
            {
                // We want to prevent all of these region gains from happening, so whats in danger?
                HashSet<Placement> PlacementsInPeril = new HashSet<Placement>();
                foreach (PossibleTurn opponentPossibleTurn in opponentPossibleTurns)
                {
                    // Except yields the buildings present before the opponent's move but absent
                    // after it, and the union over all gaining turns gathers every piece any of
                    // them would remove.
                    PlacementsInPeril.UnionWith(game.getBoard().placedBuildings.Except(opponentPossibleTurn
                        .GetBoard(true).placedBuildings));
                }

                // Only ours
                PlacementsInPeril.RemoveWhere(placement => placement.building.color != game.getCurrentPlayer());

                // this. is needed to reach the property, because the bare name inside this block
                // refers to the local set that shadows it.
                this.PlacementsInPeril = PlacementsInPeril.ToList();
                if (PlacementsInPeril.Count > 0)
                {
                    // Save all positions we want to protect
                    HashSet<Position> positionsToCover = new HashSet<Position>();
                    foreach (Placement placement in PlacementsInPeril)
                    {
                        // The positions from turn(direction) are added to placement.position, so
                        // the set holds board coordinates of every cell the endangered building
                        // occupies.
                        foreach (Position position in placement.building.turn(placement.direction))
                        {
                            positionsToCover.Add(position + placement.position);
                        }
                    }


                    // Now lets take turns protecting pieces
                    List<PossibleTurn> filteredTurns = new List<PossibleTurn>();
                    foreach (PossibleTurn possibleTurn in possibleTurns)
                    {
                        // Silhouette positions are shifted the same way; the break stops at the
                        // first overlap, so each turn is added at most once.
                        foreach (Position currentPos in possibleTurn.placement.building.Silhouette(possibleTurn
                            .placement.direction))
                        {
                            if (positionsToCover.Contains(currentPos + possibleTurn.placement.position))
                            {
                                filteredTurns.Add(possibleTurn);
                                break;
                            }
                        }
                    }


                    // When pieces are in peril but no turn overlaps them, this list is empty.
                    return filteredTurns;
                }
            }

            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new ProtectFromCapture
            {
                PlacementsInPeril = new List<Placement>(this.PlacementsInPeril)
            };
        }

        #endregion
    }
}
