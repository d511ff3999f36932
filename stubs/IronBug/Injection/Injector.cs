// Substituto da biblioteca IronBug.
using SimpleInjector;

namespace IronBug.Injection
{
    public static class Injector
    {
        public static Container Container { get; set; }
    }
}
