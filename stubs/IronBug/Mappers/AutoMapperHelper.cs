// Substituto da biblioteca IronBug.
using AutoMapper;
using IronBug.Injection;

namespace IronBug.Mappers
{
    public static class AutoMapperHelper
    {
        internal static IMapper Mapper => Injector.Container.GetInstance<IMapper>();

        public static Mapping<TSource> Map<TSource>(this TSource source)
        {
            return new Mapping<TSource>(source);
        }
    }
}
