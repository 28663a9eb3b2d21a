using UnityEngine;

namespace Traffic
{
    /// <summary>
    /// A point on a Bezier curve that traffic can drive to.
    /// </summary>
    [System.Serializable]
    public class BezierPoint
    {
        public Vector3 myPosition;
    }
}
