/*
 * Records one step of a game: its number, the board after it, and the placement that produced it.
 * The action is null for turns made with the two-argument constructor, such as the starting turn
 * and forfeits.
 */
using System.Collections.Generic;

namespace cathedral {
	/**
	 * A turn contains information about the turn number, action performed and the resulting board afterwards
	 */
	public class Turn {
		public int turnNumber { get; }
		public Board board { get; }
		public Placement action {get; }

		public Turn(int turnNumber, Board board, Placement action) {
			this.turnNumber = turnNumber;
			this.board = board;
			this.action = action;
		}

		public Turn(int turnNumber, Board board) {
			this.turnNumber = turnNumber;
			this.board = board;
			this.action = null;
		}

		public Turn copy() {
			// Copies the board but shares the Placement, whose properties are read-only.
			return new Turn(this.turnNumber, this.board.copy(), this.action);
		}

		public Dictionary<Color, int> score() {
			return board.score();
		}

		public override string ToString() {
			return "Turn: " + turnNumber + " Action: " + action + "\nScore: B " + score()[Color.Black] + " | " + score()[Color.White] + " W" + "\n" + board;
		}
	}
}
