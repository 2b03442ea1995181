using System.Collections.Generic;
using System.Linq;



namespace cathedral {

	/**
	 * A cathedral game has 10x10 board.
	 */
	public class Board {
		/**
		 * The width and height of the board.
		 */
		private const int BOARD_SIZE = 10;

		/**
		 * A set of buildings that are yet to be placed on this board.
		 */
		public Dictionary<Building, int> freeBuildings { get; } = new Dictionary<Building, int>();

		/**
		 * A set of placed buildings on this board.
		 */
		public List<Placement> placedBuildings { get; } = new List<Placement>();

		/**
		 * The configuration of the board in the form of colors.
		 */
		public Color[,] board { get; } = new Color[BOARD_SIZE, BOARD_SIZE];

		/**
		 * Whether the regions on this board were built yet. Must be checked before calculating regions.
		 */
		private bool regionsBuild = false;

		/**
		 * The sizes of the regions for the different colors. Must be checked before calculating regions are calculated.
		 */
		private Dictionary<Color, int> regionSizes = null;
		/// <summary>
		/// Placement count when _representationBoard was last built; GetRepresentation rebuilds
		/// when the live count differs or the array was cleared.
		/// </summary>
		private int _numberOfPlacements = 0;
		private int[] _representationBoard = null;

		/**
		 * Construct a default board using a set of buildings that are free to be placed.
		 */
		public Board(Dictionary<Building, int> freeBuildings) {
			// Entries are copied into this board's own dictionary, so count changes here never
			// reach the caller's dictionary; the Building keys are shared.
			foreach (KeyValuePair<Building, int> b in freeBuildings) {
				this.freeBuildings.Add(b.Key, b.Value);
			}

			// Every cell starts as Color.None, the one color colorIsCompatible accepts for any
			// building.
			for (var y = 0; y < BOARD_SIZE; y++) {
				for (var x = 0; x < BOARD_SIZE; x++) {
					this.board[y, x] = Color.None;
				}
			}
		}

		/**
		 * Make a copy of the entire board form (placed and free buildings, and board).
		 */
		public Board copy() {
			// The copy gets its own counts, list and grid, but the list holds the same Placement
			// objects, and its region caches start unset.
			Board b = new Board(this.freeBuildings);
			b.placedBuildings.AddRange(placedBuildings);
			// Array.Copy treats the 10x10 grid as 100 consecutive cells, so this copies the whole
			// board.
			System.Array.Copy(board, b.board, BOARD_SIZE * BOARD_SIZE);
			return b;
		}

		/**
		 * Place a building on this board. The building must be free (still in freeBuildings) and placable.
		 *
		 * @param placement The placement to perform on this board.
		 * @param fast Set to true to skip intermediate validation steps. Only use this if you are sure that the new regions are large enough.
		 *
		 * @return True if the building was placed.
		 */
		public bool placeBuilding(Placement placement, bool fast = false) {
			int number = 0;
			// TryGetValue leaves number at 0 for an unknown building; zero or less means none is
			// left to place.
			if (!this.freeBuildings.TryGetValue(placement.building, out number)
				|| number <= 0) {
				return false;
			}

			// All cells are checked before anything changes, so a rejected placement leaves board,
			// counts and caches untouched.
			if (isNotPlaceable(placement)) {
				return false;
			}

			placeColor(placement.building.turn(placement.direction), placement.building.color, placement.position.x, placement.position.y);
			this.freeBuildings[placement.building] = number - 1;
			placedBuildings.Add(placement);
			// Every cached result depends on the grid, so all three are reset after each
			// placement.
			this.regionsBuild = false;
			this.regionSizes = null;
			this._representationBoard = null;
			// With fast set, regions are computed later by regionSize, which may then remove
			// enclosed buildings and recolor cells.
			if (!fast) {
				this.buildRegions();
			}
			return true;
		}

