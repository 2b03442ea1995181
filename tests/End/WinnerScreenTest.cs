/*
 * Replays recorded games from Games through the controller and checks the winner screen at their
 * end: the winner's key and text, each side's leftover buildings, Kivi's share, the draw case and
 * the win sound. Two tests cover the memory behind DoIKnowIt. A game played to its end is later
 * played back from its second position. A position the filter has never seen leaves every turn in
 * and keeps none.
 */
using System.Linq;
using System.Threading;
using cathedral;
using Example;
using UnityEngine;
using Xunit;

namespace Kivi.Tests.End
{
    /// <summary>The end of the game, the winner screen and Kivi's memory.</summary>
    public class WinnerScreenTest
    {
        /// <summary>
        /// Every placement must be accepted, and two frames run after each before the next is
        /// placed.
        /// </summary>
        private static GameController Replay((int x, int y, int id, Direction direction)[] placements)
        {
            var gameController = Program.Start();
            foreach (var placement in placements)
            {
                Assert.True(gameController.takeTurn(Games.Placement(placement)));
                Host.RunFrames(2);
            }
            return gameController;
        }

        private static Transform Screen() => GameObject.Find("Winner Screen").transform.Find("Winner Frame");

        private static int Leftovers(string color) => Screen().Find(color + " Info/Leftover Buildings/Content").childCount;

        /// <summary>
        /// Reads the localization key, so the winner check does not depend on the language.
        /// </summary>
        private static string Winner() => Screen().Find("Winner Text").GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableEntryReference;

        [Fact]
        public void AGamePlayedToItsEndShowsTheWinnerAndTheLeftoversAndIsRemembered()
        {
            var gameController = Replay(Games.ToTheEnd);
            // All recorded placements are in but the screen is still hidden; the two AI presses
            // below end the game.
            Assert.False(Screen().gameObject.activeSelf);

            Program.ChooseFilter("HIGHEST_BUILDING_SCORE");
            Program.PressAiButton(gameController);
            Program.PressAiButton(gameController);
            Host.RunFrames(2);

            Assert.True(Screen().gameObject.activeSelf);
            Assert.Equal("WINNER_BLACK", Winner());
            Assert.Equal("Black wins!", Screen().Find("Winner Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.True(Screen().Find("Black Info/Winner").gameObject.activeSelf);
            Assert.False(Screen().Find("White Info/Winner").gameObject.activeSelf);
            Assert.Equal(0, Leftovers("Black"));
            // White's leftovers are the sum of the counts of White's buildings still free on the
            // board, which must match the children listed under White.
            var white = gameController.GetGame().getBoard().freeBuildings.Where(p => p.Key.color == cathedral.Color.White).Sum(p => p.Value);
            Assert.Equal(white, Leftovers("White"));
            Assert.Equal(7, Screen().Find("White Info").GetComponent<WinnerScreen.ColorInfo>().kiviPercent);
            Assert.Contains("cathe-win", GameObject.Find("Audio").GetComponent<AudioSource>().played.Select(c => c.name));
        }

        [Fact]
        public void AFinishedGameIsRememberedAndDoIKnowItPlaysItsWinningContinuation()
        {
            var gameController = Replay(Games.ToTheEnd);
            Program.PressAiButton(gameController);
            Program.PressAiButton(gameController);
            Assert.True(Screen().gameObject.activeSelf);

            var afterTheCathedral = new cathedral.Game();
            afterTheCathedral.takeTurn(Games.Placement(Games.ToTheEnd[0]));
            var memory = new ki.DoIKnowIt();
            // Polls up to 500 times with 20 ms pauses, about ten seconds, until DoIKnowIt keeps a
            // turn for the position after the first recorded placement.
            for (int i = 0; i < 500 && memory.outgoing.Count == 0; i++)
            {
                Thread.Sleep(20);
                memory.execute(afterTheCathedral, ki.helper.PossibleTurns.getTurnsFor(afterTheCathedral));
            }

            // A fresh session with only the cathedral placed; with DO_I_KNOW_IT as the only filter
            // the AI must play the game's recorded second placement.
            gameController = Replay(Games.ToTheEnd.Take(1).ToArray());
            Program.ChooseFilter("DO_I_KNOW_IT");
            Program.PressAiButton(gameController);
            Assert.Equal(Games.Placement(Games.ToTheEnd[1]), gameController.GetGame().lastTurn().action);
        }

        [Fact]
        public void DoIKnowItKnowsNothingOfAnUnknownPosition()
        {
            var game = new cathedral.Game();
            game.takeTurn(new Placement(4, 4, Direction._0, Building.GetBuilding(23)));
            var incoming = ki.helper.PossibleTurns.getTurnsFor(game);
            var memory = new ki.DoIKnowIt();
            // On an unknown position the filter returns the incoming list unchanged yet keeps
            // nothing in outgoing.
            Assert.Equal(incoming, memory.execute(game, incoming));
            Assert.Empty(memory.outgoing);
        }

        [Fact]
        public void ADrawIsShownAsADraw()
        {
            // The draw game ends without any AI press; the screen is shown as soon as the last
            // recorded placement is in.
            var gameController = Replay(Games.Draw);
            Assert.True(Screen().gameObject.activeSelf);
            Assert.Equal("WINNER_DRAW", Winner());
            Assert.False(Screen().Find("Black Info/Winner").gameObject.activeSelf);
            Assert.False(Screen().Find("White Info/Winner").gameObject.activeSelf);
            Assert.Equal(0, Screen().Find("Black Info").GetComponent<WinnerScreen.ColorInfo>().kiviPercent);
        }
    }
}
