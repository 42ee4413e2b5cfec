// Stand-in for the maker's framework (GALREVAN.Framework.ApiUtils): object mapping, handed to Mapster.
using System.Collections.Generic;
using Mapster;
using MapsterMapper;
using GALREVAN.Framework.Common;

namespace GALREVAN.Framework.ApiUtils
{
    public static class AutoMapperUtils
    {
        private static readonly IMapper _mapper = new Mapper();

        private static class IgnoreNull<TSource, TDest>
        {
            public static readonly IMapper Mapper = CreateMapper();

            private static IMapper CreateMapper()
            {
                var config = new TypeAdapterConfig();
                config.NewConfig<TSource, TDest>().IgnoreNullValues(true);
                return new Mapper(config);
            }
        }

        public static TDest AutoMap<TSource, TDest>(TSource source) => source == null ? default : _mapper.Map<TSource, TDest>(source);

        public static List<TDest> AutoMap<TSource, TDest>(List<TSource> source) => _mapper.Map<List<TSource>, List<TDest>>(source);

        public static Pagination<TDest> AutoMap<TSource, TDest>(Pagination<TSource> source) => _mapper.Map<Pagination<TSource>, Pagination<TDest>>(source);

        public static IMapper GetMapper<TSource, TDest>() => _mapper;

        public static IMapper GetIgnoreNullMapper<TSource, TDest>() => IgnoreNull<TSource, TDest>.Mapper;
    }
}
