/// <summary>
/// Pages to display, related to itemsPerPage
/// </summary>
public enum KGFeItemsPerPage
{
    /// <summary>
    /// Each value equals its item count, so a cast to int gives the page size directly.
    /// </summary>
    e10 = 10,
    e25 = 25,
    e50 = 50,
    e100 = 100,
    e250 = 250,
    e500 = 500,
}
