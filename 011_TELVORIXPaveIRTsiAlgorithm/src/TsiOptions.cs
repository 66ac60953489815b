namespace TELVORIX.PaveIR.TsiAlgorithm
{
    /// <summary>
    /// We generally want to detect invalid TSI data, though sometimes we want to disable these checks.
    /// Therefore, I have added a global options class
    /// </summary>
    public static class TsiOptions
    {
        /// <summary>
        /// Checks if Timestamps of consecutive rows are increasing
        /// </summary>
        public static bool IsTimeStampOrderChecked { get; set; } = true;

        /// <summary>
        /// Checks if Distances of consecutive rows are increasing
        /// </summary>
        public static bool IsDistanceOrderChecked { get; set; } = true;
    }
}
