/*
 * Saves any value as JSON text in a file using Json.NET and loads it back. When the file does not
 * exist, Load builds the value from a factory instead.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace VelleNix
{
    public static class Storage
    {
        public static void Save<T>(string path, T value)
        {
            string json = JsonConvert.SerializeObject(value);
            // WriteAllText creates the file or replaces an existing one.
            File.WriteAllText(path, json);
        }
    
        public static T Load<T>(string path, Func<T> defaultValue)
        {
            if (!File.Exists(path))
            {
                // A null factory yields default(T), for example null for classes and 0 for int.
                return defaultValue != null ? defaultValue.Invoke() : default;
            }
        
            string json = File.ReadAllText(path);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
