/*
 * Fills a turn-start header from a turn number, a player and an AI flag.
 */
using cathedral;
using UnityEngine;
using UnityEngine.Localization.Components;

namespace DeepView
{
    public class TurnStart : MonoBehaviour
    {
        public int TurnNumber { get; private set; }
        public string CurrentPlayer { get; set; }

        public bool Ai { get; private set; }

        [SerializeField] protected LocalizeStringEvent turnInfo;
        [SerializeField] protected LocalizeStringEvent playerColor;


        /// <summary>
        /// The player's ToString() text becomes playerColor's table key; turnInfo is refreshed only
        /// after TurnNumber and Ai are set.
        /// </summary>
        public void Turn(int number, cathedral.Color player, bool ai)
        {
            TurnNumber = number;
            playerColor.StringReference.TableEntryReference = player.ToString();
            Ai = ai;
            turnInfo.RefreshString();
        }
    }
}
