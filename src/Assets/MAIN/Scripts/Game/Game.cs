using System;
using System.Collections.Generic;

namespace cathedral {
	/**
	 * A cathedral game to play.
	 *
	 * Use copy() to do infinitely many changes without affecting your own game.
	 */
	public class Game {
		/**
		 * Set to true to ignore the rules for buildings and put any building of any color at any time.
		 */
		public bool ignoreRules { get; set; } = false;

		/**
		 * A list of turns that have taken place during this game.
		 */
		public List<Turn> turns { get; } = new List<Turn>();

		/**
		 * Construct a game with the default set of buildings.
		 */
		public Game() {
			// Bootstrap initial buildings.
			Dictionary<Building, int> freeBuildings = new Dictionary<Building, int>();
			// Key and count pairs: the number of copies of each building still free to place.
			freeBuildings.Add(Building.GetBuilding(1), 2);
			freeBuildings.Add(Building.GetBuilding(2), 2);
			freeBuildings.Add(Building.GetBuilding(3), 2);
			freeBuildings.Add(Building.GetBuilding(4), 1);
			freeBuildings.Add(Building.GetBuilding(5), 1);
			freeBuildings.Add(Building.GetBuilding(6), 1);
			freeBuildings.Add(Building.GetBuilding(7), 1);
			freeBuildings.Add(Building.GetBuilding(8), 1);
			freeBuildings.Add(Building.GetBuilding(9), 1);
			freeBuildings.Add(Building.GetBuilding(10), 1);
			freeBuildings.Add(Building.GetBuilding(11), 1);
			freeBuildings.Add(Building.GetBuilding(12), 2);
			freeBuildings.Add(Building.GetBuilding(13), 2);
			freeBuildings.Add(Building.GetBuilding(14), 2);
			freeBuildings.Add(Building.GetBuilding(15), 1);
			freeBuildings.Add(Building.GetBuilding(16), 1);
			freeBuildings.Add(Building.GetBuilding(17), 1);
			freeBuildings.Add(Building.GetBuilding(18), 1);
			freeBuildings.Add(Building.GetBuilding(19), 1);
			freeBuildings.Add(Building.GetBuilding(20), 1);
			freeBuildings.Add(Building.GetBuilding(21), 1);
			freeBuildings.Add(Building.GetBuilding(22), 1);
			freeBuildings.Add(Building.GetBuilding(23), 1); // Place blue always first.

			// Turn 0 is the starting board with no action, so turns.Count == 1 means Blue must
			// place next.
			this.turns.Add(new Turn(0, new Board(freeBuildings)));
		}

		/**
		 * Create a copy of the game to perform any change without affecting the original game.
		 */
		public Game copy() {
			// new Game() builds a default first turn, which is cleared so the copied turns replace
			// it. Each turn's board is copied, while Placement objects are shared.
			Game copy = new Game();
			copy.turns.Clear();
			copy.ignoreRules = this.ignoreRules;

			foreach (var turn in this.turns) {
				copy.turns.Add(turn.copy());
			}

			return copy;
		}

		/**
		 * Let the building on the board in any direction. Buildings that overlap or are placed outside of the board are not allowed.
		 *
		 * This function can also be used to place + intialize regions.
		 *
		 * @param placement The building to place down, its direction and its position on the board.
		 * @param fast Set to true to skip intermediate validation steps. Only use this if you are sure that the new regions are large enough.
		 */
		public bool takeTurn(Placement placement, bool fast = false) {
			if (placement == null || placement.building == null || placement.position == null) {
				return false;
			}

			if (!this.ignoreRules)
			{
			    // Parity rule: count 1 is Blue, even counts are Black, odd counts above 1 are
			    // White. For example, count 2 is Black's first move.
			    if (this.turns.Count == 1)
			    {
			        if (placement.building.id != 23) // make sure it is the blue player.
			        {
			            return false;
			        }
			    }
			    else
			    {
			        if (placement.building.color != Color.Blue) // Blue can always go.
			        {
			            if (this.turns.Count % 2 == 0 && // Black's turn (Blue already made his move, so turns are even)
			                placement.building.color != Color.Black)
			            {
			                return false;
			            }
			            else if (this.turns.Count % 2 == 1 && // White's turn.
			                     placement.building.color != Color.White)
			            {
			                return false;
			            }
			        }
			    }
			}

			// The board is copied first, so a rejected placement leaves the previous turn
			// untouched.
			Board board = this.lastTurn().board.copy();
			if (!board.placeBuilding(placement, fast)) {
				return false;
			}
			// The new turn's number equals its index in turns.
			this.turns.Add(new Turn(this.turns.Count, board, placement));

			return true;
		}

