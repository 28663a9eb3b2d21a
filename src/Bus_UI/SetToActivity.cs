/*
 * Three activity settings: Active is 0 and the default, Inactive, and Toggle.
 */
namespace Bus_UI
{
    public enum SetToActivity
    {
        Active,
        Inactive,
        Toggle,
    }
}
