// Stand-in for the java.util, java.util.concurrent.atomic and java.util.logging parts of the IKVM
// Java runtime: the collections, Random, AtomicInteger and Logger members that the library uses.
using System.Collections.Generic;

namespace java.util
{
    public interface Iterator
    {
        bool hasNext();

        object next();
    }

    public interface Collection
    {
        int size();

        bool isEmpty();

        Iterator iterator();
    }

    public interface Set : Collection
    {
    }

    public interface List : Collection
    {
        object get(int index);

        bool add(object element);
    }

    public interface Map
    {
        object get(object key);

        object put(object key, object value);

        object remove(object key);

        bool containsKey(object key);

        bool isEmpty();

        int size();

        Collection values();

        Set entrySet();

        public interface Entry
        {
            object getKey();

            object getValue();
        }
    }

    /// <summary>Walks a .NET sequence as a Java Iterator.</summary>
    internal sealed class EnumeratorIterator : global::java.lang.Object, Iterator
    {
        private readonly IEnumerator<object> enumerator;
        private bool ready;
        private bool more;

        internal EnumeratorIterator(IEnumerable<object> source)
        {
            enumerator = source.GetEnumerator();
        }

        public bool hasNext()
        {
            if (!ready)
            {
                more = enumerator.MoveNext();
                ready = true;
            }
            return more;
        }

        public object next()
        {
            if (!hasNext())
            {
                // Java throws java.util.NoSuchElementException when no element is left, but this
                // stub throws System.InvalidOperationException instead.
                throw new global::System.InvalidOperationException("NoSuchElementException");
            }
            ready = false;
            return enumerator.Current;
        }
    }

    /// <summary>A live view of a map's values or entries.</summary>
    internal sealed class MapView : global::java.lang.Object, Set
    {
        private readonly HashMap map;
        private readonly bool entries;

        internal MapView(HashMap map, bool entries)
        {
            this.map = map;
            this.entries = entries;
        }

        public int size()
        {
            return map.size();
        }

        public bool isEmpty()
        {
            return map.isEmpty();
        }

        public Iterator iterator()
        {
            return new EnumeratorIterator(entries ? map.Entries() : map.Values());
        }
    }

    /// <summary>
    /// A map whose keys compare with equals and hashCode. It keeps insertion order, which a
    /// HashMap may do and a LinkedHashMap must do.
    /// </summary>
    [global::System.Serializable]
    public class HashMap : global::java.lang.Object, Map
    {
        private static readonly object NullKey = new object();

        // Only the entries are serialized. A deserialized LinkedList fills itself in at the very
        // end of deserialization, so the lookup index is rebuilt from it on first use.
        [global::System.NonSerialized]
        private Dictionary<object, LinkedListNode<SimpleEntry>> lookup;
        private readonly LinkedList<SimpleEntry> order = new LinkedList<SimpleEntry>();

        private Dictionary<object, LinkedListNode<SimpleEntry>> index
        {
            get
            {
                if (lookup == null)
                {
                    lookup = new Dictionary<object, LinkedListNode<SimpleEntry>>();
                    for (LinkedListNode<SimpleEntry> node = order.First; node != null; node = node.Next)
                    {
                        lookup[node.Value.key ?? NullKey] = node;
                    }
                }
                return lookup;
            }
        }

        public HashMap()
        {
        }

        /// <summary>
        /// The capacity is ignored. Java's HashMap uses it as a sizing hint and throws
        /// IllegalArgumentException for a negative one, which this stub accepts.
        /// </summary>
        public HashMap(int initialCapacity)
        {
        }

        public virtual object get(object key)
        {
            return index.TryGetValue(key ?? NullKey, out LinkedListNode<SimpleEntry> node) ? node.Value.value : null;
        }

        public virtual object put(object key, object value)
        {
            if (index.TryGetValue(key ?? NullKey, out LinkedListNode<SimpleEntry> node))
            {
                object old = node.Value.value;
                node.Value.value = value;
                return old;
            }
            index[key ?? NullKey] = order.AddLast(new SimpleEntry(key, value));
            return null;
        }

        public virtual object remove(object key)
        {
            if (!index.Remove(key ?? NullKey, out LinkedListNode<SimpleEntry> node))
            {
                return null;
            }
            order.Remove(node);
            return node.Value.value;
        }

        public virtual bool containsKey(object key)
        {
            return index.ContainsKey(key ?? NullKey);
        }

        public virtual bool isEmpty()
        {
            return order.Count == 0;
        }

        public virtual int size()
        {
            return order.Count;
        }

        public virtual Collection values()
        {
            return new MapView(this, false);
        }

        public virtual Set entrySet()
        {
            return new MapView(this, true);
        }

        internal IEnumerable<object> Entries()
        {
            foreach (SimpleEntry entry in order)
            {
                yield return entry;
            }
        }

        internal IEnumerable<object> Values()
        {
            foreach (SimpleEntry entry in order)
            {
                yield return entry.value;
            }
        }

        [global::System.Serializable]
        private sealed class SimpleEntry : global::java.lang.Object, Map.Entry
        {
            internal readonly object key;
            internal object value;

