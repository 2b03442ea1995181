/*
 * Tests the AI turn and the possible-turn generator. The AI button starts a turn that is still
 * running after the click and keeps Deep View locked until it ends; in that test the turn places
 * the cathedral near the centre. When the AI has no possible turn, it forfeits. After a capture,
 * the generator must list exactly the placements the game accepts, in the same order as a
 * brute-force search over every placement.
 */
using System.Linq;
using cathedral;
using Example;
using ki.helper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Kivi.Tests.Ki
{
    /// <summary>The AI's turn from its button.</summary>
    public class AiTurnTest
    {
        [Fact]
        public void TheAiButtonPlacesAPieceTheChainAllowsAndLocksDeepViewMeanwhile()
        {
            var gameController = Program.Start();
            Program.ChooseFilter("GOOD_CATHEDRAL_PLACEMENT");
            var aiButton = GameObject.Find("AI Button").GetComponent<Button>();
            var deepView = GameObject.Find("Deep View Button").GetComponent<Button>();

            aiButton.onClick.Invoke();
            Assert.True(KiTurn.isRunning);
            Assert.False(deepView.interactable);
            aiButton.onClick.Invoke();
            // The second click comes while the turn is still running; the loop then waits, capped
            // at 100000, until the turn ends.
            Host.RunUntil(() => !KiTurn.isRunning, 100000);
            Host.RunFrames(2);

            Assert.True(deepView.interactable);
            var game = gameController.GetGame();
            Assert.Equal(2, game.turns.Count);
            var placement = game.lastTurn().action;
            Assert.Equal(23, placement.building.id);
            Assert.InRange(placement.position.x, 3, 6);
            Assert.InRange(placement.position.y, 3, 6);
            var cathedral = GameObject.Find("Buildings").transform.Find("Cathedral");
            Assert.True(cathedral.GetComponent<BuildingManager>().IsPlaced());
            // Board y grows downward while scene y grows upward, so the scene's y is negated: a
            // cathedral at (4, 5) sits at (4, -5, 0).
            Assert.Equal(new Vector3(placement.position.x, -placement.position.y, 0), cathedral.localPosition);
        }

        [Fact]
        public void WithNoPossibleTurnTheAiForfeits()
        {
            var gameController = Program.Start();
            foreach (var placement in Games.ToTheEnd)
            {
                Assert.True(gameController.takeTurn(Games.Placement(placement)));
            }
            Program.ChooseFilter("ON_FREE_TILE");

            Program.PressAiButton(gameController);

            // One press adds two turns, the last with no action, and leaves Black to move.
            Assert.Equal(Games.ToTheEnd.Length + 2, gameController.GetGame().turns.Count);
            Assert.Null(gameController.GetGame().lastTurn().action);
            Assert.Equal(cathedral.Color.Black, gameController.GetGame().getCurrentPlayer());
            Assert.False(KiTurn.isRunning);
            Assert.True(GameObject.Find("Deep View Button").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AfterItsOwnCaptureAPlayersPossibleTurnsAreThoseTheGameAccepts()
        {
            var game = FilterRulesTest.Play((6, 6, 23), (2, 1, 4), (0, 0, 12), (5, 0, 1), (9, 9, 12));
            // The turn list is built once before the capture; the final assertion calls the
            // generator again after the board has changed.
            PossibleTurns.getTurnsFor(game);
            Assert.True(game.takeTurn(new Placement(0, 2, Direction._0, Building.GetBuilding(2))));
            // Placing building 2 at (0, 2) captures the building 12 standing at x 0, so it is gone
            // from the placed buildings.
            Assert.DoesNotContain(game.getBoard().placedBuildings, p => p.building.id == 12 && p.position.x == 0);
            Assert.True(game.takeTurn(new Placement(8, 0, Direction._0, Building.GetBuilding(12))));

            // Every placement of every building Black can still place: 10 × 10 positions times as
            // many directions as its Turnable value, e.g. 400 candidates for a Full building.
            var all = game.getPlacableBuildings(cathedral.Color.Black).SelectMany(building =>
                from y in Enumerable.Range(0, 10) from x in Enumerable.Range(0, 10) from d in Enumerable.Range(0, (int)building.turnable)
                select new Placement(x, y, (Direction)d, building)).ToList();
            // Each candidate is tried on its own copy of the game, so an accepted one does not
            // change the board for the next.
            var accepted = all.Where(placement => game.copy().takeTurn(placement)).ToList();
            Assert.Contains(accepted, p => p.position.x == 0 && p.position.y == 0);
            // Sorting the generator's turns by their index in the brute-force list lets both lists
            // be compared element by element.
            Assert.Equal(accepted, PossibleTurns.getTurnsFor(game).Select(turn => turn.placement).OrderBy(all.IndexOf));
        }
    }
}
