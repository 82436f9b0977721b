// Stands in for Java interop of Mono.Android: Java.Lang.Object (the base of every bound Android type),
// Java.Lang.ICharSequence and Java.Interop.ExportAttribute.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Base of the Android types. A plain value handed across (a string, a number, a string array)
    /// is kept as the object's value and is what ToString shows.
    /// </summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        internal Object(object value)
        {
            Value = value;
        }

        internal object Value { get; }

        public static implicit operator Object(string[] value)
        {
            return value == null ? null : new Object(value);
        }

        public override string ToString()
        {
            return Value == null ? GetType().FullName : Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>Text as Java passes it.</summary>
    public interface ICharSequence
    {
    }
}

namespace Java.Interop
{
    /// <summary>Exposes a method to Java under the given name (the UI-test back door uses it).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
