namespace Traffic
{
    /// <summary>
    /// Manages the lines traffic can follow.
    /// </summary>
    public class WayPointManager
    {
        /// <summary>
        /// A line that traffic follows.
        /// </summary>
        [System.Serializable]
        public class Line
        {
        }
    }
}
