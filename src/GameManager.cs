using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel.Events;
using Bus_UI;

/// <summary>
/// Holds the level packs of the bus and of the taxi and which pack and level are chosen, reads
/// the levels' saved progress at the start, and loads the scenes that are asked for.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    [SerializeField]
    private LevelPack[] levelPacksBus;
    [SerializeField]
    private LevelPack[] levelPacksTaxi;

    /// <summary>
    /// -1 while no pack or no level is chosen.
    /// </summary>
    private int currentLevelPackIndex = 0;
    private int currentLevelIndex = -1;

    /// <summary>
    /// The scene loaded before the active one, for PREVIOUS_SCENE; the menu until a scene is
    /// loaded from here.
    /// </summary>
    private int previousSceneIndex = Constants.MENU_SCREEN_SCENE_NUMBER;

    /// <summary>
    /// The panel the next scene's panel manager starts on, NONE for its first panel.
    /// </summary>
    public TypeOfPanel ForcedStartingPanel { get; set; }

    public int CurrentLevelPackIndex
    {
        get { return currentLevelPackIndex; }
    }

    public int CurrentLevelIndex
    {
        get { return currentLevelIndex; }
    }

    public LevelPack CurrentLevelPack
    {
        get { return currentLevelPackIndex >= 0 ? LevelPacksOf(Constants.CURRENT_CAR_TYPE)[currentLevelPackIndex] : null; }
    }

    public Level CurrentLevel
    {
        get { return CurrentLevelPack != null && currentLevelIndex >= 0 ? CurrentLevelPack.LevelsOfThisPack[currentLevelIndex] : null; }
    }

    /// <summary>
    /// The packs of the bus, or of the taxi.
    /// </summary>
    public LevelPack[] LevelPacksOf(CarType carType)
    {
        return carType == CarType.Taxi ? levelPacksTaxi : levelPacksBus;
    }

    /// <summary>
    /// The PlayerPrefs key of a level's saved string, e.g. "Level_Bus_0_2".
    /// </summary>
    public static string LevelSaveKey(CarType carType, int packIndex, int levelIndex)
    {
        return "Level_" + carType + "_" + packIndex + "_" + levelIndex;
    }

    private void OnEnable()
    {
        EventSystem.Instance.AddListener<SelectLevelPackEvent>(HandleSelectLevelPackEvent);
        EventSystem.Instance.AddListener<SelectLevelEvent>(HandleSelectLevelEvent);
        EventSystem.Instance.AddListener<RequestSwitchSceneEvent>(HandleRequestSwitchSceneEvent);
        EventSystem.Instance.AddListener<CarTypeSwitchEvent>(HandleCarTypeSwitchEvent);
    }

    private void OnDisable()
    {
        EventSystem.Instance.RemoveListener<SelectLevelPackEvent>(HandleSelectLevelPackEvent);
        EventSystem.Instance.RemoveListener<SelectLevelEvent>(HandleSelectLevelEvent);
        EventSystem.Instance.RemoveListener<RequestSwitchSceneEvent>(HandleRequestSwitchSceneEvent);
        EventSystem.Instance.RemoveListener<CarTypeSwitchEvent>(HandleCarTypeSwitchEvent);
    }

    /// <summary>
    /// Links each pack to the one before it and reads back every level's saved progress; a level
    /// never saved keeps the values it was given.
    /// </summary>
    private void Start()
    {
        foreach (CarType carType in new[] { CarType.Bus, CarType.Taxi })
        {
            LevelPack[] packs = LevelPacksOf(carType);
            for (int i = 0; i < packs.Length; i++)
            {
                packs[i].PreviousPack = i > 0 ? packs[i - 1] : null;
                Level[] levels = packs[i].LevelsOfThisPack;
                for (int j = 0; j < levels.Length; j++)
                {
                    levels[j].SetData(PlayerPrefs.GetString(LevelSaveKey(carType, i, j), levels[j].GetSaveData()));
                }
            }
        }
    }

    /// <summary>
    /// True once the first level of the first pack has been completed.
    /// </summary>
    public bool HasFinishedTutorial()
    {
        return LevelPacksOf(Constants.CURRENT_CAR_TYPE)[0].LevelsOfThisPack[0].Completed;
    }

    /// <summary>
    /// True for the last level of its pack.
    /// </summary>
    public bool LevelIsLastLevel(Level level)
    {
        foreach (LevelPack pack in LevelPacksOf(Constants.CURRENT_CAR_TYPE))
        {
            Level[] levels = pack.LevelsOfThisPack;
            if (levels[levels.Length - 1] == level)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The level that many further in the current pack, or null past its end.
    /// </summary>
    public Level GetNextLevel(int amount)
    {
        int index = currentLevelIndex + amount;
        Level[] levels = CurrentLevelPack.LevelsOfThisPack;
        return index >= 0 && index < levels.Length ? levels[index] : null;
    }

    /// <summary>
    /// Chooses a pack (or none) and tells which; no level of it is chosen yet.
    /// </summary>
    private void HandleSelectLevelPackEvent(SelectLevelPackEvent e)
    {
        if (e.isNull)
        {
            currentLevelPackIndex = -1;
        }
        else
        {
            int packCount = LevelPacksOf(Constants.CURRENT_CAR_TYPE).Length;
            currentLevelPackIndex = UtilityFunctions.CalculateSelectedId(e.index, e.stopAtEnd, 0, packCount, e.addToCurrentSelectedId, currentLevelPackIndex);
        }
        currentLevelIndex = -1;

        EventSystem.Instance.Raise(new SucceedSwitchLevelPackEvent(CurrentLevelPack));
    }

    /// <summary>
    /// Chooses a level of the current pack, only an unlocked level of an unlocked pack, then asks
    /// for the scene and panel the event names.
    /// </summary>
    private void HandleSelectLevelEvent(SelectLevelEvent e)
    {
        LevelPack pack = CurrentLevelPack;
        if (pack == null || !pack.Unlocked)
        {
            return;
        }

        int index = UtilityFunctions.CalculateSelectedId(e.index, e.stopAtEnd, 0, pack.LevelsOfThisPack.Length, e.addToCurrentSelectedId, currentLevelIndex);
        if (!pack.LevelsOfThisPack[index].Unlocked)
        {
            return;
        }
        currentLevelIndex = index;

        if (e.goToSceneAfterSelect != TypeOfScene.NONE)
        {
            EventSystem.Instance.Raise(new RequestSwitchSceneEvent(e.goToSceneAfterSelect));
        }
        if (e.goToPanelAfterSelect != TypeOfPanel.NONE)
        {
            EventSystem.Instance.Raise(new RequestSwitchPanelEvent(e.goToPanelAfterSelect, false));
        }
    }

    /// <summary>
    /// The packs of the other car type start from their first pack.
    /// </summary>
    private void HandleCarTypeSwitchEvent(CarTypeSwitchEvent e)
    {
        currentLevelPackIndex = 0;
        currentLevelIndex = -1;
    }

    private void HandleRequestSwitchSceneEvent(RequestSwitchSceneEvent e)
    {
        int activeScene = SceneManager.GetActiveScene().buildIndex;
        int sceneToLoad;

        switch (e.theSceneToGoTo)
        {
            case TypeOfScene.MAIN_MENU:
                sceneToLoad = Constants.MENU_SCREEN_SCENE_NUMBER;
                break;
            case TypeOfScene.GAME:
                sceneToLoad = Constants.GAME_LEVEL_1_SCENE_NUMBER;
                break;
            case TypeOfScene.THIS_SCENE:
                sceneToLoad = activeScene;
                break;
            case TypeOfScene.PREVIOUS_SCENE:
                sceneToLoad = previousSceneIndex;
                break;
            default:
                return;
        }

        if (sceneToLoad != activeScene)
        {
            previousSceneIndex = activeScene;
        }
        SceneManager.LoadScene(sceneToLoad);
    }
}
