/*
 * Defines an IOException that carries an HTTP status code and an optional description. Both
 * constructors format the exception message through getMessage, and getDescription returns the
 * description exactly as given, which may be null.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace com.bratelix.prinelor.server
{
    [Serializable]
    public sealed class InvalidRequestException : java.io.IOException
    {
        private const long serialVersionUID = -7697907721869599315L;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private int status;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private string description;

        [LineNumberTable(new byte[] { 159, 166, 111, 103, 103 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvalidRequestException(int status, string description) : base(getMessage(status, description))
        {
            this.status = status;
            this.description = description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 172, 107, 102, 99, 156 })]
        private static string getMessage(int status, string description)
        {
            java.lang.StringBuilder message = new java.lang.StringBuilder("HTTP Status Code: ").append(status);
            if (description != null)
            {
                message.append("(").append(description).append(")");
            }
            return message.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 162, 106 })]
        public InvalidRequestException(int status) : this(status, (string)null)
        {
        }

        public string getDescription()
        {
            return description;
        }

        [HideFromJava]
        protected InvalidRequestException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
