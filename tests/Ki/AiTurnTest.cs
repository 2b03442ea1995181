using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Kivi.Tests.Ki
{
    /// <summary>The AI's turn from its button (job 4).</summary>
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

            Assert.Equal(Games.ToTheEnd.Length + 2, gameController.GetGame().turns.Count);
            Assert.Null(gameController.GetGame().lastTurn().action);
            Assert.Equal(cathedral.Color.Black, gameController.GetGame().getCurrentPlayer());
            Assert.False(KiTurn.isRunning);
        }
    }
}
