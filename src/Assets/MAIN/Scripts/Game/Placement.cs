/*
 * Bundles a board position, a turn direction and a building into one move. Equality and hashing
 * compare all three by value, so two separately built placements of the same move match in
 * SequenceEqual and List.Remove calls.
 */
namespace cathedral {
	/**
	 * Constructs a tuple of coordinate, building and direction information
	 */
	public class Placement
    {
        public Position position { get; }
		public Direction direction {get; }
		public Building building {get;}

		public Placement(Position position, Direction direction, Building building) {
			this.position = position;
			this.direction = direction;
			this.building = building;
		}

		public Placement(int x, int y, Direction direction, Building building)
			: this(new Position(x, y), direction, building) {

		}

        public override bool Equals(object obj) {
            // EqualityComparer.Default tolerates null fields. Position compares by x and y, and
            // Building by id, name and color.
            return obj is Placement placement &&
                   System.Collections.Generic.EqualityComparer<Position>.Default.Equals(position, placement.position) &&
                   this.direction == placement.direction &&
                   System.Collections.Generic.EqualityComparer<Building>.Default.Equals(building, placement.building);
        }

        public override int GetHashCode() {
            // Hashes the same three parts that Equals compares, so equal placements always hash
            // alike.
            return (position, this.direction, building).GetHashCode();
        }

        public override string ToString() {
            return "Building: " + building + " Position: " + position + " Direction" + this.direction;
        }
	}
}
