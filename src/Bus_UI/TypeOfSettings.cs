/*
 * Settings kinds, with NONE at 0 and CONTROLSCHEME last at 4.
 */
namespace Bus_UI
{
    public enum TypeOfSettings
    {
        NONE,
        MUSIC,
        SOUND_EFFECTS,
        HIGH_QUALITY,
        CONTROLSCHEME
    }
}
