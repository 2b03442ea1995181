/*
 * Covers start-up and play by hand. Program.Drag and Program.Click stand in for the pointer, and
 * results are checked in both the rules engine, through GetGame(), and the scene: piece positions,
 * BuildingManager.IsPlaced and the sounds played. Pieces are found by path under Buildings, with a
 * suffix such as " (1)" for a second copy of the same piece. Frames are run after a move so the
 * scene catches up with the game before it is inspected. The last test follows undo, forfeit and
 * new game through to TurnStorage, whose Memory keys track the turns.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Kivi.Tests.Start
{
    /// <summary>Start-up, playing by hand, and undo, forfeit and new game.</summary>
    public class StartTest
    {
        private static GameObject Piece(string path) => GameObject.Find("Buildings").transform.Find(path).gameObject;

        private static string[] Played() => GameObject.Find("Audio").GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

        /// <summary>
        /// Records only turn events, so the forfeit check can require exactly one ForfeitTurn and
        /// no NewTurn.
        /// </summary>
        private class Listener : GameController.IGameListener
        {
            public readonly List<string> heard = new List<string>();
            public void NewTurn(bool ai) => heard.Add("NewTurn");
            public void ForfeitTurn(bool ai) => heard.Add("ForfeitTurn");
            public void NewGame() { }
            public void UndoTurn() { }
        }

        [Fact]
        public void TheLoadingSceneLoadsTheGameAndTheSoundAndIsGone()
        {
            // Start replaces Console.Out, as redirected differs from original. The original writer
            // is put back before any assertion so that later output is not captured.
            var original = System.Console.Out;
            var gameController = Program.Start();
            var redirected = System.Console.Out;
            System.Console.SetOut(original);

            Assert.Null(GameObject.Find("Loading"));
            Assert.NotNull(GameObject.Find("Audio"));
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.Single(gameController.GetGame().turns);
            Assert.NotSame(original, redirected);
            Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }

        /// <summary>
        /// Dropping the cathedral on board (3, 3) records id 23 there. Three frames later the piece
        /// sits at local (3, -3, 0), so board y runs downward in the scene.
        /// </summary>
        [Fact]
        public void ADraggedPieceIsPlacedAndAClickTurnsAnUnplacedOne()
        {
            var gameController = Program.Start();
            var cathedral = Piece("Cathedral");
            Program.Drag(cathedral, 3, 3);

            var placement = gameController.GetGame().lastTurn().action;
            Assert.Equal(23, placement.building.id);
            Assert.Equal(new cathedral.Position(3, 3), placement.position);
            Host.RunFrames(3);
            Assert.True(cathedral.GetComponent<BuildingManager>().IsPlaced());
            Assert.Equal(new Vector3(3, -3, 0), cathedral.transform.localPosition);
            Assert.Contains("build", Played());

            // Clicking a piece that is not yet placed turns it to 270 degrees about z, and a
            // second click turns it back to 0. Neither click spends a turn.
            var abbey = Piece("Black/Abbey");
            Program.Click(abbey);
            Assert.Equal(270f, abbey.transform.localEulerAngles.z, 1);
            Program.Click(abbey);
            Assert.Equal(0f, abbey.transform.localEulerAngles.z, 1);
            Assert.Equal(2, gameController.GetGame().turns.Count);
        }

        [Fact]
        public void ADropThatBreaksTheRulesIsRefusedAndThePieceGoesBack()
        {
            // After the cathedral at (7, 2), neither tavern drop is accepted. The turn count stays
            // 2 and both pieces return to where they started.
            var gameController = Program.Start();
            Program.Drag(Piece("Cathedral"), 7, 2);
            var whiteTavern = Piece("White/Tavern");
            var blackTavern = Piece("Black/Tavern");
            Vector3 whiteHome = whiteTavern.transform.localPosition;
            Vector3 blackHome = blackTavern.transform.localPosition;

            Program.Drag(whiteTavern, 0, 9);
            Program.Drag(blackTavern, 7, 2);
            Host.RunFrames(2);

            Assert.Equal(2, gameController.GetGame().turns.Count);
            Assert.False(whiteTavern.GetComponent<BuildingManager>().IsPlaced());
            Assert.Equal(whiteHome, whiteTavern.transform.localPosition);
            Assert.Equal(blackHome, blackTavern.transform.localPosition);
        }

        [Fact]
        public void ACapturedPieceIsTakenOffTheBoard()
        {
            var gameController = Program.Start();
            // Cathedral, then Black, White, Black, White, with both White taverns placed. Two
            // frames after each move let the scene follow.
            foreach (var (x, y, id) in new[] { (6, 5, 23), (2, 1, 4), (0, 0, 12), (5, 0, 1), (9, 8, 12) })
            {
                Assert.True(gameController.takeTurn(new cathedral.Placement(x, y, cathedral.Direction._0, cathedral.Building.GetBuilding(id))));
                Host.RunFrames(2);
            }
            var taverns = new[] { Piece("White/Tavern"), Piece("White/Tavern (1)") };
            Assert.All(taverns, t => Assert.True(t.GetComponent<BuildingManager>().IsPlaced()));

            // The stable at (0, 2) is turn 7. Exactly one tavern stays placed, and the captured
            // one is moved off the board, past x = 9.
            Program.Drag(Piece("Black/Stable"), 0, 2);
            Host.RunFrames(2);

            Assert.Equal(7, gameController.GetGame().turns.Count);
            Assert.Single(taverns, t => t.GetComponent<BuildingManager>().IsPlaced());
            var captured = taverns.Single(t => !t.GetComponent<BuildingManager>().IsPlaced());
            Assert.True(captured.transform.localPosition.x > 9);
        }

        [Fact]
        public void UndoForfeitAndNewGameReachThePiecesAndTheTurnStorage()
        {
            var gameController = Program.Start();
            var turnStorage = GameObject.Find("Turn Storage").GetComponent<DeepView.TurnStorage>();
            var cathedral = Piece("Cathedral");
            Vector3 home = cathedral.transform.localPosition;
            Program.Drag(cathedral, 5, 3);
            // Memory holds one key per turn: the start and the cathedral move.
            Assert.Equal(new[] { 1, 2 }, turnStorage.Memory.Keys);

            // Undo drops key 2, sends the cathedral back home and plays the removal sound.
            gameController.undoTurn();
            Host.RunFrames(2);
            Assert.Single(gameController.GetGame().turns);
            Assert.False(cathedral.GetComponent<BuildingManager>().IsPlaced());
            Assert.Equal(home, cathedral.transform.localPosition);
            Assert.Equal(new[] { 1 }, turnStorage.Memory.Keys);
            Assert.Contains("building-remove-norm", Played());

            Program.Drag(cathedral, 5, 3);
            // The listener is registered after the second drag, so it hears only the forfeit. The
            // forfeit adds turn 3 and hands the move to White.
            var listener = new Listener();
            gameController.Register(listener);
            gameController.forfeitTurn();
            Assert.Equal(new[] { "ForfeitTurn" }, listener.heard);
            Assert.Equal(global::cathedral.Color.White, gameController.GetGame().getCurrentPlayer());
            Assert.Equal(new[] { 1, 2, 3 }, turnStorage.Memory.Keys);
            Assert.Contains("buildingRemoved", Played());

            // NewGame returns to the single starting turn and key, and sends the cathedral home.
            gameController.NewGame();
            Host.RunFrames(2);
            Assert.Single(gameController.GetGame().turns);
            Assert.Equal(new[] { 1 }, turnStorage.Memory.Keys);
            Assert.Equal(home, cathedral.transform.localPosition);
        }
    }
}
