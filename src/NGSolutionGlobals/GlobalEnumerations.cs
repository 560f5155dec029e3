namespace NGSolutionGlobals
{
    /// <summary>
    /// Enumerations shared by the solution.
    /// </summary>
    public class GlobalEnumerations
    {
        /// <summary>
        /// Release type of a plug-in.
        /// </summary>
        public enum NGPluginTypes
        {
            BETA,
            CUSTOM,
            NONE,
            STANDARD,
            UNKNOWN,
            X_CUSTOM_BETA
        }
    }
}
