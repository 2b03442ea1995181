using cathedral;

namespace Kivi.Tests
{
    /// <summary>Games played by Kivi (biggest region gain with stones, then highest building score), to replay.</summary>
    public static class Games
    {
        /// <summary>After these placements White, to move, has no possible turn left, and nor has anyone else.</summary>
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

        public static Placement Placement((int x, int y, int id, Direction direction) p) =>
            new Placement(p.x, p.y, p.direction, Building.GetBuilding(p.id));
    }
}
