// Stand-in for the java.lang part of the IKVM Java runtime: only the types and members that the
// library calls, doing their work through the .NET base library.
using System.Globalization;

namespace java.lang
{
    /// <summary>
    /// Root of the Java types. ToString, Equals and GetHashCode are routed to toString, equals and
    /// hashCode, so .NET string concatenation and dictionaries see the Java behaviour.
    /// </summary>
    [global::System.Serializable]
    public class Object
    {
        public virtual string toString()
        {
            return GetType().FullName.Replace('+', '$') + "@" + hashCode().ToString("x");
        }

        public virtual bool equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public virtual int hashCode()
        {
            return global::System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return toString();
        }

        public override bool Equals(object obj)
        {
            return equals(obj);
        }

        public override int GetHashCode()
        {
            return hashCode();
        }
    }

    public sealed class Class : Object
    {
        private readonly global::System.Type type;

        internal Class(global::System.Type type)
        {
            this.type = type;
        }

        public string getName()
        {
            return type.FullName.Replace('+', '$');
        }
    }

    public static class System
    {
        public static long currentTimeMillis()
        {
            return global::System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    /// <summary>
    /// Base of the hand-written enums: a constant's name and its position in declaration order.
    /// </summary>
    [global::System.Serializable]
    public abstract class Enum : Object
    {
        private readonly string enumName;
        private readonly int enumOrdinal;

        protected Enum(string name, int ordinal)
        {
            enumName = name;
            enumOrdinal = ordinal;
        }

        public string name()
        {
            return enumName;
        }

        public int ordinal()
        {
            return enumOrdinal;
        }

        public override string toString()
        {
            return enumName;
        }
    }

    [global::System.Serializable]
    public abstract class Number : Object
    {
        public abstract int intValue();
    }

    [global::System.Serializable]
    public sealed class Integer : Number
    {
        private readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public static Integer valueOf(int i)
        {
            // Every call makes a new Integer, while Java returns one cached object for values from
            // -128 to 127. equals still compares values, so the difference shows only in reference
            // comparison.
            return new Integer(i);
        }

        /// <summary>Parses decimal text, as Java does; anything else is a NumberFormatException.</summary>
        public static Integer valueOf(string s)
        {
            if (s == null || !int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int parsed))
            {
                throw new NumberFormatException("For input string: \"" + s + "\"");
            }
            return new Integer(parsed);
        }

        public static string toString(int i)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }

        public override int intValue()
        {
            return value;
        }

        public override string toString()
        {
            return toString(value);
        }

        public override bool equals(object obj)
        {
            return obj is Integer other && other.value == value;
        }

        public override int hashCode()
        {
            return value;
        }
    }

    [global::System.Serializable]
    public sealed class Long : Number
    {
        /// <summary>
        /// Long, like Double and Boolean below, does not override equals or hashCode, so two
        /// instances holding the same value are unequal and hash apart here. Java's wrapper classes
        /// compare by value.
        /// </summary>
        private readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        public static Long valueOf(long l)
        {
            return new Long(l);
        }

        public static string toString(long l)
        {
            return l.ToString(CultureInfo.InvariantCulture);
        }

        public override int intValue()
        {
            return (int)value;
        }

        public long longValue()
        {
            return value;
        }

        public override string toString()
        {
            return toString(value);
        }
    }

    public sealed class Double : Number
    {
        private readonly double value;

        public Double(double value)
        {
            this.value = value;
        }

        public override int intValue()
        {
            return (int)value;
        }

        public override string toString()
        {
            return toString(value);
        }

        /// <summary>
        /// Java's text for a double: the shortest digits that read back to the same value, with at
        /// least one digit after the point, and computerized scientific notation ("1.0E7") below
        /// 10^-3 and from 10^7 up.
        /// </summary>
        public static string toString(double d)
        {
            if (double.IsNaN(d))
            {
                return "NaN";
            }
            if (double.IsInfinity(d))
            {
                return d > 0 ? "Infinity" : "-Infinity";
            }
            if (d == 0)
            {
                return 1 / d < 0 ? "-0.0" : "0.0";
            }
            string sign = d < 0 ? "-" : "";
            double abs = global::System.Math.Abs(d);
            string shortest = abs.ToString("R", CultureInfo.InvariantCulture);
            // Digits and decimal exponent of the shortest round-trip form.
            int e = shortest.IndexOfAny(new[] { 'E', 'e' });
            string mantissa = e < 0 ? shortest : shortest.Substring(0, e);
            int exponent = e < 0 ? 0 : int.Parse(shortest.Substring(e + 1), CultureInfo.InvariantCulture);
            int point = mantissa.IndexOf('.');
            string digits = point < 0 ? mantissa : mantissa.Remove(point, 1);
            int intDigits = point < 0 ? mantissa.Length : point;
            int lead = 0;
            while (lead < digits.Length - 1 && digits[lead] == '0')
            {
                lead++;
            }
            digits = digits.Substring(lead).TrimEnd('0');
            if (digits.Length == 0)
            {
                digits = "0";
            }
            // Value is 0.digits * 10^pointPos.
            int pointPos = intDigits - lead + exponent;
            if (abs >= 1e-3 && abs < 1e7)
            {
                if (pointPos <= 0)
                {
                    return sign + "0." + new string('0', -pointPos) + digits;
                }
                if (pointPos >= digits.Length)
                {
                    return sign + digits + new string('0', pointPos - digits.Length) + ".0";
                }
                return sign + digits.Substring(0, pointPos) + "." + digits.Substring(pointPos);
            }
            string fraction = digits.Length > 1 ? digits.Substring(1) : "0";
            return sign + digits[0] + "." + fraction + "E" + (pointPos - 1).ToString(CultureInfo.InvariantCulture);
        }
    }

