/*
 * Shows the end-of-game screen and notifies listeners when a game is over. After each new or
 * forfeited turn it waits one frame, refreshes both players' scores and checks whether the game
 * has ended. The game counts as ended when more than 10 turns exist and no possible turns remain.
 * It then shows the screen, marks the lower score as winner or sets a draw text, plays a sound and
 * calls GameFinished on every registered IWinnerListener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

namespace WinnerScreen
{
    public class WinnerScreen : MonoBehaviour, GameController.IGameListener
    {
        /// <summary>
        /// Implemented by objects that must react when a finished game is detected, such as Memory.
        /// </summary>
        public interface IWinnerListener
        {
            void GameFinished();
        }

        [SerializeField] private GameController gameController;
        [SerializeField] private GameObject screen;
        [SerializeField] private ColorInfo black;
        [SerializeField] private ColorInfo white;
        
        [SerializeField] private LocalizeStringEvent winner;

        /// <summary>
        /// A set, so registering the same listener twice still gives one GameFinished call.
        /// </summary>
        private readonly HashSet<IWinnerListener> listeners = new HashSet<IWinnerListener>();

        void Start()
        {
            gameController.Register(this);
        }

        public void NewTurn(bool ai)
        {
            StartCoroutine(Build());
        }

        public void ForfeitTurn(bool ai)
        {
            StartCoroutine(Build());
        }
        
        IEnumerator Build()
        {
            // Defers the score read and end check to the next frame.
            yield return 0;

            Dictionary<cathedral.Color, int> score = gameController.GetGame().score();
            black.score = score[cathedral.Color.Black];
            black.CalculatePlayerPercentage();
            white.score = score[cathedral.Color.White];
            white.CalculatePlayerPercentage();

            // The turn-count check is evaluated first, so possible turns are only counted once
            // more than 10 turns exist.
            if (gameController.GetGame().turns.Count > 10 && ki.helper.PossibleTurns.getNumberOfPossibleTurnsInGame(gameController.GetGame()) <= 0)
            {
                screen.SetActive(true);
                // The lower score wins; on equal scores both Winner calls receive false.
                black.Winner(black.score < white.score);
                white.Winner(black.score > white.score);
                if (black.score < white.score) winner.StringReference.TableEntryReference = "WINNER_BLACK";
                else if (black.score > white.score) winner.StringReference.TableEntryReference = "WINNER_WHITE";
                else winner.StringReference.TableEntryReference = "WINNER_DRAW";
                Audio.AudioController.getInstance().PlaySound("cathe-win");
                AlertAboutFinishedGame();
            }
        }

        public void NewGame()
        {
            
        }

        public void UndoTurn()
        {
            
        }

        public void DisableScreen()
        {
            screen.SetActive(false);
        }

        public void Register(IWinnerListener gameListener)
        {
            listeners.Add(gameListener);
        }
        
        private void AlertAboutFinishedGame()
        {
            foreach (IWinnerListener listener in listeners)
            {
                listener.GameFinished();
            }
        }
    }
}
