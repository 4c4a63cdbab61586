/*
 * Loads config lists from JSON through a pluggable text loader and caches each list by file name.
 * The first GetData call for a name runs LoadFileFunc and deserializes a List<T>, including public
 * fields and reading enums by name; later calls return the same cached list.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameCommon
{
    public class DataFileManager
    {
        private static DataFileManager _instance;
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };
        private readonly Dictionary<string, object> cache = new Dictionary<string, object>();

        public static DataFileManager Instance { get { return _instance ?? (_instance = new DataFileManager()); } }

        public Func<string, string> LoadFileFunc { get; set; }

        public List<T> GetData<T>(string fileName)
        {
            object data;
            if (!cache.TryGetValue(fileName, out data))
            {
                string text = LoadFileFunc(fileName);
                // Blank or whitespace-only text gives an empty list, which is cached like any
                // other result.
                data = string.IsNullOrWhiteSpace(text) ? new List<T>() : JsonSerializer.Deserialize<List<T>>(text, options);
                cache[fileName] = data;
            }
            // A file name must always be read with the same T, because a cached list of another
            // type fails this cast.
            return (List<T>)data;
        }
    }
}
