/*
 * Scene kinds; NONE is 0, so a default TypeOfScene value is NONE.
 */
namespace Bus_UI
{
    public enum TypeOfScene
    {
        NONE,
        MAIN_MENU,
        GAME,
        THIS_SCENE,
        PREVIOUS_SCENE,
    }
}