		/**
		 * Calculate the score for this board for the two players.
		 *
		 * Ignores that some buildings must be placed on arable land and might not fit into the claimed area.
		 */
		public Dictionary<Color, int> score() {
			// Only unplaced buildings count. Example: two unplaced White buildings whose score()
			// is 3 add 6 to White. Other colors are skipped.
			Dictionary<Color, int> x = new Dictionary<Color, int>();
			x.Add(Color.Black, 0);
			x.Add(Color.White, 0);

			foreach (var building in this.freeBuildings) {
				if (x.ContainsKey(building.Key.color)) {
					x[building.Key.color] += building.Key.score() * building.Value;
				}
			}

			return x;
		}

		/**
		 * Calcualte the amount of arable land claimed by each color.
		 */
		public int getClaimedArea(Color player) {
			return regionSize(player);
		}
		public Color GetColorOfPosition(Position position) {
			return this.GetColorOfPosition(position.x, position.y);
		}
		public Color GetColorOfPosition(int x, int y) {
			return board[y, x];
		}

		/**
		 * Calculate the size of the region for one color.
		 */
		public int regionSize(Color player) {
			// A null map means the grid changed since the last count; the result is then reused
			// until the next placement.
			if (regionSizes == null) {
				if (placedBuildings.Count > 0)
					buildRegions(placedBuildings.Last());
				this.regionSizes = new Dictionary<Color, int>();

				int black = 0;
				int white = 0;
				for (int y = 0; y <= 9; y++) {
					for (int x = 0; x <= 9; x++) {
						switch (board[x, y]) {
							case Color.Black_Owned:
								black++;
								break;
							case Color.White_Owned:
								white++;
								break;
						}
					}
				}

				this.regionSizes[Color.Black] = black;
				this.regionSizes[Color.White] = white;
				// Blue gets an entry so asking for it returns 0; any other missing color makes the
				// indexer throw KeyNotFoundException.
				this.regionSizes[Color.Blue] = 0;
			}

			return regionSizes[player];
		}

		/**
		 * NumberOfPlacementsByColor calculates the number of buildings placed from a chosen color
		 */
		public int NumberOfPlacementsByColor(Color color) {
			return placedBuildings.FindAll(placement => placement.building.color == color).Count;
		}

		/**
		 * Calculate the regions from the last visited building (which was placed latest)
		 */
		public void buildRegions(Placement placement) {
			// Forwards to the cached computation; repeated calls do nothing until the grid changes
			// again.
			buildRegions();
		}

