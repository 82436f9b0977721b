// Stands in for Android.OS (Bundle, Build) and Android.Runtime (GeneratedEnumAttribute, JniHandleOwnership) of Mono.Android.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    /// <summary>A map of keys to strings and numbers, as carried by intents.</summary>
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool IsEmpty => _values.Count == 0;

        public ICollection<string> KeySet()
        {
            return _values.Keys.ToList();
        }

        public Java.Lang.Object Get(string key)
        {
            return _values.TryGetValue(key, out var value) && value != null ? new Java.Lang.Object(value) : null;
        }

        /// <summary>The default is returned when the key is missing or holds no int.</summary>
        public int GetInt(string key, int defaultValue)
        {
            return _values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;
        }

        /// <summary>The default is returned when the key is missing or holds null or no string.</summary>
        public string GetString(string key, string defaultValue)
        {
            return _values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;
        }

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        public void PutInt(string key, int value)
        {
            _values[key] = value;
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in phone runs Android 10, the level of Debian's framework resources.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }
}
