/*
 * Base class for one step of the turn filter chain. execute copies the game and incoming turns,
 * runs the subclass's filter on a background thread and waits up to maxExecutionTimeInMs for it.
 * It then records the result, or falls back to the input when the result is empty. Each step in a
 * run is stored in events and also handed to every registered listener through the Dispatcher.
 * deepcopy duplicates the state with specialDeepCopy supplying the subclass part.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using cathedral;
using ki.events;
using UnityToolbag;
using Debug = System.Diagnostics.Debug;

namespace ki
{
    public abstract class Filter
    {   
        /// <summary>
        /// Upper bound in milliseconds on how long execute waits for the filter thread.
        /// </summary>
        public int maxExecutionTimeInMs { get; set; } = 5000;

        public Game game { get; protected set; } = new Game();
        public List<PossibleTurn> incoming { get; protected set; } = new List<PossibleTurn>();
        public List<PossibleTurn> outgoing { get; protected set; } = new List<PossibleTurn>();

        /// <summary>
        /// Marks the thread of the latest execute; runFilter compares against it before writing
        /// results.
        /// </summary>
        private Thread filterThread;

        /// <summary>
        /// A set, so registering the same listener twice still delivers each event once.
        /// </summary>
        private HashSet<EventListener> listeners = new HashSet<EventListener>();
        public List<KiEvent> events = new List<KiEvent>();

        public Filter(string name)
        {
            this.name = name;
        }
        /// <summary>
        /// Reset to an empty list before the thread starts, so a run that times out leaves it
        /// empty.
        /// </summary>
        private volatile List<PossibleTurn> resultTurns;
        private volatile bool running;


        protected abstract List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns);
        protected abstract Filter specialDeepCopy();

        /// <summary>
        /// Registers the given event listener.
        /// </summary>
        /// <param name="eventListener">The EventListener.</param>
        public void register(EventListener eventListener)
        {
            listeners.Add(eventListener);
        }

        /// <summary>
        /// Unregisters the given event listener. No longer event updates will be send to him.
        /// </summary>
        /// <param name="eventListener">The EventListener.</param>
        public void unregister(EventListener eventListener)
        {
            listeners.Remove(eventListener);
        }

        protected void alertAllListenersAboutNewEvent(KiEvent e)
        {
            // Kept in events as well, so the history can be read back later.
            events.Add(e);
            foreach (EventListener eventListener in listeners)
            {
                Dispatcher.InvokeAsync(() => eventListener.newEvent(e));
            }
        }

        public string name { get; }

        public long time { get; protected set; }

        private void runFilter()
        {
            var turns = new List<PossibleTurn>();
            try
            {
                // Works on copies, so the filter cannot change this.game or incoming; an exception
                // leaves turns empty.
                turns = filter(game.copy(), new List<PossibleTurn>(incoming));
            }
            catch (Exception e)
            {
                Console.WriteLine("Something went wrong! Filter: " + name + " " + e);
            }
            lock (this)
            {
                // A thread that ran past its time limit must not write into a later execute.
                if (filterThread != Thread.CurrentThread) return;
                resultTurns = turns;
                running = false;
            }
        }

        public List<PossibleTurn> execute(Game game, List<PossibleTurn> possibleTurns)
        {
            // Copies are taken before the thread is created, so the caller's list and game are not
            // touched by the run.
            incoming = new List<PossibleTurn>(possibleTurns);
            this.game = game.copy();
            filterThread = new Thread(runFilter);
            filterThread.IsBackground = true;
            filterThread.Name = name;
            lock (this)
            {
                resultTurns = new List<PossibleTurn>();
                running = true;
            }
            filterThread.Start();
            alertAllListenersAboutNewEvent(new Start());
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            // Waits at most maxExecutionTimeInMs; with the default 5000, a thread still working
            // after 5 s is reported as Interrupted and its result is ignored.
            filterThread.Join(maxExecutionTimeInMs);
            if (running)
            {
                alertAllListenersAboutNewEvent(new Interrupted());
            }
            running = false;
            stopwatch.Stop();
            // Measures the whole wait, not just the filter's own work.
            time = stopwatch.ElapsedMilliseconds;
            outgoing = new List<PossibleTurn>(resultTurns);
            alertAllListenersAboutNewEvent(new End(outgoing));
            // An empty result, from a timeout, an error or a filter that keeps nothing, hands the
            // input through unchanged.
            if (outgoing.Count > 0) return outgoing;
            return possibleTurns;
        }

        public Filter deepcopy()
        {
            var filter = specialDeepCopy();
            filter.maxExecutionTimeInMs = maxExecutionTimeInMs;
            filter.game = game.copy();
            filter.incoming = new List<PossibleTurn>();
            filter.incoming.AddRange(incoming);
            filter.outgoing = new List<PossibleTurn>();
            filter.outgoing.AddRange(outgoing);
            filter.time = time;
            // The copy shares the same listener objects, so it reports to them too.
            filter.listeners.Clear();
            filter.listeners.UnionWith(listeners);
            filter.events.Clear();
            filter.events.AddRange(events);
            return filter;
        }

        /// <summary>
        /// Starts a fresh event history for the next turn before announcing it.
        /// </summary>
        public void NewTurn()
        {
            events.Clear();
            alertAllListenersAboutNewEvent(new NewTurn());
        }
        
        public interface EventListener
        {
            void newEvent(KiEvent kiEvent);
        }
    }
}
