/*
 * Checks that starting opens the menu scene with the GameManager and main menu, and that the saved
 * login count goes from 1 to 2 across a restart.
 */
using Bus_UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void TheStartLoadsTheManagersAndShowsTheMainMenuCountingTheLogin()
    {
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.Contains("panel MAIN_MENU", Run("show"));
        Assert.Equal(1, Singleton<SaveScore>.Instance.AmountOfLogins);
        Restart();
        Assert.Equal(2, Singleton<SaveScore>.Instance.AmountOfLogins);
    }
}
