/*
 * Popup kinds, with NONE first so it is the zero default.
 */
namespace Bus_UI
{
    public enum TypeOfPopup
    {
        NONE,
        RATE_GAME,
        SETTINGS,
        TUTORIAL,
        NOT_ENOUGH_GOLD,
    }
}
