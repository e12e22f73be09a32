/*
 * Writes any object as JSON to a file named after it plus .json, replacing any earlier file. It
 * reads the file back as the requested class and gives null when no file exists.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace MeldeTroLib
{
    /// <summary>
    /// Keeps data as JSON files in Application.persistentDataPath.
    /// </summary>
    public class PersistanceService
    {
        public void Save(string name, object data)
        {
            File.WriteAllText(GetPath(name), JsonConvert.SerializeObject(data));
        }

        public T Load<T>(string name) where T : class
        {
            string path = GetPath(name);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
        }

        public void Delete(string name)
        {
            // A missing file is no error for File.Delete.
            File.Delete(GetPath(name));
        }

        private string GetPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name + ".json");
        }
    }
}
