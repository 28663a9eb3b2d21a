namespace WelbeVel.Utility
{
    /// <summary>
    /// A storage backend for loading and saving, such as PlayerPrefs.
    /// </summary>
    public interface ILoadSave
    {
    }
}
