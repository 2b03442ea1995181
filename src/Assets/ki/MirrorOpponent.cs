/*
 * Builds the reflection of the opponent's last placement across the board's centre point, its
 * horizontal axis or its vertical axis. It uses the building whose id
 * Methods.GetIdOfBuildingMirroringTheOnePlacedInLastTurn returns, provided that building is still
 * free. filter computes a reflected anchor and a default direction, then the Exceptions method for
 * the chosen axis corrects them for specific building ids. The result comes back as a single turn
 * only when it is among the candidates and succeeds on a game copy; otherwise the list is empty.
 * Placement exposes the computed placement either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cathedral;
using ki.helper;

namespace ki
{
    public class MirrorOpponent : Filter
    {
        /// <summary>
        /// Chooses the reflection used by filter; it can change between calls.
        /// </summary>
        public Mirror mirrorOver { get; set; }
        /// <summary>
        /// Reset to null at the start of each call and set whenever a free building is found, even
        /// if the placement is then rejected.
        /// </summary>
        public Placement Placement { get; private set; }

        public MirrorOpponent(Mirror mirrorOver)
            : base("Mirrors opponent")
        {
            this.mirrorOver = mirrorOver;
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            this.Placement = null;
            var id = Methods.GetIdOfBuildingMirroringTheOnePlacedInLastTurn(game);
            // The id is looked up among the board's free buildings; if it is not free, nothing is
            // mirrored.
            var building = new List<Building>(game.getBoard().freeBuildings.Keys).Find(building => building.id == id);
            if (building != null)
            {
                int x = -1, y = -1;
                // Default direction is two steps further on the four-value cycle, a half turn; the
                // modulo wraps, so 3 becomes 1.
                var direction = (Direction) (((int) game.lastTurn().action.direction + 2) % 4);

                switch (this.mirrorOver)
                {
                    case Mirror.Middle:
                        // Point reflection: each coordinate c becomes 9 - c, so (2, 7) maps to (7,
                        // 2).
                        x = 9 - game.lastTurn().action.position.x;
                        y = 9 - game.lastTurn().action.position.y;
                        ExceptionsMiddle(game, id, ref x, ref y, ref direction);
                        break;
                    case Mirror.Horizontal:
                        x = game.lastTurn().action.position.x;
                        y = 9 - game.lastTurn().action.position.y;
                        // Reflecting across the horizontal axis keeps _90 and _270 as they are
                        // instead of turning them half round.
                        if (game.lastTurn().action.direction == Direction._90 ||
                            game.lastTurn().action.direction == Direction._270) direction = game.lastTurn().action.direction;
                        ExceptionsHorizontal(game, id, ref x, ref y, ref direction);
                        break;
                    case Mirror.Vertical:
                        x = 9 - game.lastTurn().action.position.x;
                        y = game.lastTurn().action.position.y;
                        // Reflecting across the vertical axis keeps _0 and _180 as they are.
                        if (game.lastTurn().action.direction == Direction._0 ||
                            game.lastTurn().action.direction == Direction._180) direction = game.lastTurn().action.direction;
                        ExceptionsVertical(game, id, ref x, ref y, ref direction);
                        break;
                    default:
                        break;
                }

                // Taking the direction modulo the building's turnable value folds equal rotations
                // together; with turnable 2, direction 3 becomes 1.
                this.Placement = new Placement(x, y, (Direction) ((int) direction % (int) building.turnable), building);

                var copy = game.copy();
                
                // The placement must be a candidate and must also succeed on a copy; the copy's
                // board after the turn is returned with it.
                if (possibleTurns.Select(turn => turn.placement).Contains(this.Placement) && copy.takeTurn(this.Placement, true))
                {
                    return new List<PossibleTurn> {new PossibleTurn(this.Placement, copy.getBoard())};
                }
            }

            return new List<PossibleTurn>();
        }
        
        /// <summary>
        /// Middle-reflection corrections by building id; ids listed together get the same
        /// treatment, and any other id keeps the plain reflection.
        /// </summary>
        private void ExceptionsMiddle(Game game, int id, ref int x, ref int y, ref Direction direction)
        {
            switch (id) {
                case 2:
                case 13:
                    // This switch reads the direction already computed, not the opponent's.
                    switch (direction) {
                        case Direction._0:
                        case Direction._180:
                            x--;
                            break;
                        case Direction._90:
                        case Direction._270:
                            y--;
                            break;
                    }
                    break;
                case 6:
                case 17:
                    // For these ids both coordinates shift by -1 whatever the direction.
                    x--;
                    y--;
                    break;
                case 7:
                case 18:
                    switch (direction) {
                        case Direction._0:
                        case Direction._180:
                            y--;
                            break;
                        case Direction._90:
                        case Direction._270:
                            x++;
                            break;
                    }
                    break;
                case 11:
                case 22:
                    // For these ids the opponent's direction is kept instead of the half turn.
                    direction = game.lastTurn().action.direction;
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Horizontal-reflection corrections by building id; unlisted ids keep the plain
        /// reflection.
        /// </summary>
        private void ExceptionsHorizontal(Game game, int id, ref int x, ref int y, ref Direction direction)
        {
            switch (id) {
                case 2:
                case 13:
                    switch (direction) {
                        case Direction._0:
                        case Direction._180:
                            break;
                        case Direction._90:
                        case Direction._270:
                            y--;
                            break;
                    }
                    break;
                case 3:
                case 14:
                    // Here the switch reads the opponent's original direction, and the new
                    // direction is a quarter step from it, not from the computed one.
                    switch (game.lastTurn().action.direction) {
                        case Direction._0:
                            x++;
                            y--;
                            direction = (Direction) (((int) game.lastTurn().action.direction + 1) % 4);
                            break;
                        case Direction._90:
                            x--;
                            y--;
                            // Adding 4 before the modulo keeps the value non-negative, since C# %
                            // keeps the sign: direction 0 gives (0 - 1 + 4) % 4 = 3.
                            direction = (Direction) (((int) game.lastTurn().action.direction - 1 + 4) % 4);
                            break;
                        case Direction._180:
                            x--;
                            y++;
                            direction = (Direction) (((int) game.lastTurn().action.direction + 1) % 4);
                            break;
                        case Direction._270:
                            x++;
                            y++;
                            direction = (Direction) (((int) game.lastTurn().action.direction - 1 + 4) % 4);
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                case 17:
                    y--;
                    break;
                case 7:
                case 18:
                    switch (direction) {
                        case Direction._0:
                        case Direction._180:
                            y--;
                            break;
                        case Direction._90:
                        case Direction._270:
                            break;
                    }
                    break;
                case 10:
                case 21:
                    switch (game.lastTurn().action.direction) {
                        case Direction._0:
                        case Direction._180:
                            // (d + 2 - 1 + 4) % 4 is one step forward, so 0 gives 1 and 2 gives 3;
                            // the _90 and _270 case goes one step back instead.
                            direction = (Direction) ((((int) game.lastTurn().action.direction + 2 - 1) + 4) % 4);
                            break;
                        case Direction._90:
                        case Direction._270:
                            direction = (Direction) ((((int) game.lastTurn().action.direction - 1) + 4) % 4);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Vertical-reflection corrections by building id, built like the horizontal table but with
        /// its own shifts per id; unlisted ids keep the plain reflection.
        /// </summary>
        private void ExceptionsVertical(Game game, int id, ref int x, ref int y, ref Direction direction)
        {
            switch (id) {
                case 2:
                case 13:
                    switch (direction) {
                        case Direction._0:
                        case Direction._180:
                            x--;
                            break;
                        case Direction._90:
                        case Direction._270:
                            break;
                    }
                    break;
                case 3:
                case 14:
                    // The opponent's original direction picks both the anchor shift and a quarter
                    // step; for example _90 gives x + 1, y + 1 and one step forward.
                    switch (game.lastTurn().action.direction) {
                        case Direction._0:
                            x--;
                            y++;
                            direction = (Direction) ((((int) game.lastTurn().action.direction - 1) + 4) % 4);
                            break;
                        case Direction._90:
                            x++;
                            y++;
                            direction = (Direction) (((int) game.lastTurn().action.direction + 1) % 4);
                            break;
                        case Direction._180:
                            x++;
                            y--;
                            direction = (Direction) ((((int) game.lastTurn().action.direction - 1) + 4) % 4);
                            break;
                        case Direction._270:
                            x--;
                            y--;
                            direction = (Direction) (((int) game.lastTurn().action.direction + 1) % 4);
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                case 17:
                    x--;
                    break;
                case 7:
                case 18:
                    switch (direction) {
                        case Direction._0:
                        case Direction._180:
                            break;
                        case Direction._90:
                        case Direction._270:
                            x++;
                            break;
                    }
                    break;
                case 10:
                case 21:
                    // For these ids the computed direction goes one step back, for example 0 gives
                    // (0 - 1 + 4) % 4 = 3.
                    direction = (Direction) ((((int) direction - 1) + 4) % 4);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The copy keeps the axis and the last computed placement.
        /// </summary>
        protected override Filter specialDeepCopy()
        {
            return new MirrorOpponent(this.mirrorOver) {Placement = this.Placement};
        }

        /// <summary>
        /// The three reflections filter handles; any other value leaves x and y at -1.
        /// </summary>
        public enum Mirror
        {
            Middle,
            Vertical,
            Horizontal
        }
    }
}
