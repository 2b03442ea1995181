/*
 * Board heuristics for the filters. One finds the id that mirrors the opponent's last building.
 * The other tests whether a turn reaches edges or own-colored cells at two or more corners.
 */
using cathedral;
using ki.events;

namespace ki.helper
{
    public static class Methods
    {
        public static int GetIdOfBuildingMirroringTheOnePlacedInLastTurn(Game game)
        {
            // Returns -1 when the last turn placed no building.
            if (game.lastTurn().action != null && game.lastTurn().action.building != null)
            {
                int id = game.lastTurn().action.building.id;
                // Ids shift by 11 between colors: Black 3 becomes 14 and White 15 becomes 4, while
                // any other color gives -1.
                switch (game.lastTurn().action.building.color)
                {
                    case Color.Black:
                        id += 11;
                        break;
                    case Color.White:
                        id -= 11;
                        break;
                    default:
                        id = -1;
                        break;
                }

                return id;
            }

            return -1;
        }

        public static bool CanCloseAnArea(PossibleTurn turn, Board board)
        {
            int counter = 0;
            foreach (Position position in turn.placement.building.Corners(turn.placement.direction))
            {
                int x = position.x + turn.placement.position.x;
                int y = position.y + turn.placement.position.y;
                // The bounds checks come first, so the board array is never read outside 0..9. An
                // off-board corner counts the same as a cell of the building's own color.
                if ((x < 0 || x > 9 || y < 0 || y > 9) ||
                    board.board[y, x] == turn.placement.building.color)
                {
                    counter += 1;
                }

                // Returns at the second hit, for example one corner off the edge and another on an
                // own-colored cell.
                if (counter >= 2)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
