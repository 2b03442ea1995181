/*
 * A pool of 20 background threads sharing two static queues: each thread takes Work from work,
 * runs it and puts it on results. The static constructor creates the queues and starts the threads
 * on first use of the class, for example when PossibleTurns enqueues work.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace ki.worker
{
    internal class BackgroundWorker
    {
        #region Properties

        public static ConcurrentQueue<Work> work { get; }
        public static ConcurrentQueue<Work> results { get; }

        #endregion

        #region Variables

        private Thread self;
        private bool running = true;

        #endregion

        static BackgroundWorker()
        {
            work = new ConcurrentQueue<Work>();
            results = new ConcurrentQueue<Work>();
            for (int i = 1; i <= 20; i++)
            {
                new BackgroundWorker(i);
            }
        }

        #region Constructor

        public BackgroundWorker(int i)
        {
            self = new Thread(working);
            // Background threads do not keep the process alive when the foreground threads end.
            self.IsBackground = true;
            self.Name = "KIBackgroundWorker " + i;
            self.Start();
        }

        #endregion

        #region Methods

        public void stop()
        {
            // Ends this thread's loop after its current pass; the thread is reached only through
            // this instance.
            running = false;
        }

        private void working()
        {
            while (running)
            {
                // TryDequeue leaves currentWork null when the queue is empty, and the null check
                // then skips this pass.
                work.TryDequeue(out Work currentWork);
                if (currentWork != null)
                {
                    currentWork.work();
                    results.Enqueue(currentWork);
                }


                // The 10 ms pause follows every pass, including one that has just finished a job.
                Thread.Sleep(10);
            }
        }

        #endregion
    }
}
