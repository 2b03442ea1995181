/*
 * Fills the winner screen's scroll list with one viewer for each unplaced copy of a player's
 * buildings. It clears old entries first and then adds the new ones in random order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cathedral;
using UnityEngine;
using UnityEngine.UI;
using Color = cathedral.Color;
using Random = System.Random;

namespace WinnerScreen {
	/**
	 * Buildings that were not taken on the board.
	 */
	public class LeftoverBuildings: MonoBehaviour {
		[SerializeField]
		private ScrollRect buildingList;

		[SerializeField]
		private GameObject buildingViewer;

		/**
		* Build a list of buildings that were not used.
		*/
		public void Build(Game game, Color player) {
			Console.WriteLine("Hey " + player);
			var buildingsToInspect = new List<Building>();
			// Only buildings of this color with a count above zero are returned. Each is added
			// once per remaining copy, so a Tavern with 2 left appears twice.
			foreach (Building building in game.getPlacableBuildings(player)) {
				Console.WriteLine(building.name);
				for (int n = 0; n < game.getBoard().freeBuildings[building]; n++) {

					Console.WriteLine(building.name);
					buildingsToInspect.Add(building);
				}
			}

			// Cleanup buildings that were already added.
			foreach (Transform view in buildingList.content) {
				// Unity defers Destroy until the end of the frame, so old views stay in the list
				// until then.
				Destroy(view.gameObject);
			}

			foreach (var building in buildingsToInspect.Shuffle()) {
				Console.WriteLine(building.name);
				// Each coroutine runs up to its first yield right away, so every viewer is
				// instantiated in this loop, and the buildings are set on the next frame.
				StartCoroutine(AddBuilding(building, buildingList.content));
			}

		}

		/**
		 * Delayed show this building.
		 */
		private IEnumerator AddBuilding(Building building, Transform list) {
			GameObject viewObject = Instantiate(buildingViewer, list);
			BuildingViewer viewer = viewObject.GetComponent<BuildingViewer>();
			yield return 0;
			viewer.SetBuilding(building, true);
			yield return 0;
		}
	}

	static class ListExtension
	{
		private static System.Random rng = new System.Random();

		/// <summary>
		/// A Fisher–Yates shuffle done in place: for a list of 3, index 2 swaps with a random index
		/// from 0 to 2, then index 1 swaps with 0 or 1.
		/// </summary>
		public static IList<T> Shuffle<T>(this IList<T> list)
		{
			int n = list.Count;
			while (n > 1) {
				n--;
				var k = rng.Next(n + 1);
				var value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
			return list;
		}
	}
}