    public sealed class Boolean : Object
    {
        private readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public static string toString(bool b)
        {
            return b ? "true" : "false";
        }

        public override string toString()
        {
            return toString(value);
        }
    }

    /// <summary>
    /// Java's String methods, which IKVM calls as static helpers on System.String.
    /// </summary>
    public static class String
    {
        /// <summary>
        /// Splits around matches of the regular expression and drops trailing empty strings, as
        /// Java does; text with no match comes back whole.
        /// </summary>
        public static string[] instancehelper_split(string s, string regex)
        {
            // Regex.Split adds the text of any capture group in the pattern to the result, while
            // Java's split does not, so a pattern with parentheses gives extra parts here.
            string[] parts = global::System.Text.RegularExpressions.Regex.Split(s, regex);
            if (parts.Length == 1)
            {
                return parts;
            }
            int length = parts.Length;
            while (length > 0 && parts[length - 1].Length == 0)
            {
                length--;
            }
            global::System.Array.Resize(ref parts, length);
            return parts;
        }

        public static bool instancehelper_equals(string s, object obj)
        {
            return obj is string other && string.Equals(s, other, global::System.StringComparison.Ordinal);
        }

        public static string valueOf(int i)
        {
            return Integer.toString(i);
        }
    }

    /// <summary>
    /// IKVM's form of the CharSequence interface: a value that wraps a string or another char
    /// sequence, so that a string can be passed where a CharSequence is expected.
    /// </summary>
    public struct CharSequence
    {
        private object value;

        public static CharSequence Cast(object obj)
        {
            CharSequence sequence = default;
            sequence.value = obj;
            return sequence;
        }

        public static implicit operator CharSequence(string s)
        {
            return Cast(s);
        }

        public object ToObject()
        {
            return value;
        }

        public int length()
        {
            return value is string s ? s.Length : value.ToString().Length;
        }
    }

    public sealed class StringBuilder : Object
    {
        private readonly global::System.Text.StringBuilder buffer;

        public StringBuilder()
        {
            buffer = new global::System.Text.StringBuilder();
        }

        public StringBuilder(string s)
        {
            buffer = new global::System.Text.StringBuilder(s);
        }

        public StringBuilder append(string s)
        {
            buffer.Append(s ?? "null");
            return this;
        }

        public StringBuilder append(object obj)
        {
            buffer.Append(obj == null ? "null" : obj.ToString());
            return this;
        }

        public StringBuilder append(int i)
        {
            buffer.Append(Integer.toString(i));
            return this;
        }

        public StringBuilder append(char c)
        {
            buffer.Append(c);
            return this;
        }

        public int length()
        {
            return buffer.Length;
        }

        public char charAt(int index)
        {
            // An index out of range throws .NET's IndexOutOfRangeException here, where Java throws
            // StringIndexOutOfBoundsException.
            return buffer[index];
        }

        public StringBuilder delete(int start, int end)
        {
            // An end past the length is cut to the length, as in Java. A start past end or past
            // the length makes Remove throw ArgumentOutOfRangeException, where Java throws
            // StringIndexOutOfBoundsException.
            buffer.Remove(start, global::System.Math.Min(end, buffer.Length) - start);
            return this;
        }

        public override string toString()
        {
            return buffer.ToString();
        }
    }

    /// <summary>
    /// Root of the Java exceptions; a .NET exception, so that C# can throw and catch it.
    /// </summary>
    public class Throwable : global::System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, Throwable cause) : base(message, cause)
        {
        }

        protected Throwable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public string getMessage()
        {
            // For a Throwable made without a message, .NET's Message returns a default text such
            // as "Exception of type ... was thrown", while Java's getMessage returns null.
            return Message;
        }

        public Throwable getCause()
        {
            return InnerException as Throwable;
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message)
        {
        }

        public Exception(string message, Throwable cause) : base(message, cause)
        {
        }

        protected Exception(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException(string message) : base(message)
        {
        }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException(string message) : base(message)
        {
        }
    }

    public class Error : Throwable
    {
    }

    public class NoSuchFieldError : Error
    {
    }
}
