/*
 * Builds the App from the BrasaLix brand, passing null as the second argument.
 */
using Shared;

namespace BELLABEX
{
    public class ApplicationFactory : IApplicationFactory
    {
        public App Create()
        {
            return new App(new BrandBrasaLix(), null);
        }
    }
}
