namespace cathedral {
	/**
	 * The direction of a placed building, in quarter turns.
	 */
	public enum Direction {
		_0 = 0,
		_90 = 1,
		_180 = 2,
		_270 = 3
	}
}
