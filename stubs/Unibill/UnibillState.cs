// Stands in for the billing service's readiness state (Unibill).

/// <summary>
/// How the store came up.
/// </summary>
public enum UnibillState
{
    SUCCESS,
}
