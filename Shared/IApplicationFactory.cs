namespace Shared
{
    /// <summary>
    /// Makes the brand's App for the platform head to load.
    /// </summary>
    public interface IApplicationFactory
    {
        App Create();
    }
}