            internal SimpleEntry(object key, object value)
            {
                this.key = key;
                this.value = value;
            }

            public object getKey()
            {
                return key;
            }

            public object getValue()
            {
                return value;
            }
        }
    }

    [global::System.Serializable]
    public class LinkedHashMap : HashMap
    {
    }

    public class ArrayList : global::java.lang.Object, List
    {
        private readonly global::System.Collections.Generic.List<object> elements = new global::System.Collections.Generic.List<object>();

        public virtual bool add(object element)
        {
            elements.Add(element);
            return true;
        }

        public virtual object get(int index)
        {
            // An index out of range raises .NET's ArgumentOutOfRangeException here, where Java's
            // ArrayList throws IndexOutOfBoundsException.
            return elements[index];
        }

        public virtual int size()
        {
            return elements.Count;
        }

        public virtual bool isEmpty()
        {
            return elements.Count == 0;
        }

        public virtual Iterator iterator()
        {
            return new EnumeratorIterator(elements);
        }

        public override string toString()
        {
            global::java.lang.StringBuilder text = new global::java.lang.StringBuilder("[");
            for (int i = 0; i < elements.Count; i++)
            {
                text.append(i == 0 ? "" : ", ").append(elements[i]);
            }
            return text.append("]").toString();
        }
    }

    public static class Arrays
    {
        /// <summary>
        /// Java returns a fixed-size list backed by the array, so writes show through and add
        /// throws UnsupportedOperationException. This stub returns a separate, growable ArrayList
        /// copy.
        /// </summary>
        public static List asList(params object[] a)
        {
            ArrayList list = new ArrayList();
            foreach (object element in a)
            {
                list.add(element);
            }
            return list;
        }
    }

    public class Random : global::java.lang.Object
    {
        private readonly global::System.Random random;

        public Random()
        {
            random = new global::System.Random();
        }

        public Random(long seed)
        {
            // Java's Random yields a specified sequence for each seed. This stub folds the seed
            // into System.Random, so the same seed gives different numbers than under Java.
            random = new global::System.Random((int)(seed ^ (seed >> 32)));
        }

        /// <summary>A value from 0 up to, not including, bound.</summary>
        public virtual int nextInt(int bound)
        {
            if (bound <= 0)
            {
                throw new global::java.lang.IllegalArgumentException("bound must be positive");
            }
            return random.Next(bound);
        }
    }
}

namespace java.util.concurrent.atomic
{
    public class AtomicInteger : global::java.lang.Object
    {
        private int value;

        public AtomicInteger(int initialValue)
        {
            value = initialValue;
        }

        public int get()
        {
            return global::System.Threading.Volatile.Read(ref value);
        }

        public void set(int newValue)
        {
            global::System.Threading.Volatile.Write(ref value, newValue);
        }

        public bool compareAndSet(int expect, int update)
        {
            return global::System.Threading.Interlocked.CompareExchange(ref value, update, expect) == expect;
        }

        public override string toString()
        {
            return global::java.lang.Integer.toString(get());
        }
    }
}

namespace java.util.logging
{
    public sealed class Level : global::java.lang.Object
    {
        public static readonly Level WARNING = new Level("WARNING", 900);
        public static readonly Level INFO = new Level("INFO", 800);
        public static readonly Level FINE = new Level("FINE", 500);
        public static readonly Level FINEST = new Level("FINEST", 300);

        private readonly string name;
        private readonly int value;

        private Level(string name, int value)
        {
            this.name = name;
            this.value = value;
        }

        public int intValue()
        {
            return value;
        }

        public override string toString()
        {
            return name;
        }
    }

    /// <summary>
    /// A named logger that, like Java's default set-up, prints records at INFO and above to
    /// standard error.
    /// </summary>
    public sealed class Logger : global::java.lang.Object
    {
        private static readonly Dictionary<string, Logger> loggers = new Dictionary<string, Logger>();

        private readonly string name;

        private Logger(string name)
        {
            this.name = name;
        }

        public static Logger getLogger(string name)
        {
            lock (loggers)
            {
                if (!loggers.TryGetValue(name, out Logger logger))
                {
                    logger = new Logger(name);
                    loggers[name] = logger;
                }
                return logger;
            }
        }

        public bool isLoggable(Level level)
        {
            // The threshold is fixed at INFO for every logger. In Java it comes from the logger's
            // configured level or its parents' and can be changed.
            return level.intValue() >= Level.INFO.intValue();
        }

        public void fine(string msg)
        {
            log(Level.FINE, msg);
        }

        public void finest(string msg)
        {
            log(Level.FINEST, msg);
        }

        public void log(Level level, string msg)
        {
            log(level, msg, null);
        }

        public void log(Level level, string msg, global::java.lang.Throwable thrown)
        {
            if (isLoggable(level))
            {
                // Java's default console output starts with a timestamp and source and prints the
                // full stack trace. This stub writes the logger name and only the throwable's type
                // and message.
                global::System.Console.Error.WriteLine(name + "\n" + level + ": " + msg + (thrown == null ? "" : "\n" + thrown.GetType().FullName + ": " + thrown.Message));
            }
        }
    }
}
