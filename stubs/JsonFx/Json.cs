// Stand-in for JsonFx (JsonFx.Json): JsonReader and JsonWriter hand on to System.Text.Json (public properties
// and fields, names as written); the reader provider interfaces and DataWriterProvider.ParseMediaType.
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value) => JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
    }

    public static class JsonWriter
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object data) => JsonSerializer.Serialize(data, data?.GetType() ?? typeof(object), Options);
    }

    public interface IDataReader
    {
        string ContentType { get; }
    }

    public interface IDataReaderProvider
    {
        IDataReader Find(string contentTypeHeader);
    }

    public class DataWriterProvider
    {
        /// <summary>The media type before any ';', trimmed; "" for none.</summary>
        public static string ParseMediaType(string type)
        {
            if (string.IsNullOrEmpty(type)) return "";
            int semicolon = type.IndexOf(';');
            return (semicolon < 0 ? type : type.Substring(0, semicolon)).Trim();
        }
    }
}
