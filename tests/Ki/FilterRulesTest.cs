/*
 * Checks each AI filter's selection rule on real positions. Play builds a game,
 * PossibleTurns.getTurnsFor lists the legal turns for the side to move, and the test then looks at
 * filter.outgoing or at the state the filter exposes. Several tests run one filter instance on
 * more than one game, which shows that fields such as ToFarBehind, Building or PlacementsInPeril
 * are set afresh on each run. The last test covers execute's fallback: when a filter keeps nothing
 * or runs past maxExecutionTimeInMs, execute returns the incoming list unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using ki;
using ki.helper;
using Xunit;

namespace Kivi.Tests.Ki
{
    /// <summary>Each filter's rule, on games played through cathedral.Game.</summary>
    public class FilterRulesTest
    {
        /// <summary>
        /// Applies each placement as the next turn, all facing Direction._0, so the first tuple is
        /// the opening move (id 23, the cathedral, in every scenario). Assert.True fails the test
        /// as soon as a move is refused. Without it, a scenario could continue silently on a board
        /// that is one piece short.
        /// </summary>
        internal static cathedral.Game Play(params (int x, int y, int id)[] placements)
        {
            var game = new cathedral.Game();
            foreach (var (x, y, id) in placements)
            {
                Assert.True(game.takeTurn(new Placement(x, y, Direction._0, Building.GetBuilding(id))));
            }
            return game;
        }

        /// <summary>
        /// Reads outgoing instead of execute's return value, because execute hands back the
        /// incoming list when the filter keeps nothing. outgoing is what the filter itself kept.
        /// Passing no list means every legal turn of the side to move.
        /// </summary>
        private static List<PossibleTurn> Run(Filter filter, cathedral.Game game, List<PossibleTurn> incoming = null)
        {
            filter.execute(game, incoming ?? PossibleTurns.getTurnsFor(game));
            return filter.outgoing;
        }

        /// <summary>
        /// The piece's own score. The high, low and behind-in-score assertions compare against it.
        /// </summary>
        private static int Score(PossibleTurn turn) => turn.placement.building.score();

        // Black to move; White can close the top left corner with a stable at (0, 2).
        internal static cathedral.Game WhiteThreatensTheCorner(bool blackInTheCorner) =>
            Play((6, 6, 23), blackInTheCorner ? (0, 0, 1) : (8, 3, 1), (2, 1, 15), (2, 6, 6), (9, 9, 12));

        /// <summary>
        /// After only the cathedral, the side to move has its full set, so HighestBuildingScore
        /// should keep score-5 pieces and LowestBuildingScore score-1 pieces. The colour check
        /// shows the low filter stays with Black's pieces.
        /// </summary>
        [Fact]
        public void BuildingScoreFiltersKeepTheHighestOrTheLowestPieces()
        {
            var game = Play((6, 6, 23));
            var highest = Run(new HighestBuildingScore(), game);
            var lowest = Run(new LowestBuildingScore(), game);
            // NotEmpty comes first because Assert.All passes vacuously on an empty list. The same
            // guard appears throughout.
            Assert.NotEmpty(highest);
            Assert.All(highest, t => Assert.Equal(5, Score(t)));
            Assert.All(lowest, t => Assert.Equal(1, Score(t)));
            Assert.All(lowest, t => Assert.Equal(Color.Black, t.placement.building.color));
        }

        [Fact]
        public void BoardFiltersKeepFreeTilesAndTheCentreForTheCathedral()
        {
            // Cathedral, then Black, White, Black, White, so Black is to move and already owns
            // area. The fit-to-space test expects Black_Owned tiles on this same position.
            var owned = Play((6, 6, 23), (2, 1, 4), (9, 9, 12), (0, 2, 2), (8, 9, 12));
            var incoming = PossibleTurns.getTurnsFor(owned);
            Assert.Contains(incoming, t => t.placement.position.x == 0 && t.placement.position.y == 0);
            var free = Run(new OnFreeTile(), owned);
            Assert.NotEmpty(free);
            // OnFreeTile keeps a turn only if its anchor position is Color.None on the current
            // board.
            Assert.All(free, t => Assert.Equal(Color.None, owned.getBoard().GetColorOfPosition(t.placement.position)));

            // On a fresh game the cathedral filter keeps anchors with both coordinates in 3..6.
            // Once the cathedral is down it keeps every incoming turn, so the counts match.
            var cathedral = Run(new GoodCathedralPlacement(), new cathedral.Game());
            Assert.NotEmpty(cathedral);
            Assert.All(cathedral, t => Assert.InRange(t.placement.position.x, 3, 6));
            Assert.All(cathedral, t => Assert.InRange(t.placement.position.y, 3, 6));
            Assert.Equal(incoming.Count, Run(new GoodCathedralPlacement(), owned).Count);
        }

        /// <summary>
        /// One filter instance serves three games, so ToFarBehind must be recomputed on each run
        /// rather than stay set.
        /// </summary>
        [Fact]
        public void DoNotFallBehindKeepsPiecesThatKeepTheScoreAndTheBiggestWhenTooFarBehind()
        {
            var filter = new DoNotFallBehindOpponentInScore();
            // Black has placed one piece, so White trails by that piece's score. The filter keeps
            // pieces scoring at least 4 and does not yet count as too far behind.
            var behind = Run(filter, Play((6, 6, 23), (1, 1, 6)));
            Assert.NotEmpty(behind);
            Assert.All(behind, t => Assert.True(Score(t) >= 4));
            Assert.False(filter.ToFarBehind);

            // After three Black pieces against two White ones, the side to move is too far behind
            // and only score-5 pieces remain. A fresh game then clears the flag.
            var tooFar = Run(filter, Play((6, 6, 23), (2, 2, 8), (9, 9, 12), (2, 6, 9), (9, 8, 12), (7, 2, 11)));
            Assert.True(filter.ToFarBehind);
            Assert.All(tooFar, t => Assert.Equal(5, Score(t)));
            Run(filter, new cathedral.Game());
            Assert.False(filter.ToFarBehind);
        }

        [Fact]
        public void SamePartAndMirrorFollowTheOpponentsLastPiece()
        {
            // Black's last piece is id 1 at (1, 2) and White is to move. SamePartAsOpponent
            // expects White's counterpart, id 12, and records it in Building.
            var game = Play((6, 6, 23), (1, 2, 1));
            var same = new SamePartAsOpponent();
            Assert.All(Run(same, game), t => Assert.Equal(12, t.placement.building.id));
            Assert.Equal(12, same.Building.id);
            // With only the cathedral placed there is no opponent piece to follow, and Building
            // goes back to null.
            Run(same, Play((6, 6, 23)));
            Assert.Null(same.Building);

            // For this piece each mirrored coordinate is 9 minus the original. Middle flips both
            // (1, 2) to (8, 7), Horizontal flips y to (1, 7), and Vertical flips x to (8, 2). Each
            // mode yields exactly one turn with id 12.
            var expected = new Dictionary<MirrorOpponent.Mirror, Position>
            {
                [MirrorOpponent.Mirror.Middle] = new Position(8, 7),
                [MirrorOpponent.Mirror.Horizontal] = new Position(1, 7),
                [MirrorOpponent.Mirror.Vertical] = new Position(8, 2),
            };
            foreach (var pair in expected)
            {
                var mirrored = Run(new MirrorOpponent(pair.Key), game);
                Assert.Equal(pair.Value, Assert.Single(mirrored).placement.position);
                Assert.Equal(12, mirrored[0].placement.building.id);
            }
            // With no opponent piece there is nothing to mirror, so the result is empty.
            Assert.Empty(Run(new MirrorOpponent(MirrorOpponent.Mirror.Middle), Play((6, 6, 23))));
        }

        [Fact]
        public void ThreatFiltersProtectPiecesPreventClaimsAndAvoidUnsafePositions()
        {
            // With Black's id-1 piece in the corner, exactly one placement is listed as in peril,
            // at (0, 0). Each kept turn's silhouette, shifted by its anchor, includes (0, 0).
            var protect = new ProtectFromCapture();
            var protecting = Run(protect, WhiteThreatensTheCorner(true));
            Assert.Equal(new Position(0, 0), Assert.Single(protect.PlacementsInPeril).position);
            Assert.NotEmpty(protecting);
            Assert.All(protecting, t => Assert.Contains(new Position(0, 0),
                t.placement.building.Silhouette(t.placement.direction).Select(p => p + t.placement.position)));

            // With Black's piece at (8, 3) instead, White's gains are recorded in EnemyGains. Each
            // kept turn must leave a board on which at least one of those gains can no longer be
            // placed, meaning placeBuilding returns false there.
            var game = WhiteThreatensTheCorner(false);
            var prevent = new PreventOpponentAreaClaim();
            var preventing = Run(prevent, game);
            Assert.NotEmpty(prevent.EnemyGains);
            Assert.NotEmpty(preventing);
            Assert.All(preventing, t => Assert.Contains(prevent.EnemyGains, gain => !t.GetBoard().copy().placeBuilding(gain.placement, true)));

            // PlaceOnSavePosition drops the id-1 placement at the threatened corner but keeps the
            // one at (4, 4).
            var safe = Run(new PlaceOnSavePosition(), game);
            Assert.DoesNotContain(safe, t => t.placement.building.id == 1 && t.placement.position.Equals(new Position(0, 0)));
            Assert.Contains(safe, t => t.placement.building.id == 1 && t.placement.position.Equals(new Position(4, 4)));
        }

        [Fact]
        public void RegionFiltersTakeTheBiggestGainAndTheCapturesThatGiveTheOpponentPoints()
        {
            // White's taverns stand at (0, 0) and (9, 9), and Black is to move. Each turn's
            // GetBoard is the board after that turn, so every kept turn must raise White's score
            // above the current game's. PlacementsToTake lists only White placements, including
            // the corner tavern.
            var game = Play((6, 6, 23), (2, 1, 4), (0, 0, 12), (5, 0, 1), (9, 9, 12));
            var increase = new IncreaseOpponentScore();
            var increasing = Run(increase, game);
            Assert.NotEmpty(increasing);
            Assert.All(increasing, t => Assert.True(t.GetBoard().score()[Color.White] > game.score()[Color.White]));
            Assert.Contains(increase.PlacementsToTake, p => p.position.Equals(new Position(0, 0)));
            Assert.All(increase.PlacementsToTake, p => Assert.Equal(Color.White, p.building.color));

            // before is Black's current region size. Without the first flag, biggestRegion equals
            // each kept turn's growth. With it, biggestRegion equals growth plus the piece's
            // score; for example, growth 4 with a score-3 piece gives 7.
            int before = game.getBoard().regionSize(Color.Black);
            var without = new BiggestRegionGain(false, false);
            var gains = Run(without, game);
            Assert.NotEmpty(gains);
            Assert.All(gains, t => Assert.Equal(without.biggestRegion, t.GetBoard().regionSize(Color.Black) - before));
            var with = new BiggestRegionGain(true, false);
            Assert.All(Run(with, game), t => Assert.Equal(with.biggestRegion, t.GetBoard().regionSize(Color.Black) - before + Score(t)));
            // After only the cathedral, this filter keeps no turn at all.
            Assert.Empty(Run(new BiggestRegionGain(false, false), Play((6, 6, 23))));
        }

        [Fact]
        public void FitToSpaceFillsTheClaimedSpaceWithBigPieces()
        {
            // Every kept turn is anchored on a tile Black already owns, and the id-6 piece is
            // among them.
            var game = Play((6, 6, 23), (2, 1, 4), (9, 9, 12), (0, 2, 2), (8, 9, 12));
            var fitting = Run(new FitToSpace(), game);
            Assert.NotEmpty(fitting);
            Assert.All(fitting, t => Assert.Equal(Color.Black_Owned, game.getBoard().GetColorOfPosition(t.placement.position)));
            Assert.Contains(fitting, t => t.placement.building.id == 6);
        }

        [Fact]
        public void SelectAndSortFiltersKeepOrderTheTurns()
        {
            var game = Play((6, 6, 23), (2, 1, 4), (9, 9, 12), (0, 2, 2), (8, 9, 12));
            var incoming = PossibleTurns.getTurnsFor(game);
            // SelectFirstX and SelectLastX take the first and last three turns of the order they
            // are given.
            Assert.Equal(incoming.Take(3), Run(new SelectFirstX(3), game, incoming));
            Assert.Equal(incoming.Skip(incoming.Count - 3), Run(new SelectLastX(3), game, incoming));

            // Each sort is checked by comparing its result with a re-sorted copy of itself. The
            // ascending flag reverses the direction.
            var byScore = Run(new SortByScore(), game).Select(Score).ToList();
            Assert.Equal(byScore.OrderByDescending(s => s), byScore);
            var byScoreAscending = Run(new SortByScore(true), game).Select(Score).ToList();
            Assert.Equal(byScoreAscending.OrderBy(s => s), byScoreAscending);

            var difference = Run(new SortByScoreDifference(), game)
                .Select(t => t.GetBoard().score()[Color.Black] - t.GetBoard().score()[Color.White]).ToList();
            Assert.Equal(difference.OrderByDescending(d => d), difference);

            var region = Run(new SortByRegionGain(), game).Select(t => t.GetBoard().getClaimedArea(Color.Black)).ToList();
            Assert.Equal(region.OrderByDescending(r => r), region);

            // SortByPlacementColor puts free anchors first and Black_Owned anchors last. The
            // TakeWhile count equals the total count of None only if all free tiles form one
            // leading block.
            var colors = Run(new SortByPlacementColor(), game).Select(t => game.getBoard().GetColorOfPosition(t.placement.position)).ToList();
            Assert.Equal(Color.None, colors.First());
            Assert.Equal(Color.Black_Owned, colors.Last());
            Assert.Equal(colors.Count(c => c == Color.None), colors.TakeWhile(c => c == Color.None).Count());

            // On the opening candidates, the score sort must return the list in the order it was
            // given.
            var first = new cathedral.Game();
            var firstTurns = PossibleTurns.getTurnsFor(first);
            Assert.Equal(firstTurns, Run(new SortByScore(), first, firstTurns));
        }

        [Fact]
        public void ExecuteLetsTheTurnsThroughWhenAFilterLeavesNothingOrRunsPastItsTime()
        {
            // In each case execute's return equals incoming. For the empty filter, outgoing stays
            // empty and the last event is End. A 0 ms limit produces an Interrupted event, which
            // the empty filter never logs.
            var game = Play((6, 6, 23));
            var incoming = PossibleTurns.getTurnsFor(game);

            var empty = new BiggestRegionGain(false, false);
            Assert.Equal(incoming, empty.execute(game, incoming));
            Assert.Empty(empty.outgoing);
            Assert.Equal(ki.events.KiEventType.End, empty.events.Last().kiEventType);

            var slow = new PreventOpponentAreaClaim { maxExecutionTimeInMs = 0 };
            Assert.Equal(incoming, slow.execute(game, incoming));
            Assert.Contains(slow.events, e => e.kiEventType == ki.events.KiEventType.Interrupted);
            Assert.DoesNotContain(empty.events, e => e.kiEventType == ki.events.KiEventType.Interrupted);

            // The first run sleeps 300 ms against a 50 ms limit. Then the limit is raised to 1000
            // ms, and the 5000 ms run must still be cut off, returning incoming with outgoing left
            // empty.
            var late = new Sleeping { maxExecutionTimeInMs = 50 };
            late.execute(new cathedral.Game(), PossibleTurns.getTurnsFor(new cathedral.Game()));
            late.maxExecutionTimeInMs = 1000;
            Assert.Equal(incoming, late.execute(game, incoming));
            Assert.Empty(late.outgoing);
        }

        /// <summary>Takes 300 ms on the empty board and longer than any time limit on another.</summary>
        private class Sleeping : Filter
        {
            public Sleeping() : base("Sleeping") { }

            protected override List<PossibleTurn> filter(cathedral.Game game, List<PossibleTurn> possibleTurns)
            {
                // A fresh game already holds one turn (the start), so the empty board sleeps 300
                // ms and any later position sleeps 5000 ms.
                System.Threading.Thread.Sleep(game.turns.Count == 1 ? 300 : 5000);
                // Keeps one turn, so an empty outgoing can only come from the run being cut off.
                return possibleTurns.Take(1).ToList();
            }

            /// <summary>
            /// The class has no fields of its own, so a new instance serves as the copy.
            /// </summary>
            protected override Filter specialDeepCopy() => new Sleeping();
        }
    }
}
