namespace cathedral {
	/**
	 * How many distinct directions a building has: a direction counts modulo this value.
	 */
	public enum Turnable {
		No = 1,
		Half = 2,
		Full = 4
	}
}
