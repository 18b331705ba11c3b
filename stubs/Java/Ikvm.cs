// Stand-in for the IKVM runtime's attributes (IKVM.Attributes), which carry Java metadata and do
// nothing at run time, and for ikvm.internal's class literals and field-by-field serialization.
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace IKVM.Attributes
{
    [Flags]
    public enum Modifiers : ushort
    {
        Public = 0x0001,
        Private = 0x0002,
        Protected = 0x0004,
        Static = 0x0008,
        Final = 0x0010,
        Super = 0x0020,
        Synthetic = 0x1000,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ModifiersAttribute : Attribute
    {
        public ModifiersAttribute(Modifiers modifiers)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LineNumberTableAttribute : Attribute
    {
        public LineNumberTableAttribute(byte[] table)
        {
        }

        public LineNumberTableAttribute(ushort line)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SignatureAttribute : Attribute
    {
        public SignatureAttribute(string signature)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ImplementsAttribute : Attribute
    {
        public ImplementsAttribute(string[] interfaces)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SourceFileAttribute : Attribute
    {
        public SourceFileAttribute(string file)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class InnerClassAttribute : Attribute
    {
        public InnerClassAttribute(string innerClass, Modifiers modifiers)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class EnclosingMethodAttribute : Attribute
    {
        public EnclosingMethodAttribute(string className, string methodName, string signature)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThrowsAttribute : Attribute
    {
        public ThrowsAttribute(string[] classes)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideFromJavaAttribute : Attribute
    {
    }
}

namespace ikvm.@internal
{
    public static class ClassLiteral<T>
    {
        public static global::java.lang.Class Value
        {
            // Each read builds a new Class, and Object.equals in this stub compares references, so
            // two reads of the same literal are unequal. In Java a class has a single Class
            // object, so its literals compare equal.
            get { return new global::java.lang.Class(typeof(T)); }
        }
    }

    /// <summary>
    /// Writes an object's instance fields, of its own class and every base class, into a
    /// SerializationInfo, and reads them back into a new instance.
    /// </summary>
    public static class Serialization
    {
        public static void writeObject(object obj, SerializationInfo info)
        {
            foreach (FieldInfo field in fields(obj))
            {
                info.AddValue(key(field), field.GetValue(obj), field.FieldType);
            }
        }

        public static void readObject(object obj, SerializationInfo info)
        {
            foreach (FieldInfo field in fields(obj))
            {
                field.SetValue(obj, info.GetValue(key(field), field.FieldType));
            }
        }

        private static System.Collections.Generic.IEnumerable<FieldInfo> fields(object obj)
        {
            for (Type type = obj.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        private static string key(FieldInfo field)
        {
            return field.DeclaringType.FullName + "." + field.Name;
        }
    }
}
