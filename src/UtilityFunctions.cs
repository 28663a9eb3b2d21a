using UnityEngine;
using UnityEngine.SceneManagement;
using Bus_UI;

/// <summary>
/// Small helpers shared by the menus and the game.
/// </summary>
public static class UtilityFunctions
{
    /// <summary>
    /// True while the game scene is the active one.
    /// </summary>
    public static bool IsInGame()
    {
        return SceneManager.GetActiveScene().buildIndex == Constants.GAME_LEVEL_1_SCENE_NUMBER;
    }

    /// <summary>
    /// The index, or current plus the index when addToCurrent. With stopAtEnd the result is kept
    /// within [lowest, highest), else it wraps round, e.g. 5 in [0, 4) gives 1.
    /// </summary>
    public static int CalculateSelectedId(int index, bool stopAtEnd, int lowest, int highest, bool addToCurrent, int current)
    {
        int selected = addToCurrent ? current + index : index;

        if (stopAtEnd)
        {
            return Mathf.Clamp(selected, lowest, highest - 1);
        }

        int range = highest - lowest;
        return ((selected - lowest) % range + range) % range + lowest;
    }

    public static void ChangeActiveState(GameObject theObject, bool active)
    {
        if (theObject.activeSelf != active)
        {
            theObject.SetActive(active);
        }
    }

    /// <summary>
    /// Sets the bool to true, to false or to its opposite.
    /// </summary>
    public static void SetActivityToBool(SetToActivity activity, ref bool value)
    {
        switch (activity)
        {
            case SetToActivity.Active:
                value = true;
                break;
            case SetToActivity.Inactive:
                value = false;
                break;
            case SetToActivity.Toggle:
                value = !value;
                break;
        }
    }

    /// <summary>
    /// True when each chosen axis of the two euler rotations differs by at most the tolerance in
    /// degrees, going the short way round, e.g. 350 and 10 differ by 20.
    /// </summary>
    public static bool RoughlyEqualRotations(Vector3 a, Vector3 b, float tolerance, bool x, bool y, bool z)
    {
        return (!x || AngleDifference(a.x, b.x) <= tolerance)
            && (!y || AngleDifference(a.y, b.y) <= tolerance)
            && (!z || AngleDifference(a.z, b.z) <= tolerance);
    }

    private static float AngleDifference(float a, float b)
    {
        float difference = Mathf.Abs(a - b) % 360f;
        return Mathf.Min(difference, 360f - difference);
    }
}
