using cathedral;

namespace Kivi.Tests
{
    /// <summary>Games played by Kivi (biggest region gain with stones, then highest building score), to replay.</summary>
    public static class Games
    {
        /// <summary>After these placements White, to move, has no possible turn left; Black can still place its square.</summary>
        public static readonly (int x, int y, int id, Direction direction)[] ToTheEnd =
        {
            (1, 1, 23, Direction._270), (5, 1, 8, Direction._0), (8, 1, 21, Direction._180), (1, 8, 10, Direction._0),
            (8, 4, 22, Direction._180), (4, 8, 11, Direction._90), (8, 7, 19, Direction._0), (1, 4, 9, Direction._90),
            (6, 8, 16, Direction._270), (3, 5, 7, Direction._0), (5, 5, 20, Direction._270), (3, 3, 5, Direction._90),
            (6, 2, 18, Direction._0), (4, 3, 4, Direction._0), (6, 5, 14, Direction._0), (1, 6, 3, Direction._0),
            (9, 8, 14, Direction._90), (1, 9, 3, Direction._180), (8, 0, 13, Direction._0), (2, 0, 2, Direction._0),
            (9, 3, 13, Direction._90), (3, 9, 2, Direction._0), (9, 6, 12, Direction._0), (0, 0, 1, Direction._0),
            (5, 7, 12, Direction._0), (4, 0, 1, Direction._0),
        };

        /// <summary>A game that ends in a draw: no one can place, both have 7 points left.</summary>
        public static readonly (int x, int y, int id, Direction direction)[] Draw =
        {
            (6, 2, 23, Direction._90), (2, 2, 10, Direction._90), (8, 8, 21, Direction._270), (1, 1, 11, Direction._180),
            (5, 8, 22, Direction._270), (1, 5, 8, Direction._0), (8, 1, 19, Direction._0), (2, 8, 9, Direction._90),
            (8, 4, 20, Direction._270), (4, 0, 6, Direction._0), (6, 5, 18, Direction._0), (3, 6, 5, Direction._270),
            (5, 4, 16, Direction._180), (3, 4, 3, Direction._270), (7, 7, 14, Direction._270), (0, 9, 3, Direction._270),
            (9, 8, 14, Direction._90), (4, 5, 2, Direction._0), (6, 0, 13, Direction._0), (3, 8, 2, Direction._90),
            (7, 3, 13, Direction._90), (0, 7, 1, Direction._0), (6, 9, 12, Direction._0), (0, 3, 1, Direction._0),
            (9, 0, 12, Direction._0),
        };

        /// <summary>
        /// Builds the Placement for one table entry, looking the piece up by id. Entries must be
        /// replayed in table order: each is only accepted on the board that the earlier entries
        /// built, and the tests assert that takeTurn succeeds for every one. Reordering or editing
        /// an entry breaks every later takeTurn call.
        /// </summary>
        public static Placement Placement((int x, int y, int id, Direction direction) p) =>
            new Placement(p.x, p.y, p.direction, Building.GetBuilding(p.id));
    }
}
