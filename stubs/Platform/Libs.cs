// Stand-in for the maker's platform libraries Braroro.Elvovia.Libs.DependencyInjection and
// Braroro.Elvovia.Libs.Serialization, which are not to be had here: the members the adapter calls,
// handed on to Microsoft.Extensions.DependencyInjection and Newtonsoft.Json.
using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace Braroro.Elvovia.Libs.DependencyInjection
{
    public interface IDependencyResolver
    {
        T Resolve<T>();
    }

    /// <summary>Resolves from the host's service provider.</summary>
    public class DependencyResolver : IDependencyResolver
    {
        private readonly IServiceProvider serviceProvider;

        public DependencyResolver(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        public T Resolve<T>() => serviceProvider.GetRequiredService<T>();
    }
}

namespace Braroro.Elvovia.Libs.Serialization
{
    public interface IJsonSerializer
    {
        string Serialize(object value);

        T Deserialize<T>(string json);

        /// <summary>Reads the file, relative to the program's folder when the path is relative.</summary>
        T DeserializeFile<T>(string path);
    }

    public class JsonSerializer : IJsonSerializer
    {
        public string Serialize(object value) => JsonConvert.SerializeObject(value);

        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        public T DeserializeFile<T>(string path) =>
            Deserialize<T>(File.ReadAllText(Path.IsPathRooted(path) ? path : Path.Combine(AppContext.BaseDirectory, path)));
    }
}
