/*
 * Keeps the current player's turns that no threatening opponent reply would take over. It first
 * collects the opponent's turns that can close an area and grow the opponent's claimed area. It
 * then drops own turns whose cells such a reply would cover with the opponent's owned color. Turns
 * anchored on a non-empty tile, or whose silhouette touches the building's own color, are kept
 * without that test. With no threatening reply, or for Blue after a Blue event, every turn passes.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using ki.events;
using ki.helper;

namespace ki
{
    public class PlaceOnSavePosition : Filter
    {
        public PlaceOnSavePosition() : base("Place on save position")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            if (game.getCurrentPlayer() == Color.Blue)
            {
                alertAllListenersAboutNewEvent(new Blue());
                return possibleTurns;
            }

            // Blue was handled above, so the opponent is the other of White and Black.
            var opponent = game.getCurrentPlayer() == Color.White ? Color.Black : Color.White;
            var opponentPossibleTurns = PossibleTurns.getTurnsFor(game, opponent, true, false);
            
            // A threatening reply must pass Methods.CanCloseAnArea and must also increase the
            // opponent's claimed area on its resulting board.
            opponentPossibleTurns = opponentPossibleTurns.FindAll(turn => Methods.CanCloseAnArea(turn, game.getBoard()));
            opponentPossibleTurns = opponentPossibleTurns.FindAll(p => p.GetBoard().getClaimedArea(opponent) > game.getBoard().getClaimedArea(opponent));
            
            // Listeners get the threatening replies, which may be an empty list.
            alertAllListenersAboutNewEvent(new Turns(opponentPossibleTurns));

            if (opponentPossibleTurns.Count > 0)
            {
                var turns = new List<PossibleTurn>();
                foreach (var possibleTurn in possibleTurns)
                {
                    // A turn whose anchor tile already carries any color is kept without further
                    // checks.
                    if (game.getBoard().board[possibleTurn.placement.position.y, possibleTurn.placement.position.x] != Color.None)
                    {
                        turns.Add(possibleTurn);
                    }
                    else
                    {
                        // Kept if any Silhouette cell for this direction, shifted by the anchor
                        // and Viable, already has the building's own color.
                        foreach (var position in possibleTurn.placement.building.Silhouette(
                            possibleTurn.placement.direction))
                        {
                            var pos = position + possibleTurn.placement.position;
                            if (pos.Viable &&
                                game.getBoard().board[pos.y, pos.x] == possibleTurn.placement.building.color)
                            {
                                turns.Add(possibleTurn);
                                break;
                            }
                        }

                        // Not kept through its silhouette, so it is tested against each
                        // threatening reply.
                        if (!turns.Contains(possibleTurn))
                        {
                            var contained = false;
                            foreach (var opponentPossibleTurn in opponentPossibleTurns)
                            {
                                var count = 0;
                                // Counts the cells of the building's turned shape at the anchor
                                // that the reply's board shows as owned by the opponent of the
                                // building's color.
                                foreach (var position in possibleTurn.placement.building.turn(
                                    possibleTurn.placement.direction))
                                {
                                    var pos = position + possibleTurn.placement.position;
                                    if (pos.Viable &&
                                        opponentPossibleTurn.GetBoard().board[pos.y, pos.x] ==
                                        Colors.getOwned(Colors.getOpponent(possibleTurn.placement.building.color)))
                                    {
                                        count++;
                                    }
                                }
                                
                                // The building's score is the threshold: with a score of 4, four
                                // covered cells mark the turn unsafe, and one such reply is enough
                                // to drop it.
                                if (count >= possibleTurn.placement.building.score())
                                {
                                    contained = true;
                                    break;
                                }
                            }

                            if (!contained)
                            {
                                turns.Add(possibleTurn);
                            }
                        }
                    }
                }

                return turns;
            }
            // Without threatening replies the same list comes back unchanged.
            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new PlaceOnSavePosition();
        }
    }
}
