/// <summary>
/// Interface for an object that can be validated. The result is a message list, which also has a severity (Info, Warning, Error, Fatal)
/// </summary>
public interface KGFIValidator
{
    /// <summary>
    /// Returns the collected messages rather than throwing on invalid state.
    /// </summary>
    KGFMessageList Validate();
}
