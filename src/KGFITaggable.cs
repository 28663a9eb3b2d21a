/// <summary>
/// Interface for any object that carries tags.
/// </summary>
public interface KGFITaggable
{
    /// <summary>
    /// Return a list of tags used by an object
    /// </summary>
    /// <returns></returns>
    string[] GetTags();
}
