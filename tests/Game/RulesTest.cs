using cathedral;
using Xunit;

namespace Kivi.Tests.Game
{
    /// <summary>The rules of Cathedral as cathedral.Game plays them.</summary>
    public class RulesTest
    {
        /// <summary>
        /// Direction defaults to _0.
        /// </summary>
        private static Placement At(int x, int y, int id, Direction direction = Direction._0)
        {
            return new Placement(x, y, direction, Building.GetBuilding(id));
        }

        private static cathedral.Game WithCathedral()
        {
            var game = new cathedral.Game();
            Assert.True(game.takeTurn(At(6, 6, 23)));
            return game;
        }

        [Fact]
        public void TheCathedralComesFirstThenBlackAndWhiteAlternate()
        {
            var game = new cathedral.Game();
            Assert.Equal(Color.Blue, game.getCurrentPlayer());
            Assert.False(game.takeTurn(At(0, 0, 1)));
            Assert.False(game.takeTurn(At(0, 0, 12)));
            Assert.True(game.takeTurn(At(6, 6, 23)));

            Assert.Equal(Color.Black, game.getCurrentPlayer());
            Assert.False(game.takeTurn(At(0, 0, 12)));
            Assert.True(game.takeTurn(At(0, 0, 1)));

            Assert.Equal(Color.White, game.getCurrentPlayer());
            Assert.False(game.takeTurn(At(9, 9, 1)));
            Assert.True(game.takeTurn(At(9, 9, 12)));
            Assert.Equal(Color.Black, game.getCurrentPlayer());
        }

        [Fact]
        public void APieceOutsideTheBoardOrOnAnotherPieceIsRefused()
        {
            var game = WithCathedral();
            // Each of these is refused, and turns keeps its two entries. One row further down, id
            // 4 fits.
            Assert.False(game.takeTurn(At(10, 0, 1)));
            Assert.False(game.takeTurn(At(0, 0, 4)));
            Assert.False(game.takeTurn(At(6, 6, 1)));
            Assert.False(game.takeTurn(At(5, 5, 6)));
            Assert.Equal(2, game.turns.Count);
            Assert.True(game.takeTurn(At(0, 1, 4)));
        }

        [Fact]
        public void AClosedRegionBecomesItsOwnersAndALoneEnemyPieceInItIsCaptured()
        {
            var game = WithCathedral();
            Assert.True(game.takeTurn(At(2, 1, 4)));
            Assert.True(game.takeTurn(At(0, 0, 12)));
            Assert.True(game.takeTurn(At(5, 0, 1)));
            Assert.True(game.takeTurn(At(9, 9, 12)));
            int whiteTaverns = game.getBoard().freeBuildings[Building.GetBuilding(12)];
            var sameBoard = game.getBoard().copy();
            sameBoard.GetRepresentation();

            // Applying the same move straight to the copied board gives the same result, so
            // placeBuilding alone claims the region and captures.
            Assert.True(game.takeTurn(At(0, 2, 2)));
            Assert.True(sameBoard.placeBuilding(At(0, 2, 2)));
            Assert.Equal(game.getBoard().GetRepresentation(), sameBoard.GetRepresentation());

            var board = game.getBoard();
            Assert.Equal(Color.Black_Owned, board.GetColorOfPosition(0, 0));
            Assert.Equal(Color.Black_Owned, board.GetColorOfPosition(1, 1));
            Assert.Equal(Color.None, board.GetColorOfPosition(4, 4));
            // Black's claimed region covers 4 tiles, and (4,4) stays unowned.
            Assert.Equal(4, board.getClaimedArea(Color.Black));
            Assert.DoesNotContain(board.placedBuildings, p => p.building.id == 12 && p.position.x == 0);
            // The captured white tavern goes back into White's free stock.
            Assert.Equal(whiteTaverns + 1, board.freeBuildings[Building.GetBuilding(12)]);

            // White cannot build in Black's region, but Black can.
            Assert.False(game.takeTurn(At(1, 1, 13)));
            Assert.True(game.takeTurn(At(8, 0, 12)));
            Assert.True(game.takeTurn(At(1, 1, 1)));
        }

        [Fact]
        public void TheScoreIsTheSizeOfThePiecesNotYetPlaced()
        {
            var game = WithCathedral();
            int black = game.score()[Color.Black];
            Assert.Equal(black, game.score()[Color.White]);
            Assert.True(game.takeTurn(At(1, 1, 6)));
            // Id 6 covers 4 tiles, so Black's score drops by 4.
            Assert.Equal(black - 4, game.score()[Color.Black]);
            Assert.Equal(black, game.score()[Color.White]);
        }

        [Fact]
        public void UndoTakesBackTheLastTurnAndForfeitPassesToTheOtherPlayer()
        {
            var game = WithCathedral();
            Assert.True(game.takeTurn(At(1, 1, 6)));
            game.undoLastTurn();
            Assert.Equal(2, game.turns.Count);
            Assert.Empty(game.getBoard().placedBuildings.FindAll(p => p.building.id == 6));
            Assert.Equal(Color.Black, game.getCurrentPlayer());

            var board = game.getBoard();
            game.forfeitTurn();
            Assert.Equal(Color.White, game.getCurrentPlayer());
            // Forfeiting keeps the same board, which is equal and has the same hash.
            Assert.Equal(board, game.getBoard());
            Assert.Equal(board.GetHashCode(), game.getBoard().GetHashCode());
            Assert.Single(game.getBoard().placedBuildings);
            // After the forfeit it is White's move, so Black's id 6 is refused.
            Assert.False(game.takeTurn(At(1, 1, 6)));
            Assert.True(game.takeTurn(At(1, 1, 17)));

            // undoLastTurn returns the game, so the calls chain; one entry remains after four
            // undos.
            game.undoLastTurn().undoLastTurn().undoLastTurn().undoLastTurn();
            Assert.Single(game.turns);
        }
    }
}