		/**
		 * Calculate the regions that each player has.
		 */
		private void buildRegions() {
			if (this.regionsBuild) {
				return;
			}
			// Set before the early return below, so boards with fewer than three placements are
			// also marked as built.
			this.regionsBuild = true;

			// A region needs at least 3 squares. So two buildings.
			if (this.placedBuildings.Count < 3) {
				return;
			}

			// Algorithm from https://en.wikipedia.org/wiki/Connected-component_labeling

			// Representation of the board, but each square in the cell is either a 1 if the color needs to be checked, or 0 when the color of this cell is opponent.
			foreach (Color player in new Color[] {Color.White, Color.Black}) {
				// 0 marks the player's own cells, which act as walls; 1 marks cells not yet in any
				// region.
				int[,] field = new int[BOARD_SIZE, BOARD_SIZE];
				for (int y = 0; y < BOARD_SIZE; y++) {
					for (int x = 0; x < BOARD_SIZE; x++) {
						field[y, x] = board[y, x] == player ? 0 : 1;
					}
				}

				// Calculate all regions on the field until there are no cells left.
				for (int n = 0; n < BOARD_SIZE * BOARD_SIZE; n++) {
					// Row-major walk: n = 37 gives x = 7, y = 3.
					int xn = n % BOARD_SIZE, yn = n / BOARD_SIZE;

					// Only continue if this cell is 1, meaning that this cell is still not part of a visited region.
					if (field[yn, xn] == 1) {
					    // Breadth-first flood fill over all eight neighbours, diagonals included.
					    Queue<Position> todo = new Queue<Position>();
						todo.Enqueue(new Position(xn, yn));

						// Mark as visited.
						field[yn, xn] = 0;

						HashSet<Position> region = new HashSet<Position>();
						while (todo.Count > 0) {
							Position p = todo.Dequeue();
							region.Add(p);

							// Use square iteration as we can only have max 3 neighbours horizontally or vertically.
							// Any buildings on the other color will be recognized.
							int indexStart = -1;
							// The x range shrinks when a neighbour falls off the board and stays
							// shrunk for the remaining rows of this cell. Example: at p.x = 0 the
							// first row tries xx = -1, so indexStart becomes 0 for the next rows.
							int indexEnd = 2;
							for (int yy = -1; yy < 2; yy++) {
								int y = p.y + yy;
								if (y >= 0 && y <= 9) {
									// xx has some conditions depending on whether we are at the border.
									for (int xx = indexStart; xx < indexEnd; xx++) {
									    if (xx == 0 && yy == 0) {
											// Skip if it is the middle, we already know that is 1.
									        continue;
									    }

										int x = p.x + xx;
										if (x < 0) {
											// Move the set for the next iteration to not have a negative x index.
											indexStart++;
										} else if (x > 9) {
											// Move the set backwards for the next iteration to not have a too great x index.
											indexEnd--;
										} else if (field[y, x] == 1) {
											todo.Enqueue(new Position(x, y));
											// Cells are marked when queued, not when dequeued, so
											// each cell enters the queue at most once.
											field[y, x] = 0;
										}
									}
								}
							}
						}

						// Recalculate whether this is a valid region. It might not be valid, since previous buildings could have been removed.
						// Because we build regions in the correct order (the closest buildings first), we have to only recheck if it was likely a valid region before.
						// Since asking for building may be slow, we use this rough calculation to work on it.
						List<Placement> buildingsInThisRegion = new List<Placement>();
						// Only each opposing placement's anchor position is tested, and the scan
						// stops once two are found.
						foreach (var buildingPlacement in placedBuildings) {
							if (buildingPlacement.building.color != player && region.Contains(new Position(buildingPlacement.position.x, buildingPlacement.position.y))) {
								buildingsInThisRegion.Add(buildingPlacement);
							}
							if (buildingsInThisRegion.Count > 1) {
								break;
							}
						}

						// Less than two is bad
						if (buildingsInThisRegion.Count < 2) {
							// Remove buildings
							foreach (Placement placement in buildingsInThisRegion) {
								// The building returns to the free counts; its cells in the region
								// are overwritten by the recoloring below.
								placedBuildings.Remove(placement);
								freeBuildings[placement.building]++;
							}

							// Recolor positions
							foreach (Position position in region) {
								board[position.y, position.x] = cathedral.Colors.getOwned(player);
							}
						}
					}
				}
			}
		}
		/**
		 * Removes a building from this board.
		 *
		 *  @param placement The placement to remove from this board.
		 */
		private void removePlacement(Placement placement) {
			placedBuildings.Remove(placement);
			// The building must already be a key in freeBuildings, or the indexer throws
			// KeyNotFoundException.
			freeBuildings[placement.building] += 1;
			placeColor(placement.building.turn(placement.direction), Color.None, placement.position.x, placement.position.y);
		}

		/**
		 * Update colors of the positions in a form, all shifted by the x and y.
		 *
		 * @param form The form that determines the colored cells to update.
		 * @param color The color to color all those cells to.
		 * @param x Offset in the board along the x-axis.
		 * @param y Offset in the board along the y-axis.
		 */
		private void placeColor(List<Position> form, Color color, int x, int y) {
			foreach (Position p in form) {
				// No bounds check here; callers must run isNotPlaceable first or an off-board cell
				// throws IndexOutOfRangeException.
				board[p.y + y, p.x + x] = color;
			}
		}

