// Substituto da biblioteca IronBug.
namespace IronBug.Mappers
{
    public class Mapping<TSource>
    {
        private readonly TSource _source;

        public Mapping(TSource source)
        {
            _source = source;
        }

        public TDestination To<TDestination>()
        {
            return AutoMapperHelper.Mapper.Map<TSource, TDestination>(_source);
        }
    }
}
