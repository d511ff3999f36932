// Parte da biblioteca IronBug, que nenhum registro de pacotes serve: refeita a partir do que o programa usa.
using SimpleInjector;

namespace IronBug.Injection
{
    public static class Injector
    {
        public static Container Container { get; set; }
    }
}
