/*
 * Backs one player's panel on the winner screen. It computes what share of that player's stored
 * turns were made by the AI, and shows whether the player won along with their unplaced buildings.
 */
using System;
using UnityEngine;

namespace WinnerScreen {
	/**
	 * Provide information about a specific color.
	 */
	public class ColorInfo: MonoBehaviour {
		[SerializeField]
		private WhoPlayed whoPlayed;

		[SerializeField]
		private DeepView.TurnStorage turnStorage;

		[SerializeField]
		private GameObject winner;

		[SerializeField]
		private LeftoverBuildings leftoverBuildings;

		[SerializeField]
		private GameController gameController;

		[SerializeField]
		private cathedral.Color player;

		public int score { get; set; }

		public int kiviPercent { get; set; }
		
		public void CalculatePlayerPercentage() {
			float kiviTurns = 0f;
			float allTurns = 0f;
			foreach (DeepView.TurnStorageItem turnItem in this.turnStorage.Memory.Values) {
				// Each stored game is credited to the player who made its last turn.
				if (turnItem.Game.getLastPlayer() == player)
				{
					allTurns += 1;
					if (turnItem.Ai)
					{
						kiviTurns += 1;
					}
					
				}
			}

			if (allTurns > 0f) {
				// The cast truncates: 1 AI turn out of 3 gives 33.
				kiviPercent = (int) (kiviTurns / allTurns * 100);
				this.whoPlayed.KiviPercentage(kiviTurns / allTurns);
			} else {
				// With no turns, the viewer gets 0 but kiviPercent keeps its previous value.
				this.whoPlayed.KiviPercentage(0);
			}
		}
		
		/**
		 * Let this color info show it won or not
		 */
		public void Winner(bool winner) {
			this.winner.SetActive(winner);
			this.leftoverBuildings.Build(gameController.GetGame(), player);
		}
	}
}
