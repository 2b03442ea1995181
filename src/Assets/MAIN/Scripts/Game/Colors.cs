namespace cathedral {
	/**
	 * Utility class for color-dependent actions
	 */
	public static class Colors {
		/**
		 * Retrieve the region color for a certain building color.
		 */
		public static Color getOwned(this Color color) {
			// Only Black and White own regions; every other colour maps to None.
			switch (color) {
				case Color.Black:
					return Color.Black_Owned;
				case Color.White:
					return Color.White_Owned;
				default:
					return Color.None;
			}
		}

		/**
		 * Retrieve the opposing color for a certain color.
		 */
		public static Color getOpponent(Color color) {
			// Blue, None and the owned colours have no opponent and give None.
			switch (color) {
				case Color.Black:
					return Color.White;
				case Color.White:
					return Color.Black;
				default:
					return Color.None;
			}
		}
	}
}
