using System.Collections.Generic;

namespace cathedral {
	/**
	 * Building constructs represent an actual building with certain colors as a form.
	 */
	public class Building {
		/**
		 * NOTE: Only create new buildings between ids 1 and 23, because a new game is prefilled with ids 1-23.
		 */
		private static Dictionary<int, Building> _BUILDINGS;
		/// <summary>
		/// The table is filled on the first call. Ids outside 1..23 make the dictionary indexer
		/// throw KeyNotFoundException.
		/// </summary>
		public static Building GetBuilding(int id) {
			if (_BUILDINGS == null) { // Initialize game with 22 predefined buildings + blue player, as these are the numbers officially.
				_BUILDINGS = new Dictionary<int, Building>();

				// Forms are cell offsets from the anchor cell (0,0), which every form here
				// includes. Game() hands out ids 1-3 and 12-14 twice and the rest once.
				_BUILDINGS.Add(1, new Building(1, "Tavern", Color.Black, Turnable.No, new int[][] {
					new int[] {0, 0}
				}));
				_BUILDINGS.Add(2, new Building(2, "Stable", Color.Black, Turnable.Half, new int[][] {
					new int[] {0, 0},
					new int[] {1, 0}
				}));
				_BUILDINGS.Add(3, new Building(3, "Inn", Color.Black, Turnable.Full, new int[][] {
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(4, new Building(4, "Bridge", Color.Black, Turnable.Half, new int[][] {
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1}
				}));
				_BUILDINGS.Add(5, new Building(5, "Manor", Color.Black, Turnable.Full, new int[][] {
					new int[] {-1, 0},
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {0, 1}
				}));
				_BUILDINGS.Add(6, new Building(6, "Square", Color.Black, Turnable.No, new int[][] {
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				// The Black and White Abbey forms are mirror images of each other, and so are the
				// Academies. Turning cannot turn one into the other, so each colour keeps its own
				// shape.
				_BUILDINGS.Add(7, new Building(7, "Abbey", Color.Black, Turnable.Half, new int[][] {
					new int[] {-1, 0},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(8, new Building(8, "Infirmary", Color.Black, Turnable.No, new int[][] {
					new int[] {-1, 0},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1,0}
				}));
				_BUILDINGS.Add(9, new Building(9, "Castle", Color.Black, Turnable.Full, new int[][] {
					new int[] {-1, 0},
					new int[] {-1, 1},
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(10, new Building(10, "Tower", Color.Black, Turnable.Full, new int[][] {
					new int[] {-1, -1},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(11, new Building(11, "Academy", Color.Black, Turnable.Full, new int[][] {
					new int[] {-1, 0},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, -1}
				}));
				_BUILDINGS.Add(12, new Building(12, "Tavern", Color.White, Turnable.No, new int[][] {
					new int[] {0, 0}
				}));
				_BUILDINGS.Add(13, new Building(13, "Stable", Color.White, Turnable.Half, new int[][] {
					new int[] {0, 0},
					new int[] {1, 0}
				}));
				_BUILDINGS.Add(14, new Building(14, "Inn", Color.White, Turnable.Full, new int[][] {
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(15, new Building(15, "Bridge", Color.White, Turnable.Half, new int[][] {
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1}
				}));
				_BUILDINGS.Add(16, new Building(16, "Manor", Color.White, Turnable.Full, new int[][] {
					new int[] {-1, 0},
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {0, 1}
				}));
				_BUILDINGS.Add(17, new Building(17, "Square", Color.White, Turnable.No, new int[][] {
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(18, new Building(18, "Abbey", Color.White, Turnable.Half, new int[][] {
					new int[] {-1, 1},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, 0}
				}));
				_BUILDINGS.Add(19, new Building(19, "Infirmary", Color.White, Turnable.No, new int[][] {
					new int[] {-1, 0},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, 0}
				}));
				_BUILDINGS.Add(20, new Building(20, "Castle", Color.White, Turnable.Full, new int[][] {
					new int[] {-1, 0},
					new int[] {-1, 1},
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(21, new Building(21, "Tower", Color.White, Turnable.Full, new int[][] {
					new int[] {-1, -1},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {1, 0},
					new int[] {1, 1}
				}));
				_BUILDINGS.Add(22, new Building(22, "Academy", Color.White, Turnable.Full, new int[][] {
					new int[] {-1, -1},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {1, 0}
				}));
				_BUILDINGS.Add(23, new Building(23, "Cathedral", Color.Blue, Turnable.Full, new int[][] {
					new int[] {-1, 0},
					new int[] {0, -1},
					new int[] {0, 0},
					new int[] {0, 1},
					new int[] {0, 2},
					new int[] {1, 0},
				}));
			}

			return _BUILDINGS[id];
		}
		public int id { get; }
		public string name { get; }
		public Color color { get; }
		public Turnable turnable { get; }

		private readonly List<Position> _form;
		/// <summary>
		/// Corners are the edge-adjacent cells around the form; the silhouette adds the diagonal
		/// cells. Form cells are removed from both sets.
		/// </summary>
		private readonly HashSet<Position> _corners;
		private readonly HashSet<Position> _silhouette;
		/// <summary>
		/// Per-direction caches. The returned lists are the cached instances, so a caller that
		/// mutates one changes every later result for that direction.
		/// </summary>
		private readonly Dictionary<Direction, List<Position>> _turnedForm = new Dictionary<Direction, List<Position>>();
		private readonly Dictionary<Direction, List<Position>> _turnedCorners = new Dictionary<Direction, List<Position>>();
		private readonly Dictionary<Direction, List<Position>> _turnedSilhouette = new Dictionary<Direction, List<Position>>();

		private Building(int id, string name, Color color, Turnable turnable, params int[][] form) {
			this.id = id;
			this.name = name;
			this.color = color;
			this.turnable = turnable;

			this._form = new List<Position>();
			this._corners = new HashSet<Position>();

			this._silhouette = new HashSet<Position>();
			// Form cells are removed from the neighbour sets only after the loop. A neighbour of
			// one cell may be a later cell of the same form.
			foreach (var p in form) {
				this._form.Add(new Position(p[0], p[1]));
				this._corners.Add(new Position(p[0] + 1, p[1]));
				this._corners.Add(new Position(p[0] - 1, p[1]));
				this._corners.Add(new Position(p[0], p[1] + 1));
				this._corners.Add(new Position(p[0], p[1] - 1));

				this._silhouette.Add(new Position(p[0] + 1, p[1]));
				this._silhouette.Add(new Position(p[0] - 1, p[1]));
				this._silhouette.Add(new Position(p[0], p[1] + 1));
				this._silhouette.Add(new Position(p[0], p[1] - 1));
				this._silhouette.Add(new Position(p[0] + 1, p[1] + 1));
				this._silhouette.Add(new Position(p[0] - 1, p[1] + 1));
				this._silhouette.Add(new Position(p[0] + 1, p[1] - 1));
				this._silhouette.Add(new Position(p[0] - 1, p[1] - 1));
			}

			// Example, Stable (0,0),(1,0): its corners are (-1,0),(2,0),(0,±1),(1,±1), which is
			// six cells. Its silhouette is those six plus the four cells at x=-1 and x=2 with
			// y=±1.
			this._corners.RemoveWhere(position => this._form.Contains(position));
			this._silhouette.RemoveWhere(position => this._form.Contains(position));
		}

		/**
		 * Retrieve the building form in a certain direction. This is cached and preloaded per direction.
		 * Conflicts between multiple threads are unlikely to happen, and might just lead to a recalculation.
		 *
		 * @param direction The direction in which the building form should be retrieved.
		 */
		public List<Position> turn(Direction direction) {
			if (!_turnedForm.ContainsKey(direction)) {
				_turnedForm[direction] = Turn(direction, _form);
			}
			return _turnedForm[direction];
		}
		/**
		 * Retrieve the building's corners in a certain direction. This is cached and preloaded per direction.
		 * Conflicts between multiple threads are unlikely to happen, and might just lead to a recalculation.
		 *
		 * @param direction The direction in which the building form should be retrieved.
		 */
		public List<Position> Corners(Direction direction) {
			if (!_turnedCorners.ContainsKey(direction)) {
				_turnedCorners[direction] = Turn(direction, _corners);
			}
			return _turnedCorners[direction];
		}
		/**
		 * Retrieve the building's silhouette in a certain direction. This is cached and preloaded per direction.
		 * Conflicts between multiple threads are unlikely to happen, and might just lead to a recalculation.
		 *
		 * @param direction The direction in which the building form should be retrieved.
		 */
		public List<Position> Silhouette(Direction direction) {
			if (!_turnedSilhouette.ContainsKey(direction)) {
				_turnedSilhouette[direction] = Turn(direction, _silhouette);
			}
			return _turnedSilhouette[direction];
		}

		/**
 		 * Turn form of this building in a direction.
 		 *
 		 * List is always returned to force usage of cache.
 		 */
		private List<Position> Turn(Direction direction, IEnumerable<Position> list) {
			// Turnable.No returns an unrotated copy and never reaches the modulo below.
			if (this.turnable != Turnable.No) {
				List<Position> res = new List<Position>();

				foreach (Position p in list) {
					Position t = p;

					// The quarter-turn count is the direction's value modulo the turnable value,
					// so pieces with a shorter rotation period reuse fewer orientations.
					for (int n = 0; n < (int) direction % (int) this.turnable; n++) {
						// One quarter turn maps (x,y) to (-y,x). For example (1,0) becomes (0,1),
						// then (-1,0).
						t = new Position(-t.y, t.x);
					}

					res.Add(t);
				}

				return res;
			}

			return new List<Position>(list);
		}

		/// <summary>
		/// The score is the number of cells: 1 for a Tavern, 6 for the Cathedral.
		/// </summary>
		public int score() {
			return _form.Count;
		}

		/// <summary>
		/// Equality uses id, name and colour only, matching GetHashCode, so buildings work as keys
		/// in freeBuildings.
		/// </summary>
		public override bool Equals(object obj) {
            return obj is Building building &&
                   id == building.id &&
                   name == building.name &&
                   color == building.color;
        }

        public override int GetHashCode() {
            return (id, name, color).GetHashCode();
        }

        public override string ToString() {
            return id + " (" + color + ") " + name;
        }

	    public string displayForm() {
		    string buildingAsString = "";
		    // The bounds start at 0, so the grid always spans the anchor cell.
		    int lowX = 0, highX = 0, lowY = 0, highY = 0;

		    _form.ForEach(p => {
		    	if (lowX > p.x) {
		    		lowX = p.x;
		    	}
				if (highX < p.x) {
					highX = p.x;
				}
				if (lowY > p.y) {
					lowY = p.y;
				}
				if (highY < p.y) {
					highY = p.y;
				}
		    });

		    // Rows are y and columns are x. Occupied cells print the colour's numeric value and
		    // empty cells print 0. For example, Stable gives one row of two cells.
		    int[,] formField = new int[highY - lowY + 1, highX - lowX + 1];
			_form.ForEach(p =>
				formField[p.y - lowY, p.x - lowX] = (int) this.color);

		    for (int y = 0; y < (highY - lowY + 1); y++) {
			    for (int x = 0; x < (highX - lowX + 1); x++) {
				    buildingAsString += formField[y, x] + " ";
			    }

			    buildingAsString += "\n";
		    }

		    return buildingAsString;
	    }
    }
}
