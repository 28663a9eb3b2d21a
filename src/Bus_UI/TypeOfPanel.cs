/*
 * Identifies UI panels by type; NONE is 0 and the default, so an unset TypeOfPanel field reads
 * NONE.
 */
namespace Bus_UI
{
    public enum TypeOfPanel
    {
        NONE,
        MAIN_MENU,
        LEVEL_SELECT,
        SHOP,
        GARAGE,
        GAME_SCREEN_PAUSE,
        GAME_SCREEN_CONTROLS,
        GAME_SCREEN_PASSENGERS,
        GAME_SCREEN_WIN,
        GAME_SCREEN_LOSE,
        GO_BACK_SCREEN,
        CUSTOMIZE_RIDE,
        MAIN_MENU_TUTORIAL
    }
}
