// The start: loads the game as the engine does, then plays as a user: drags pieces with the mouse,
// turns one with a click, and presses the AI button until no one can place.
using System;
using System.Threading;
using filter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ReorderableList;

namespace Example
{
    public static class Program
    {
        private static System.IO.TextWriter output;

        /// <summary>Drags a piece with the mouse onto a cell of the board and lets it go, as a user does.</summary>
        public static void Drag(GameObject piece, int x, int y)
        {
            var camera = Camera.main;
            Host.pointerOverGameObject = true;
            Input.mousePosition = camera.WorldToScreenPoint(piece.transform.position);
            piece.SendMessage("OnMouseDown");
            piece.SendMessage("OnMouseDrag");
            Host.RunFrame();
            Input.mousePosition = camera.WorldToScreenPoint(new Vector3(x, -y, 0));
            piece.SendMessage("OnMouseDrag");
            Host.RunFrame();
            Thread.Sleep(550);
            piece.SendMessage("OnMouseUp");
            Host.RunFrame();
        }

        /// <summary>A click on a piece: pressed and let go at once.</summary>
        public static void Click(GameObject piece)
        {
            Host.pointerOverGameObject = true;
            piece.SendMessage("OnMouseDown");
            piece.SendMessage("OnMouseUp");
            Host.RunFrame();
        }

        /// <summary>Drags a filter from the collection into the selection of Build your own AI.</summary>
        public static void ChooseFilter(string key)
        {
            var item = GameObject.Find("Collection").transform.Find(key).gameObject;
            GameObject.Find("Selection").GetComponent<ReorderableList>().Drop(item, GameObject.Find("Selection").transform.childCount);
            Host.RunFrames(2);
        }

        /// <summary>Presses the AI button and runs frames until Kivi's turn is taken.</summary>
        public static void PressAiButton(GameController gameController)
        {
            int turns = gameController.GetGame().turns.Count;
            GameObject.Find("AI Button").GetComponent<Button>().onClick.Invoke();
            Host.RunUntil(() => !KiTurn.isRunning && gameController.GetGame().turns.Count > turns, 100000);
            Host.RunFrames(2);
        }

        /// <summary>Loads scene 0 and runs frames until the game is up and the loading scene is gone.</summary>
        public static GameController Start()
        {
            Host.Reset();
            Scenes.Register();
            SceneManager.LoadScene(0);
            Host.RunUntil(() => GameObject.Find("Main Camera") != null && GameObject.Find("Loading") == null);
            Host.RunFrames(2);
            return Camera.main.GetComponent<GameController>();
        }

        private static void Print(GameController gameController, string what)
        {
            var game = gameController.GetGame();
            var score = game.score();
            output.WriteLine("Turn " + (game.turns.Count - 1) + ": " + what + game.TheBoard());
            output.WriteLine("Score: Black " + score[cathedral.Color.Black] + ", White " + score[cathedral.Color.White]);
        }

        public static void Main()
        {
            output = Console.Out;
            var gameController = Start();
            Print(gameController, "a new game");

            Drag(GameObject.Find("Buildings").transform.Find("Cathedral").gameObject, 4, 4);
            Print(gameController, "the cathedral dragged onto the board");
            var square = GameObject.Find("Buildings").transform.Find("Black/Square").gameObject;
            Drag(square, 1, 1);
            Print(gameController, "Black's square dragged onto the board");
            var inn = GameObject.Find("Buildings").transform.Find("White/Inn").gameObject;
            Click(inn);
            output.WriteLine("White's inn turned by a click: " + inn.transform.localEulerAngles.z + " degrees");

            ChooseFilter("ON_FREE_TILE");
            ChooseFilter("HIGHEST_BUILDING_SCORE");
            ChooseFilter("BIGGEST_REGION_GAIN");
            var winnerFrame = GameObject.Find("Winner Screen").transform.Find("Winner Frame").gameObject;
            for (int n = 0; n < 60 && !winnerFrame.activeSelf; n++)
            {
                PressAiButton(gameController);
                Print(gameController, "Kivi played " + gameController.GetGame().lastTurn().action);
            }

            var text = GameObject.Find("Winner Text").GetComponent<TMPro.TextMeshProUGUI>().text;
            output.WriteLine("Winner screen: " + (winnerFrame.activeSelf ? text : "not shown"));
            foreach (var color in new[] { "Black", "White" })
            {
                var leftovers = GameObject.Find(color + " Info").transform.Find("Leftover Buildings/Content").childCount;
                output.WriteLine(color + ": " + leftovers + " buildings left over, Kivi played "
                    + GameObject.Find(color + " Info").GetComponent<WinnerScreen.ColorInfo>().kiviPercent + "% of its turns");
            }
            // Kivi's memory stores the finished game on its own thread.
            Host.RunUntil(() => Memory.Memory.GamesToSave.IsEmpty);
            Thread.Sleep(3000);
        }
    }
}
