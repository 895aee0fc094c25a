// Stand-in for Acr.Settings (not served here): a small working key/value store kept as JSON in one
// file, so values survive a restart. Set Settings.FilePath to give a test or a device its own file.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Acr.Settings
{
    public interface ISettings
    {
        T Get<T>(string key, T defaultValue = default(T));
        void Set<T>(string key, T value);
    }

    public static class Settings
    {
        public static string FilePath { get; set; } = Path.Combine(Path.GetTempPath(), "healthbattery-settings.json");

        public static ISettings Local { get; } = new JsonFileSettings();

        private class JsonFileSettings : ISettings
        {
            private string _loadedPath;
            private JObject _values;

            private JObject Values
            {
                get
                {
                    if (_loadedPath != FilePath)
                    {
                        _loadedPath = FilePath;
                        _values = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                    }
                    return _values;
                }
            }

            public T Get<T>(string key, T defaultValue = default(T))
            {
                var token = Values[key];
                return token == null || token.Type == JTokenType.Null ? defaultValue : token.ToObject<T>();
            }

            public void Set<T>(string key, T value)
            {
                Values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                File.WriteAllText(FilePath, Values.ToString(Formatting.Indented));
            }
        }
    }
}