		/**
		 * Verify that a placement can be placed on this board.
		 *
		 * @param placement The placement that an attempt has been made of.
		 */
		private bool isNotPlaceable(Placement placement) {
			foreach (Position p in placement.building.turn(placement.direction)) {
				int x = p.x + placement.position.x;
				int y = p.y + placement.position.y;

				// The || short-circuits, so the grid is only indexed once both coordinates are in
				// range.
				if (outOfBounds(x) || outOfBounds(y) || !colorIsCompatible(board[y, x], placement.building.color)) {
					return true;
				}
			}

			return false;
		}

		private bool outOfBounds(int number) {
			return number < 0 || number >= BOARD_SIZE;
		}

		/**
		 * Check if a building with a certain color can be placed on a position owned by a certain color.
		 *
		 * @param onPosition The color on a certain position in the board form.
		 * @param toPlace The color of the building to place there.
		 */
		private bool colorIsCompatible(Color onPosition, Color toPlace) {
			// Empty cells accept any building; an owned cell accepts only a building of the owning
			// color.
			return (onPosition == Color.None)
				|| (onPosition == Color.Black_Owned && toPlace == Color.Black)
				|| (onPosition == Color.White_Owned && toPlace == Color.White);
		}

		public override bool Equals(object obj) {
            // Free buildings compare as unordered key/count pairs, placements in order, the grid
            // cell by cell.
            return obj is Board board &&
                freeBuildings.Count == board.freeBuildings.Count && !freeBuildings.Except(board.freeBuildings).Any() &&
                placedBuildings.SequenceEqual(board.placedBuildings) &&
                this.board.Cast<Color>().SequenceEqual(board.board.Cast<Color>());
        }

        public override int GetHashCode() {
            // Equal boards share the free count and ordered placements, so they hash alike.
            // Overflow wraps in the default unchecked context.
            return placedBuildings.Aggregate(freeBuildings.Count, (hash, placement) => hash * 31 + placement.GetHashCode());
        }

        public override string ToString() {
            var x = "";
            foreach (var building in freeBuildings) {
                x += building.Key + ": " + building.Value + "\n";
            }

            x += "\n";
            foreach (var building in placedBuildings) {
                x += building + "\n";
            }
            x += "\n";

            for (int y = 0; y < BOARD_SIZE; y++) {
                for (int i = 0; i < BOARD_SIZE; i++) {
                    x += (int) this.board[y, i] + " ";
                }

                x += "\n";
            }

            return x;
        }

        public int[] GetRepresentation() {
            // The count check catches removals made by buildRegions, which change the list without
            // clearing this array.
            if (this._numberOfPlacements != this.placedBuildings.Count || this._representationBoard == null) {
                this._representationBoard = new int[BOARD_SIZE * BOARD_SIZE];

                for (var x = 0; x < BOARD_SIZE; x++) {
	                for (var y = 0; y < BOARD_SIZE; y++) {
		                this._representationBoard[x * BOARD_SIZE + y] = 0;
	                }
                }

                foreach (var placement in this.placedBuildings) {
                    foreach (var building in placement.building.turn(placement.direction)) {
                        // Row-major index: x = 3, y = 2 lands at 2 * 10 + 3 = 23. Stores the
                        // building id; 0 stays for empty cells.
                        this._representationBoard[(building.y + placement.position.y) * BOARD_SIZE + (building.x + placement.position.x)] = placement.building.id;
                    }
                }

                this._numberOfPlacements = this.placedBuildings.Count;
            }

            return this._representationBoard;
        }

        public string TheBoard() {
	        var x = "";
			int[] board = this.GetRepresentation();
	        for (int p = 0; p < board.Length; p++) {
		        if (p % BOARD_SIZE == 0) {
			        x += "\n";
		        }

		        if (board[p] == 0) {
			        x += "  ";
		        } else {
			        // Each cell is two characters wide: id 1 prints as "AA"; empty cells print two
			        // spaces.
			        x += System.Convert.ToChar(64 + board[p]);
			        x += System.Convert.ToChar(64 + board[p]);
		        }
	        }

	        return x;
        }
	}
}
