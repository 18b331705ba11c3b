// Stand-in for the java.io part of the IKVM Java runtime: the exceptions, streams and the
// Serializable marker that the library uses.
namespace java.io
{
    public class IOException : global::java.lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }

        public IOException(string message, global::java.lang.Throwable cause) : base(message, cause)
        {
        }

        protected IOException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    public class UnsupportedEncodingException : IOException
    {
        public UnsupportedEncodingException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// IKVM's form of the Serializable interface: a value wrapping the object, and the interface
    /// itself as Serializable.__Interface.
    /// </summary>
    public struct Serializable
    {
        private object value;

        public interface __Interface
        {
        }

        public static Serializable Cast(object obj)
        {
            Serializable serializable = default;
            serializable.value = obj;
            return serializable;
        }
    }

    /// <summary>A byte source over a .NET stream.</summary>
    public class InputStream : global::java.lang.Object
    {
        private readonly global::System.IO.Stream stream;

        public InputStream(global::System.IO.Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>Reads up to b.Length bytes; -1 at the end of the stream.</summary>
        public virtual int read(byte[] b)
        {
            try
            {
                int n = stream.Read(b, 0, b.Length);
                return n == 0 ? -1 : n;
            }
            catch (global::System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
        }

        public virtual void close()
        {
            stream.Dispose();
        }
    }

    /// <summary>A byte sink over a .NET stream.</summary>
    public class OutputStream : global::java.lang.Object
    {
        private readonly global::System.IO.Stream stream;

        public OutputStream(global::System.IO.Stream stream)
        {
            this.stream = stream;
        }

        public virtual void write(byte[] b)
        {
            stream.Write(b, 0, b.Length);
        }

        public virtual void close()
        {
            stream.Flush();
        }
    }
}