        public Turn lastTurn() {
            return this.turns[this.turns.Count - 1];
        }

        /**
		 * Undo the last turn leading up to this game. This is a copy by default.
		 *
		 * Does not undo the actual initial setup (blue placing down the cathedral first).
		 */
		public Game undoLastTurn() {
			// This edits this game's own list and returns the same instance. Index 0, the starting
			// board, is never removed.
			if (this.turns.Count > 1) {
				this.turns.RemoveAt(this.turns.Count - 1);
			}

			return this;
		}

		/**
		 * Forfeit a turn for the next player, without making any changes to the board.
		 */
		public void forfeitTurn() {
			// This adds a turn with no action and the same board, which only flips the parity for
			// the next player. No rule check is made.
			turns.Add(new Turn(turns.Count, lastTurn().board.copy()));
		}

		/**
		 * Retrieve the current player. White, Black, or Blue for setting up the board.
		 */
		public Color getCurrentPlayer() {
			if (this.turns.Count == 1) {
				return Color.Blue;
			} else if (this.turns.Count % 2 == 0) {
				return Color.Black;
			} else {
			    return Color.White;
			}
		}

		/**
		 * Retrieve the last player to play of White, Black, or Blue for setting up the board.
		 */
		public Color getLastPlayer()
        {
            int last = this.turns.Count - 1;
            // Index 0 is the starting board and index 1 is Blue's placement, so both report Blue.
            // For example, a count of 3 gives last 2, which is Black.
            if (last <= 1)
            {
                return Color.Blue;
            }
            else if (last % 2 == 0)
            {
                return Color.Black;
            }
            else
            {
                return Color.White;
            }
        }

		/**
		 * Get all buildings that are still placable. Depending on whether the rules are active, only the buildings of the current player.
		 *
		 * The color of the buildings in this list are not changed; blue cathedral could theoretically be placed during normal gameplay too.
		 */
		public List<Building> getPlacableBuildings() {
			if (this.ignoreRules) {
				return getAllBuildings();
			} else {
				return getPlacableBuildings(getCurrentPlayer());
			}
		}

		public List<Building> getPlacableBuildings(Color player)
		{
            List<Building> list = new List<Building>();
			foreach (KeyValuePair<Building, int> entry in lastTurn().board.freeBuildings) {
				// Buildings with no copies left are skipped.
				if (entry.Value > 0 && entry.Key.color == player) {
					list.Add(entry.Key);
				}
			}
			return list;
		}

		public List<Building> getAllBuildings() {
			List<Building> list = new List<Building>();
			// Unlike the filtered overload, this also lists buildings whose count has reached
			// zero.
			foreach (var entry in lastTurn().board.freeBuildings) {
				list.Add(entry.Key);
			}
			return list;
		}

		/**
		 * Retrieve the current board.
		 */
		public Board getBoard() {
			return this.lastTurn().board;
		}

		/**
		 * Get the current score.
		 */
		public Dictionary<Color, int> score() {
			return lastTurn().score();
		}



		public override string ToString() {
			return "Turn: " + (this.turns.Count) + (this.ignoreRules ? " (Rules ignored)\n" : "\n") + lastTurn()?.ToString();
		}

		public string TheBoard() {
			return this.getBoard().TheBoard();
		}
	}
}
