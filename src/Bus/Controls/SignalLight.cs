/*
 * Enumerates two signal light sides: Right (value 0) and Left (value 1).
 */
namespace Bus.Controls
{
    public enum SignalLight
    {
        Right,
        Left
    }
}
