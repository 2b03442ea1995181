namespace cathedral {
	/**
	 * A position is a coordinate in the current building being placed, or on the game.board.
	 *
	 * The x and y can be negative, and relatively positioned on the form,
	 * or anywhere on the board (0 .. 9 for both).
	 */
	public class Position {
		/**
		 * The minimum x position for a viable position.
		 */
		private const int _minX = 0;

		/**
		 * The maximum x position for a viable position.
		 */
		private const int _maxX = 9;

		/**
		 * The minimum y position for a viable position.
		 */
		private const int _minY = 0;

		/**
		 * The maximum y position for a viable position.
		 */
		private const int _maxY = 9;

		/**
		 * The x-axis position from left (0) to right (1).
		 */
		public int x { get; }

		/**
		 * The y-axis position from top (0) to down (1).
		 */
		public int y { get; }

		/**
		 * If the position is an actual position on the 10x10 board.
		 *
		 * May be unviable when the position is used in the position of pieces, which might be one in the negatives or hight than the maximum size.
		 */
		public bool Viable { get; }

		/**
		 * Create a position with explicit coordinates for x and y.
		 *
		 * @param x The x to use. Might still be out of bounds and calculate incorrectly on boards.
		 * @param y The y to use. Might still be out of bounds and calculate incorrectly on boards.
		 */
		public Position(int x, int y) {
			this.x = x;
			this.y = y;
			// Viable is fixed at construction, and both bounds are inclusive, which gives a 10x10
			// board. For example, (9,9) is viable while (10,9) and (-1,0) are not.
			this.Viable = (x >= _minX && x <= _maxX && y >= _minY && y <= _maxY);
		}

        /// <summary>
        /// Value equality, so equal coordinates collapse in the HashSets Building keeps.
        /// </summary>
        public override bool Equals(object obj) {
            return obj is Position position &&
                   this.x == position.x &&
                   this.y == position.y;
        }

        public override int GetHashCode() {
            return (this.x, this.y).GetHashCode();
        }

        public override string ToString() {
            return "(" + this.x + "/" + this.y + ")";
        }

		/**
		 * Add the x and y position together to provide a new position.
		 *
		 * Cannot use addition of x,y components immediately due to operator reservation by .NET (immutable).
		 */
		public static Position operator +(Position a, Position b) {
			// Each result is a new Position with Viable recomputed. For example, (9,9) + (1,0)
			// gives (10,9), which is not viable.
			return new Position(a.x + b.x, a.y + b.y);
		}

		/**
		 * Substract the x and y position together to provide a new position.
		 *
		 * Cannot use addition of x,y components immediately due to operator reservation by .NET (immutable).
		 */
		public static Position operator -(Position a, Position b) {
			return new Position(a.x - b.x, a.y - b.y);
		}
	}
}
