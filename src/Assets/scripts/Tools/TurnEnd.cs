/*
 * Fills a turn-end row: the executor image shows kivi for AI turns and player otherwise, and the
 * TurnView displays the stored game.
 */
using cathedral;
using UnityEngine;
using UnityEngine.UI;

namespace DeepView
{
    public class TurnEnd : MonoBehaviour
    {
        [SerializeField] private TurnView view;
        [SerializeField] private Image executor;
        [SerializeField] private Sprite kivi;
        [SerializeField] private Sprite player;

        public void SetTurn(Game game, bool ai)
        {
            executor.sprite = ai ? kivi : player;
            view.DisplayTurn(game, true);
        }
    }
}
