/*
 * Holds the current cathedral.Game and the AI player. It applies turns, forfeits and undos to the
 * game, and after each one notifies every registered IGameListener and plays a sound. Other
 * components reach the game through GetGame, which creates one on demand, and reach the AI through
 * GetKI.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    private cathedral.Game cathedral;
    private ki.KI ki;

    private static ILogger LOGGER = Debug.unityLogger;
    private static string TAG = "GameController";

    public interface IGameListener
    {
        void NewTurn(bool ai);
        void ForfeitTurn(bool ai);
        void NewGame();
        void UndoTurn();
    }

    /// <summary>
    /// A set, so registering the same listener twice still gives one notification per event.
    /// </summary>
    private HashSet<IGameListener> listeners = new HashSet<IGameListener>();

    public void Register(IGameListener gameListener)
    {
        listeners.Add(gameListener);
    }

    private void AlertAllListenersAboutNewTurn(bool ai)
    {
        foreach (IGameListener listener in listeners)
        {
            listener.NewTurn(ai);
        }
    }

    private void AlertAllListenersAboutForfeitTurn(bool ai)
    {
        foreach (IGameListener listener in listeners)
        {
            listener.ForfeitTurn(ai);
        }
    }

    private void AlertAllListenersAboutNewGame()
    {
        foreach (IGameListener listener in listeners)
        {
            listener.NewGame();
        }
    }

    private void AlertAllListenersAboutUndoTurn()
    {
        foreach (IGameListener listener in listeners)
        {
            listener.UndoTurn();
        }
    }

    void Start()
    {
        UnitySystemConsoleRedirector.Redirect();
        ki = new ki.KI("SchnittLord");
        ki.debug = true;
        // Listeners already registered by this point receive NewGame.
        NewGame();
        LOGGER.Log(TAG, "New GameController created");
    }

    public void NewGame()
    {
        cathedral = new cathedral.Game();
        LOGGER.Log(TAG, "New Game created");
        AlertAllListenersAboutNewGame();
    }

    public bool takeTurn(cathedral.Placement placement, bool ai = false)
    {
        // A rejected placement returns false without notifying listeners or playing a sound.
        if (cathedral.takeTurn(placement, false))
        {
            AlertAllListenersAboutNewTurn(ai);
            Audio.AudioController.getInstance().PlaySound("build");
            return true;
        }
        else
        {
            return false;
        }
    }

    public void forfeitTurn(bool ai = false)
    {
        // Unlike takeTurn, the forfeit result is not checked: listeners are always told and the
        // sound always plays.
        cathedral.forfeitTurn();
        AlertAllListenersAboutForfeitTurn(ai);
        Audio.AudioController.getInstance().PlaySound("buildingRemoved");
    }

    public void undoTurn()
    {
        cathedral.undoLastTurn();
        AlertAllListenersAboutUndoTurn();
        Audio.AudioController.getInstance().PlaySound("building-remove-norm");
    }

    public void addFilter(int place, ki.Filter filter)
    {
        ki.addFilter(place, filter);
    }

    public void removeAllFilter()
    {
        // Clears the AI's filter list directly rather than removing each position through
        // removeFilter.
        ki.filter.Clear();
    }

    public void removeFilter(int position)
    {
        ki.removeFilter(position);
    }

    public cathedral.Game GetGame()
    {
        // Creating the game here also sends NewGame to all listeners, so a caller asking before
        // Start has run still gets a game.
        if (cathedral == null)
        {
            NewGame();
        }

        return cathedral;
    }

    public ki.KI GetKI()
    {
        return ki;
    }
}
