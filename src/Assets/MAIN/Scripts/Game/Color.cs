namespace cathedral {
	/**
	 * The color of a building or of a position on the board; the owned colors mark claimed regions.
	 */
	public enum Color {
		None,
		Blue,
		Black,
		Black_Owned,
		White,
		White_Owned
	}
}
