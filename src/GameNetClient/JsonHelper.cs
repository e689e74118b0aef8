using System;
using System.Collections.Generic;
using LitJson;

namespace GameNetClient
{
    public static class JsonHelper
    {
        private static JsonData Read(JsonData json, string key)
        {
            return json != null && json.IsObject && json.ContainsKey(key) ? json[key] : null;
        }

        /// <summary>
        /// default(T) when the key is missing or null.
        /// </summary>
        public static T ReadBaseType<T>(JsonData json, string key)
        {
            JsonData value = Read(json, key);
            if (value == null)
            {
                return default(T);
            }
            object raw = value.IsString ? (string)value
                : value.IsBoolean ? (bool)value
                : value.IsInt ? (int)value
                : value.IsLong ? (long)value
                : value.IsDouble ? (object)(double)value
                : value.ToJson();
            return (T)Convert.ChangeType(raw, typeof(T));
        }

        /// <summary>
        /// A new T filled by its DeSerialize; null when the key is missing.
        /// </summary>
        public static T ReadClass<T>(JsonData json, string key) where T : MsgBase, new()
        {
            JsonData value = Read(json, key);
            if (value == null)
            {
                return null;
            }
            T item = new T();
            item.DeSerialize(value);
            return item;
        }

        /// <summary>
        /// A list of T, each filled by its DeSerialize; null when the key is missing.
        /// </summary>
        public static List<T> ReadArrayClass<T>(JsonData json, string key) where T : MsgBase, new()
        {
            JsonData value = Read(json, key);
            if (value == null || !value.IsArray)
            {
                return null;
            }
            List<T> list = new List<T>();
            for (int i = 0; i < value.Count; i++)
            {
                T item = new T();
                item.DeSerialize(value[i]);
                list.Add(item);
            }
            return list;
        }

        public static void WriteBaseType<T>(JsonData json, string key, T value)
        {
            json[key] = value == null ? null : new JsonData((object)value);
        }
    }
}
