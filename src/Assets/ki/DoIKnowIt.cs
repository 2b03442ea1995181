/*
 * Looks up the position reached by the last turn in a stored SQLite game memory and narrows the
 * candidates to the moves that, in recorded games, led from that position to a successor where the
 * current player's side scored higher. Each filter call opens the connection, prepares four
 * commands, runs GetTurn, then GetNextTurns and GetPlacement for each successor, and closes
 * everything again. The public query methods therefore only work between OpenDb and CloseDb.
 * Recorded placements are matched back to the given PossibleTurn objects through Placement.Equals.
 * An unknown position yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cathedral;
using Memory;
using Mono.Data.Sqlite;

namespace ki
{
    public class DoIKnowIt : Filter
    {
        /// <summary>
        /// The connection and prepared commands live only for one filter call: OpenDb creates them
        /// and CloseDb disposes them.
        /// </summary>
        private SqliteConnection _db;
        private SqliteCommand _getTurn;
        private SqliteCommand _getPlacement;
        private SqliteCommand _getNextTurnWhite;
        private SqliteCommand _getNextTurnBlack;
        /// <summary>
        /// Every building from a fresh Game, used to turn the id_of_piece column back into Building
        /// objects; each new instance refills this static list.
        /// </summary>
        private static List<Building> _buildings;
        

        public DoIKnowIt() 
            : base("Look into my memory")
        {
            _buildings = new Game().getAllBuildings();
        }
        
        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            OpenDb();
            var filtered = Search(game, possibleTurns);
            
            // Logs the narrowing as input count followed by result count.
            Console.WriteLine("\t" + possibleTurns.Count + " -> " + filtered.Count);
            
            CloseDb();
            return filtered;
        }

        /// <summary>
        /// Returns an empty list both when the position is unknown and when no recorded successor
        /// move is among the candidates.
        /// </summary>
        private List<PossibleTurn> Search(Game game, List<PossibleTurn> possibleTurns)
        {
            var id = GetTurn(game.lastTurn());
            if (id != -1)
            {
                // White and Blue use the query that keeps successors with score_black <
                // score_white; Black uses the one with score_black > score_white.
                var nextTurns = GetNextTurns(id, game.getCurrentPlayer() == Color.White || game.getCurrentPlayer() == Color.Blue ? _getNextTurnWhite : _getNextTurnBlack);
                var placements = new List<Placement>();
                
                foreach (var nextTurn in nextTurns)
                {
                    // A successor's stored placements include ones already on the board; the first
                    // one not on the current board is taken as the move leading to it, and the
                    // inner loop stops there.
                    foreach (var placement in GetPlacement(nextTurn))
                    {
                        if (!game.lastTurn().board.placedBuildings.Contains(placement))
                        {
                            placements.Add(placement);
                            break;
                        }
                    }
                }

                var result = new List<PossibleTurn>();
                // Each recorded move maps to the first candidate with an equal placement; moves
                // not among the candidates are dropped, and two successors reached by the same
                // move add that candidate twice.
                foreach (var placement in placements)
                {
                    var turn = possibleTurns.Find(turn => turn.placement.Equals(placement));
                    if (turn != null)
                    {
                        result.Add(turn);
                    }
                }
                return result;
            }
            return new List<PossibleTurn>();
        }

        public List<int> GetNextTurns(int turnId, SqliteCommand nextTurn)
        {
            nextTurn.Parameters.AddWithValue("@id", turnId);

            var turns = new List<int>();
            using (SqliteDataReader rdr = nextTurn.ExecuteReader())
            {
                while (rdr.Read())
                {
                    turns.Add(rdr.GetInt32(0));
                }
            }

            return turns;
        }

        /// <summary>
        /// Reads every placement linked to the turn through turn_to_placement; the columns arrive
        /// as id_of_piece, x, y, direction, and an id with no match in _buildings passes a null
        /// building to the Placement.
        /// </summary>
        public List<Placement> GetPlacement(int turnId)
        {
            var placements = new List<Placement>();
            _getPlacement.Parameters.AddWithValue("@turn", turnId);

            using (var select = _getPlacement.ExecuteReader())
            {
                while (select.Read())
                {
                    placements.Add(new Placement(select.GetInt32(1), select.GetInt32(2),
                        (Direction) select.GetInt32(3),
                        _buildings.Find(building => building.id == select.GetInt32(0))));
                }
            }

            return placements;
        }

        /// <summary>
        /// Identifies the position by piece count, sorted piece ids and board string, and returns
        /// the id of the first matching row, or -1 when there is none.
        /// </summary>
        public int GetTurn(Turn turn)
        {
            _getTurn.Parameters.AddWithValue("@number_of_pieces", turn.board.placedBuildings.Count);
            _getTurn.Parameters.AddWithValue("@ids_of_pieces", PiecesToString(turn));
            _getTurn.Parameters.AddWithValue("@board", BoardToString(turn));

            using (var rdr = _getTurn.ExecuteReader())
            {
                while (rdr.Read())
                {
                    return rdr.GetInt32(0);
                }
            }

            return -1;
        }

        /// <summary>
        /// Writes each cell as a two-digit number with no separator, so cells 0, 3 and 12 give
        /// "000312" and every cell takes exactly two characters.
        /// </summary>
        private static string BoardToString(Turn turn)
        {
            return string.Join("", turn.board.GetRepresentation().Select(i => $"{i:00}"));
        }

        /// <summary>
        /// Sorting makes the key independent of placement order: pieces placed as 5, 1, 3 give
        /// "1|3|5".
        /// </summary>
        private static string PiecesToString(Turn turn)
        {
            var ids = new List<int>();
            foreach (var placement in turn.board.placedBuildings)
            {
                ids.Add(placement.building.id);
            }

            ids.Sort();
            return string.Join("|", ids);
        }

        private void OpenDb()
        {
            _db = new SqliteConnection(Memory.Memory.DatabaseString);
            // this opens the connection:
            _db.Open();
            
            _getTurn = _db.CreateCommand();
            // The inner select narrows rows by piece count and piece ids before the board string
            // is compared.
            _getTurn.CommandText =
                "SELECT id FROM (SELECT id, board FROM turns WHERE number_of_pieces = @number_of_pieces AND ids_of_pieces = @ids_of_pieces) WHERE board = @board;";
            
            _getPlacement = _db.CreateCommand();
            _getPlacement.CommandText =
                "SELECT id_of_piece, x, y, direction FROM turn_placements INNER JOIN (SELECT placement FROM turn_to_placement WHERE turn = @turn) ON id=placement;";
            
            _getNextTurnBlack = _db.CreateCommand();
            _getNextTurnBlack.CommandText =
                "SELECT id FROM turns INNER JOIN (SELECT \"to\" FROM turn_to_turn WHERE \"from\" = @id) ON id=\"to\" AND score_black>score_white;";
            
            _getNextTurnWhite = _db.CreateCommand();
            _getNextTurnWhite.CommandText =
                "SELECT id FROM turns INNER JOIN (SELECT \"to\" FROM turn_to_turn WHERE \"from\" = @id) ON id=\"to\" AND score_black<score_white;";
        }

        /// <summary>
        /// Must follow OpenDb, since it disposes and closes the objects OpenDb created.
        /// </summary>
        private void CloseDb()
        {
            _getTurn.Dispose();
            _getPlacement.Dispose();
            _getNextTurnWhite.Dispose();
            _getNextTurnBlack.Dispose();
            _db.Close();
        }

        /// <summary>
        /// The copy carries no database state; its constructor only rebuilds the building list.
        /// </summary>
        protected override Filter specialDeepCopy()
        {
            return new DoIKnowIt();
        }
    }
}
