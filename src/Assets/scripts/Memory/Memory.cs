/*
 * Records finished games in a SQLite database as a graph of board states, with per-state win
 * tallies. GameFinished, called by the winner screen, queues the game in a static concurrent
 * queue. A background thread started in Start polls that queue, opens a fresh connection for each
 * game, and looks up or inserts each board state. It links consecutive states in turn_to_turn and
 * attaches each state's placements. The prepared commands in the fields exist only between OpenDb
 * and CloseDb and are used only on that worker thread; OnDestroy sets the flag that ends its loop.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using cathedral;
using Mono.Data.Sqlite;
using UnityEngine;
using WinnerScreen;
using Color = cathedral.Color;

namespace Memory
{
    public class Memory : MonoBehaviour, WinnerScreen.WinnerScreen.IWinnerListener
    {
        public static readonly string DatabaseString = "Data Source=" + Application.streamingAssetsPath + "/kivis_memory.sqlite3";
        /// <summary>
        /// Static and thread-safe, because the Unity main thread enqueues while the worker thread
        /// dequeues.
        /// </summary>
        public static ConcurrentQueue<Game> GamesToSave { get; } = new ConcurrentQueue<Game>();
        
        [SerializeField] private WinnerScreen.WinnerScreen winnerScreen;
        [SerializeField] private GameController gameController;

        private SqliteConnection _db;
        private SqliteCommand _addTurn;
        private SqliteCommand _addPlacement;
        private SqliteCommand _addPlacementConnection;
        private SqliteCommand _addTurnConnection;
        private SqliteCommand _getTurnConnection;
        
        private SqliteCommand _getTurn;
        private SqliteCommand _getPlacement;
        private SqliteCommand _updateTurn;
        private SqliteCommand _getScoresOfTurn;

        /// <summary>
        /// Set on the main thread by OnDestroy and read by the worker loop, which exits at its next
        /// check.
        /// </summary>
        private bool _close;

        public void Start()
        {
            // A background thread does not keep the process alive, so quitting the app does not
            // wait on a pending save.
            var thread = new Thread(AddGames)
            {
                IsBackground = true,
                Name = "Memory game add"
            };
            thread.Start();

            winnerScreen.Register(this);
        }

        /// <summary>
        /// Opens a new connection and prepares every command the helper methods use; it must run
        /// before any of them.
        /// </summary>
        private void OpenDb()
        {
            _db = new SqliteConnection(DatabaseString);
            _db.Open();
            
            _addTurn = _db.CreateCommand();
            // The trailing SELECT last_insert_rowid() lets ExecuteReader return the new row id in
            // the same call.
            _addTurn.CommandText =
                "INSERT INTO turns (number_of_pieces, ids_of_pieces, board, score_black, score_white) " +
                "VALUES (@number_of_pieces, @ids_of_pieces, @board, @score_black, @score_white); SELECT last_insert_rowid();";

            _addPlacement = _db.CreateCommand();
            _addPlacement.CommandText =
                "INSERT INTO turn_placements (id_of_piece, x, y, direction) " +
                "VALUES (@id_of_piece, @x, @y, @direction); SELECT last_insert_rowid();";

            _addPlacementConnection = _db.CreateCommand();
            _addPlacementConnection.CommandText =
                "INSERT INTO turn_to_placement (turn, placement) " +
                "VALUES (@turn, @placement);";
            
            _getTurnConnection = _db.CreateCommand();
            _getTurnConnection.CommandText = "SELECT id from turn_to_turn where \"from\" = @from AND \"to\" = @to;";
            
            _addTurnConnection = _db.CreateCommand();
            _addTurnConnection.CommandText =
                "INSERT INTO turn_to_turn ('from', 'to') " +
                "VALUES (@from, @to);";

            _getTurn = _db.CreateCommand();
            // Matches a board state by piece count, sorted piece ids and the encoded board string
            // together.
            _getTurn.CommandText = "SELECT id FROM (SELECT id, board FROM turns WHERE number_of_pieces = @number_of_pieces AND ids_of_pieces = @ids_of_pieces) WHERE board = @board;";

            _getPlacement = _db.CreateCommand();
            _getPlacement.CommandText =
                "SELECT id FROM turn_placements WHERE id_of_piece = @id_of_piece AND x = @x AND y = @y AND direction = @direction;";

            _updateTurn = _db.CreateCommand();
            _updateTurn.CommandText = "UPDATE turns SET score_black = @score_black, score_white = @score_white WHERE  id=@id;";
            
            _getScoresOfTurn = _db.CreateCommand();
            _getScoresOfTurn.CommandText = "SELECT score_black, score_white FROM turns WHERE id = @id;";
        }

        /// <summary>
        /// Disposes all prepared commands before closing the connection; OpenDb must be called
        /// again before the next game.
        /// </summary>
        private void CloseDb()
        {
            _addTurn.Dispose();
            _addPlacement.Dispose();
            _addPlacementConnection.Dispose();
            _addTurnConnection.Dispose();
            _getTurnConnection.Dispose();
            _getTurn.Dispose();
            _getPlacement.Dispose();
            _updateTurn.Dispose();
            _getScoresOfTurn.Dispose();
            _db.Close();
        }

        private void AddGames()
        {
            var stopWatch = new Stopwatch();
            while (!_close)
            {
                // Sleeps 1 ms between queue checks so an empty queue does not spin a core at full
                // load.
                Thread.Sleep(1);
                GamesToSave.TryDequeue(out var game);
                if (game != null)
                {
                    stopWatch.Reset();
                    stopWatch.Start();
                    OpenDb();

                    var blackScore = 0;
                    var whiteScore = 0;

                    // The color with the lower score gets the tally of 1 and the other gets 0,
                    // matching WinnerScreen, where the lower score wins; a tie leaves both at 0.
                    if (game.score()[Color.Black] > game.score()[Color.White])
                    {
                        blackScore = 0;
                        whiteScore = 1;
                    }
                    else if (game.score()[Color.Black] < game.score()[Color.White])
                    {
                        blackScore = 1;
                        whiteScore = 0;
                    }

                    // Becomes true once any state of this game is new to the database; only then
                    // are tallies added.
                    bool addNewPregame = false;

                    var turnIds = new System.Collections.Generic.List<int>();
                    var turnToId = -1;
                    foreach (var turn in game.turns)
                    {
                        // Skips turns that have no action on a non-empty board, so only an
                        // actionless turn on an empty board, such as the starting position, is
                        // stored.
                        if(turn.action == null && turn.board.placedBuildings.Count > 0) continue;
                        var id = GetTurn(turn);
                        if (id == -1)
                        {
                            // New states are inserted with tallies 0 and 0, and the game's result
                            // is added later by UpdateTurn.
                            id = AddTurn(turn, 0, 0);
                            addNewPregame = true;
                        }

                        // turnToId is -1 only before the first stored state, so each later state
                        // is linked from the one before it.
                        if(turnToId != -1) AddTurnConnection(turnToId, id);
                        turnIds.Add(id);
                        turnToId = id;
                    }
                    
                    // Every state along the path gets this game's result, including states that
                    // already existed. If all states were already known, no tallies change, so
                    // replaying a recorded game adds nothing.
                    if (addNewPregame) foreach (var turnId in turnIds) UpdateTurn(turnId, blackScore, whiteScore);
                    

                    CloseDb();
                    stopWatch.Stop();
                    System.Console.WriteLine("\nTime to add game: " + stopWatch.ElapsedMilliseconds + " Games to add: " + GamesToSave.Count);
                }
            }
            
        }

        /// <summary>
        /// Returns the id of the first row matching this turn's board, or -1 when none exists.
        /// </summary>
        public int GetTurn(Turn turn)
        {
            _getTurn.Parameters.AddWithValue("@number_of_pieces", turn.board.placedBuildings.Count);
            _getTurn.Parameters.AddWithValue("@ids_of_pieces", PiecesToString(turn));
            _getTurn.Parameters.AddWithValue("@board", BoardToString(turn));
            using (SqliteDataReader reader = _getTurn.ExecuteReader())
            {
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts the edge from one state to the next only if that exact pair is not yet present,
        /// so repeated paths do not create duplicate edges.
        /// </summary>
        private void AddTurnConnection(int from, int to)
        {
            _getTurnConnection.Parameters.AddWithValue("@from", from);
            _getTurnConnection.Parameters.AddWithValue("@to", to);
            using (var reader = _getTurnConnection.ExecuteReader())
            {
                if (!reader.HasRows)
                {
                    _addTurnConnection.Parameters.AddWithValue("@from", from);
                    _addTurnConnection.Parameters.AddWithValue("@to", to);

                    _addTurnConnection.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Inserts the state, reads the row id returned by the appended SELECT, then stores or
        /// reuses each placement and links it to that id.
        /// </summary>
        private int AddTurn(Turn turn, int blackScore, int whiteScore)
        {
            _addTurn.Parameters.AddWithValue("@number_of_pieces", turn.board.placedBuildings.Count);
            _addTurn.Parameters.AddWithValue("@ids_of_pieces", PiecesToString(turn));
            _addTurn.Parameters.AddWithValue("@board", BoardToString(turn));
            _addTurn.Parameters.AddWithValue("@score_black", blackScore);
            _addTurn.Parameters.AddWithValue("@score_white", whiteScore);

            var id = -1;
            using (SqliteDataReader reader = _addTurn.ExecuteReader())
            {
                reader.Read();
                id = reader.GetInt32(0);
                foreach (var placement in turn.board.placedBuildings)
                {
                    AddPlacement(placement, id);
                }
            }

            return id;
        }

        /// <summary>
        /// Reads the stored tallies and writes back their sum with the given ones; for example,
        /// stored 3 and 1 plus 0 and 1 become 3 and 2.
        /// </summary>
        private void UpdateTurn(int turnId, int blackScore, int whiteScore)
        {
            _getScoresOfTurn.Parameters.AddWithValue("@id", turnId);
            using (SqliteDataReader reader = _getScoresOfTurn.ExecuteReader())
            {
                reader.Read();
                
                blackScore += reader.GetInt32(0);
                whiteScore += reader.GetInt32(1);
            }
            
            _updateTurn.Parameters.AddWithValue("@id", turnId);
            _updateTurn.Parameters.AddWithValue("@score_black", blackScore);
            _updateTurn.Parameters.AddWithValue("@score_white", whiteScore);
            _updateTurn.ExecuteNonQuery();
        }

        /// <summary>
        /// Formats each value of the board representation with two digits and concatenates them;
        /// for example, 5, 12, 0 become "051200".
        /// </summary>
        private static string BoardToString(Turn turn)
        {
            return string.Join("", turn.board.GetRepresentation().Select(i => $"{i:00}"));
        }

        /// <summary>
        /// Sorts the building ids so that the same set of pieces gives the same key whatever the
        /// placement order; for example, 7, 3, 12 become "3|7|12".
        /// </summary>
        private static string PiecesToString(Turn turn)
        {
            var ids = new System.Collections.Generic.List<int>();
            foreach (var placement in turn.board.placedBuildings)
            {
                ids.Add(placement.building.id);
            }

            ids.Sort();

            return string.Join("|", ids);
        }

        /// <summary>
        /// Reuses an existing placement row with the same piece, x, y and direction, or inserts
        /// one, then links it to the given turn.
        /// </summary>
        private void AddPlacement(Placement placement, int turnId)
        {
            _getPlacement.Parameters.AddWithValue("@id_of_piece", placement.building.id);
            _getPlacement.Parameters.AddWithValue("@x", placement.position.x);
            _getPlacement.Parameters.AddWithValue("@y", placement.position.y);
            _getPlacement.Parameters.AddWithValue("@direction", placement.direction);

            var id = -1;
            using (SqliteDataReader reader = _getPlacement.ExecuteReader())
            {
                // If several rows match, the id of the last one read is kept.
                while (reader.Read())
                {
                    id = reader.GetInt32(0);
                }
            }

            if (id == -1)
            {
                _addPlacement.Parameters.AddWithValue("@id_of_piece", placement.building.id);
                _addPlacement.Parameters.AddWithValue("@x", placement.position.x);
                _addPlacement.Parameters.AddWithValue("@y", placement.position.y);
                _addPlacement.Parameters.AddWithValue("@direction", placement.direction);
                using (SqliteDataReader reader = _addPlacement.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        id = reader.GetInt32(0);
                    }
                }
            }

            _addPlacementConnection.Parameters.AddWithValue("@turn", turnId);
            _addPlacementConnection.Parameters.AddWithValue("@placement", id);

            _addPlacementConnection.ExecuteNonQuery();
        }

        private void OnDestroy()
        {
            _close = true;
        }

        /// <summary>
        /// Queues the result of copy() for the worker thread instead of writing to the database on
        /// the main thread.
        /// </summary>
        public void GameFinished()
        {
            GamesToSave.Enqueue(gameController.GetGame().copy());
        }
    }
}
