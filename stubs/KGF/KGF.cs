// Stands in for the KGF utilities: the namespaces Constants.cs uses and the validators' message list.
namespace KGFUtils
{
}

namespace KGFUtils.Settings
{
}

/// <summary>
/// The messages a KGFIValidator collects.
/// </summary>
public class KGFMessageList
{
}
