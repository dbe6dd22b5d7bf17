/// <summary>
/// Small helpers of the match engine.
/// </summary>
public static class cGameutil {
    /// <summary>
    /// Goal direction -1 gives ifNegative, +1 gives ifPositive.
    /// </summary>
    public static int convertGoalDir(int goalDirection, int ifNegative, int ifPositive) {
        return goalDirection < 0 ? ifNegative : ifPositive;
    }

    /// <summary>
    /// Reads a table of (input, score) pairs, sorted by input, as a piecewise-linear curve; inputs
    /// outside the table take the score at its nearer end.
    /// </summary>
    public static float scoreFromArray(float x, float[] table) {
        if (x <= table [0]) {
            return table [1];
        }
        for (int i = 2; i < table.Length; i += 2) {
            if (x <= table [i]) {
                float f = (x - table [i - 2]) / (table [i] - table [i - 2]);
                return table [i - 1] + f * (table [i + 1] - table [i - 1]);
            }
        }
        return table [table.Length - 1];
    }
}
