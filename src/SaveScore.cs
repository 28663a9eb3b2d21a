using UnityEngine;
using WelbeVel.Events;
using Bus_UI;

/// <summary>
/// The player's money, settings and counters, each kept in PlayerPrefs under its own name so
/// they are read back on the next run. Follows SettingsEvent for the on/off settings.
/// </summary>
public class SaveScore : Singleton<SaveScore>
{
    /// <summary>
    /// Whether a popup is open; the level's clock stands still while one is.
    /// </summary>
    public enum PopUpState
    {
        NoPopUp,
        PopUpShown,
    }

    public PopUpState ThePopUpState { get; set; }

    public int Money
    {
        get { return PlayerPrefs.GetInt("Money", 0); }
        set { SaveInt("Money", value); }
    }

    public bool MusicOn { get { return GetBool("MusicOn", true); } }
    public bool SoundsEffectsOn { get { return GetBool("SoundsEffectsOn", true); } }
    public bool QualityHigh { get { return GetBool("QualityHigh", true); } }

    /// <summary>
    /// The control scheme, 0 to 2.
    /// </summary>
    public int ControlSettings
    {
        get { return PlayerPrefs.GetInt("ControlSettings", 0); }
        set { SaveInt("ControlSettings", value); }
    }

    /// <summary>
    /// 0 while the music is off.
    /// </summary>
    public float MusicVolume
    {
        get { return MusicOn ? PlayerPrefs.GetFloat("MusicVolume", 1f) : 0f; }
    }

    /// <summary>
    /// 0 while the sound effects are off.
    /// </summary>
    public float SoundEffectsVolume
    {
        get { return SoundsEffectsOn ? PlayerPrefs.GetFloat("SoundEffectsVolume", 1f) : 0f; }
    }

    public int AmountOfLogins
    {
        get { return PlayerPrefs.GetInt("AmountOfLogins", 0); }
        set { SaveInt("AmountOfLogins", value); }
    }

    public bool AskForRating
    {
        get { return GetBool("AskForRating", true); }
        set { SetBool("AskForRating", value); }
    }

    public bool AlreadyAskedForRating
    {
        get { return GetBool("AlreadyAskedForRating", false); }
        set { SetBool("AlreadyAskedForRating", value); }
    }

    public bool LikedOnFaceBook
    {
        get { return GetBool("LikedOnFaceBook", false); }
        set { SetBool("LikedOnFaceBook", value); }
    }

    /// <summary>
    /// The PlayerPrefs int "DisableAds", 1 once ads are bought off; ShowAds reads it directly.
    /// </summary>
    public bool DisableAds
    {
        get { return GetBool("DisableAds", false); }
        set { SetBool("DisableAds", value); }
    }

    void OnEnable()
    {
        EventSystem.Instance.AddListener<SettingsEvent>(HandleSettingsEvent);
    }

    void OnDisable()
    {
        EventSystem.Instance.RemoveListener<SettingsEvent>(HandleSettingsEvent);
    }

    public void SaveLevelData()
    {
        foreach (CarType carType in new[] { CarType.Bus, CarType.Taxi })
        {
            LevelPack[] packs = Singleton<GameManager>.Instance.LevelPacksOf(carType);
            for (int i = 0; i < packs.Length; i++)
            {
                for (int j = 0; j < packs[i].LevelsOfThisPack.Length; j++)
                {
                    PlayerPrefs.SetString(GameManager.LevelSaveKey(carType, i, j), packs[i].LevelsOfThisPack[j].GetSaveData());
                }
            }
        }
        PlayerPrefs.Save();
    }

    public void SaveCustomizationData()
    {
        BusTaxiSwitcher switcher = Singleton<BusTaxiSwitcher>.Instance;
        foreach (CarCustomization[] cars in new[] { switcher.CarDataBus, switcher.CarDataTaxi })
        {
            for (int i = 0; i < cars.Length; i++)
            {
                SetBool(CustomizationManager.CarSaveKey(cars[i].CarType, i), cars[i].Unlocked);
                for (int j = 0; j < cars[i].CarPaintLength; j++)
                {
                    SetBool(CustomizationManager.PaintSaveKey(cars[i].CarType, i, j), cars[i].CarPaints[j].Unlocked);
                }
                SaveInt(CustomizationManager.SelectedPaintSaveKey(cars[i].CarType, i), cars[i].CurrentCarPaintIndex);
            }
        }

        CustomizationManager manager = Singleton<CustomizationManager>.Instance;
        for (int i = 0; i < manager.DriverLength; i++)
        {
            SetBool(CustomizationManager.DriverSaveKey(i), manager.Drivers[i].Unlocked);
        }
        SaveInt(CustomizationManager.SelectedCarSaveKey(manager.CarData[0].CarType), manager.SelectedCar);
        SaveInt(CustomizationManager.SELECTED_DRIVER_SAVE_KEY, manager.SelectedDriver);
    }

    /// <summary>
    /// The named setting follows the activity and is saved; the sound sources then take the
    /// volumes, so music off silences the music and sound effects off the effects.
    /// </summary>
    private void HandleSettingsEvent(SettingsEvent e)
    {
        string key;
        switch (e.TheTypeOfSettings)
        {
            case TypeOfSettings.MUSIC:
                key = "MusicOn";
                break;
            case TypeOfSettings.SOUND_EFFECTS:
                key = "SoundsEffectsOn";
                break;
            case TypeOfSettings.HIGH_QUALITY:
                key = "QualityHigh";
                break;
            default:
                return;
        }

        bool on = GetBool(key, true);
        UtilityFunctions.SetActivityToBool(e.SetToActivity, ref on);
        SetBool(key, on);

        Singleton<AudioManager>.Instance.AdjustVolumeSources();
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        SaveInt(key, value ? 1 : 0);
    }

    private static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
