public class Constants {

    /// <summary>
    /// The play area shared by the spawner and the enemies. These start values are wide; the
    /// GameController's SetBoundary tightens each one to the visible screen.
    /// </summary>
    public class Boundary {
        public static float xMin = -100f;
        public static float xMax = 100f;
        public static float yMin = -100f;
        public static float yMax = 100f;
    }

    public class Coins {
        /// <summary>
        /// Price of the first, second and third continue of a session.
        /// </summary>
        public static readonly int[] CONTINUE_UNIT = { 50, 100, 200 };
    }
}
