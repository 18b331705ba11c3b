/*
 * Picks the host for each outbound request and fetches message-counter stats. Fixed hosts cover an
 * overriding host setting, the sandbox, feedback and message traffic per region, EMQ and VIP
 * requests. Everything else gets a weighted random choice among a configurable host list, where
 * each host's priority moves between its own bounds. A lookup class turns request-type and region
 * enum ordinals into the small case numbers that selectServer switches on. The singleton is built
 * eagerly, and initialize reloads the host list at most once per refresh interval, keeping the
 * priorities of hosts it already knew.
 */
#pragma warning disable 1591

namespace com.bratelix.prinelor.server {
    
    
    /// <summary>
    /// Lookup tables from enum ordinal to a case number starting at 1; a slot left at 0 means the
    /// constant has no case of its own and falls into the default branch of selectServer.
    /// </summary>
    [global::IKVM.Attributes.InnerClassAttribute(null, global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Synthetic)]
    [global::IKVM.Attributes.EnclosingMethodAttribute("com.bratelix.prinelor.server.ServerSwitch", null, null)]
    [global::IKVM.Attributes.SourceFileAttribute("ServerSwitch.java")]
    [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Synthetic)]
    internal sealed class ServerSwitchMaps : global::java.lang.Object {
        
        /// <summary>
        /// Indexed by Region ordinal: Europe maps to 1, Russia to 2, Global to 3, and every other
        /// region stays 0.
        /// </summary>
        [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
        internal static int[] RegionOrdinals;
        
        /// <summary>
        /// Indexed by request-type ordinal: FEEDBACK maps to 1, EMQ to 2, and every other type
        /// stays 0.
        /// </summary>
        [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
        internal static int[] RequestTypeOrdinals;
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Runtime.CompilerServices.SpecialName]
        public static void InitStatics() {
        }
        
        // <editor-fold defaultstate="collapsed" desc="Static Initializer">
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            32, 159, 67})]
        static ServerSwitchMaps() {
            // Sized from values() so every constant has a slot; slots that are not set below keep
            // the default 0.
            RequestTypeOrdinals = new int[global::com.bratelix.prinelor.server.Constants.PrineLorRequestType.values().Length];
            try {
                // Each assignment has its own try, so a constant that is absent at run time leaves
                // only its own slot at 0 and the remaining entries are still filled.
                RequestTypeOrdinals[global::com.bratelix.prinelor.server.Constants.PrineLorRequestType.FEEDBACK.ordinal()] = 1;
            } catch (global::java.lang.NoSuchFieldError) {
            }
            try {
                RequestTypeOrdinals[global::com.bratelix.prinelor.server.Constants.PrineLorRequestType.EMQ.ordinal()] = 2;
            } catch (global::java.lang.NoSuchFieldError) {
            }
            // Filled the same way as the request-type table, one guarded assignment per region.
            RegionOrdinals = new int[global::com.bratelix.prinelor.server.Region.values().Length];
            try {
                RegionOrdinals[global::com.bratelix.prinelor.server.Region.Europe.ordinal()] = 1;
            } catch (global::java.lang.NoSuchFieldError) {
            }
            try {
                RegionOrdinals[global::com.bratelix.prinelor.server.Region.Russia.ordinal()] = 2;
            } catch (global::java.lang.NoSuchFieldError) {
            }
            try {
                RegionOrdinals[global::com.bratelix.prinelor.server.Region.Global.ordinal()] = 3;
            } catch (global::java.lang.NoSuchFieldError) {
            }
        }
        // </editor-fold>
    }
}
namespace com.bratelix.prinelor.server {
    /// <summary>
    /// server获取策略，支持等级优先级根据发送成功失败动态衰减/自动恢复
    /// <para>等级恢复策略是一个简单的线性:<code>proirity = min(maxPriority, proirity + incrStep)</code></para>
    /// <para>如果要关闭动态选择服务器的功能，只需要调用ServerSwitch.getInstance().initialize("master-host:1:90:10:5")
    /// 指定默认的host和注意:autoSwitchHost必须设为false。</para>
    /// </summary>
    /// <seealso cref="com.bratelix.prinelor.server.Constants">Constants
    ///   </seealso>
    public class ServerSwitch : global::java.lang.Object {
        
        /// <summary>
        /// One host and its selection weight: priority starts at maxPriority, drops by decrStep and
        /// rises by incrStep, always clamped to the range from minPriority to maxPriority.
        /// </summary>
        [global::IKVM.Attributes.InnerClassAttribute(null, global::IKVM.Attributes.Modifiers.Static)]
        [global::IKVM.Attributes.SourceFileAttribute("ServerSwitch.java")]
        [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Super)]
        public sealed class Server : global::java.lang.Object {
            
            private string host;
            /// <summary>
            /// Atomic so several threads can adjust the weight without a lock; changePriority
            /// relies on compare-and-set for this.
            /// </summary>
            private global::java.util.concurrent.atomic.AtomicInteger priority;
            private int minPriority;
            private int maxPriority;
            private int decrStep;
            private int incrStep;
            
            /// <summary>
            /// Lowers the weight by decrStep. For the default server (1 to 90, step 10) a priority
            /// of 90 becomes 80, and a priority of 5 becomes 1 rather than -5.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                160, 65, 111})]
            internal void decrPriority() {
                this.changePriority(false, this.decrStep);
            }
            
            /// <summary>
            /// Raises the weight by incrStep up to maxPriority. With step 5 and max 90, a priority
            /// of 88 becomes 90, not 93.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                125, 111})]
            internal void incrPriority() {
                this.changePriority(true, this.incrStep);
            }
            
            internal string getHost() {
                return this.host;
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159, 96, 66, 108, 108, 112, 112, 113, 98})]
            private void changePriority(bool inc, int step) {
                // Optimistic loop: read the value, compute the clamped result, and store it only
                // if no other thread changed it in between; otherwise retry with the fresh value
                // so no concurrent change is lost.
                for (;;)
                {
                    int old = this.priority.get();
                    int next = inc ? old + step : old - step;
                    // The lower bound is applied first and the upper bound second; a value already
                    // inside the range passes through unchanged.
                    if (next < this.minPriority)
                        next = this.minPriority;
                    if (next > this.maxPriority)
                        next = this.maxPriority;
                    if (this.priority.compareAndSet(old, next))
                        break;
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                102, 104, 103, 108, 103, 103, 104, 104})]
            internal Server(string host, int minPriority, int maxPriority, int decrStep, int incrStep) {
                this.host = host;
                // A new host starts at full weight, so it has the largest share of selection until
                // failures lower it.
                this.priority = new global::java.util.concurrent.atomic.AtomicInteger(maxPriority);
                this.maxPriority = maxPriority;
                this.minPriority = minPriority;
                this.decrStep = decrStep;
                this.incrStep = incrStep;
            }
            
            /// <summary>
            /// Mutates this instance in place and returns it. selectServer calls this on the shared
            /// specified server, so each caller sees the Constants.host value current at that call.
            /// </summary>
            internal global::com.bratelix.prinelor.server.ServerSwitch.Server setHost(string host) {
                this.host = host;
                return this;
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTableAttribute(171)]
            internal int getPriority() {
                return this.priority.get();
            }
            
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTableAttribute(194)]
            public override string toString() {
                // The format is host:<min,max>+incr-decr:priority. For example, host h with bounds
                // 1 and 90, incr 5, decr 10 and priority 80 prints as "h:<1,90>+5-10:80".
                return new global::java.lang.StringBuilder().append(this.host).append(":<").append(this.minPriority).append(",").append(this.maxPriority).append(">+").append(this.incrStep).append("-").append(this.decrStep).append(":").append((object)this.priority).toString();
            }
            
            /// <summary>
            /// Exposes the live counter so initialize can overwrite a new server's priority
            /// directly; that write bypasses the clamping in changePriority.
            /// </summary>
            [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Synthetic)]
            [global::IKVM.Attributes.LineNumberTableAttribute(144)]
            internal static global::java.util.concurrent.atomic.AtomicInteger GetPriorityCounter(global::com.bratelix.prinelor.server.ServerSwitch.Server server) {
                return server.priority;
            }
        }
        
        /// <summary>
        /// Host list for weighted selection. It is null until initialize first runs, and after that
        /// it is replaced as a whole array on each reload, never edited in place.
        /// </summary>
        private global::com.bratelix.prinelor.server.ServerSwitch.Server[] servers;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server feedback;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server sandbox;
        /// <summary>
        /// Its host is overwritten from Constants.host each time selectServer takes the override
        /// branch.
        /// </summary>
        private global::com.bratelix.prinelor.server.ServerSwitch.Server specified;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server emq;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server messageGlobal;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server feedbackGlobal;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server messageEurope;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server messageVip;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server feedbackEurope;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server messageRussia;
        private global::com.bratelix.prinelor.server.ServerSwitch.Server feedbackRussia;
        /// <summary>
        /// Shared fallback, returned when auto switching is off, before the first load, and in
        /// place of malformed list entries. Its priority runs from 1 to 90, falling by 10 and
        /// rising by 5.
        /// </summary>
        private static global::com.bratelix.prinelor.server.ServerSwitch.Server defaultServer;
        
        /// <summary>
        /// Volatile, so the true written at the end of initialize becomes visible to selecting
        /// threads that take no lock.
        /// </summary>
        private volatile bool inited;
        /// <summary>
        /// Wall-clock milliseconds of the last load. The constructor also sets it, but inited
        /// starts false, so the first initialize call still goes through.
        /// </summary>
        private long lastRefreshTime;
        /// <summary>
        /// 300000 ms, that is five minutes between host-list reloads.
        /// </summary>
        private const long REFRESH_SERVER_HOST_INTERVAL = 300000L;
        private static global::com.bratelix.prinelor.server.ServerSwitch INSTANCE;
        private static global::java.util.Random random;
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Runtime.CompilerServices.SpecialName]
        public static void InitSingleton() {
        }
        
        /// <summary>
        /// The instance is created in the static initializer, so this never waits and every caller
        /// shares one switch.
        /// </summary>
        public static global::com.bratelix.prinelor.server.ServerSwitch getInstance() {
            return global::com.bratelix.prinelor.server.ServerSwitch.INSTANCE;
        }
        
        /// <summary>
        /// Precedence runs top to bottom: a set Constants.host beats sandbox, sandbox beats request
        /// type, and request type beats the VIP and regional routing. For example, a feedback
        /// request in sandbox mode gets the sandbox host.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            159, 124, 162, 103, 147, 103, 167, 159, 3, 159, 2, 135, 135, 135, 167, 135, 
            99, 103, 125, 135, 176, 159, 2, 135, 135, 135})]
        internal virtual global::com.bratelix.prinelor.server.ServerSwitch.Server selectServer(global::com.bratelix.prinelor.server.Constants.RequestPath path, global::com.bratelix.prinelor.server.Region region, bool useAppSecretKey) {
            if (global::com.bratelix.prinelor.server.Constants.host != null)
                return this.specified.setHost(global::com.bratelix.prinelor.server.Constants.host);
            if (global::com.bratelix.prinelor.server.Constants.sandbox)
                return this.sandbox;
            // Request types other than FEEDBACK and EMQ read 0 here, match no case and continue to
            // the message routing below.
            switch (global::com.bratelix.prinelor.server.ServerSwitchMaps.RequestTypeOrdinals[path.getRequestType().ordinal()])
            {
                case 1:
                    switch (global::com.bratelix.prinelor.server.ServerSwitchMaps.RegionOrdinals[region.ordinal()])
                    {
                        case 1:
                            return this.feedbackEurope;
                        case 2:
                            return this.feedbackRussia;
                        case 3:
                            return this.feedbackGlobal;
                        // A region without its own feedback host reads 0 in the table and gets the
                        // plain feedback host.
                        default:
                            return this.feedback;
                    }
                case 2:
                    return this.emq;
            }
            // With an app secret key, only paths containing "regid" are served, by the VIP host;
            // any other path throws instead of falling through to the regional hosts.
            if (useAppSecretKey)
            {
                string pathStr = path.getPath();
                if (pathStr.Contains("regid")) return this.messageVip;
                string message = "The message type is unsurpported for vip";
                throw new global::java.lang.UnsupportedOperationException(message);
            }
            switch (global::com.bratelix.prinelor.server.ServerSwitchMaps.RegionOrdinals[region.ordinal()])
            {
                case 1:
                    return this.messageEurope;
                case 2:
                    return this.messageRussia;
                case 3:
                    return this.messageGlobal;
                // No regional message host, so the choice falls to weighted selection over the
                // host list, or to defaultServer.
                default:
                    return this.selectServer();
            }
        }
        
        /// <summary>
        /// Synchronized, so only one thread parses at a time. Input is comma-separated
        /// host:min:max:decr:incr entries, for example "a:1:90:10:5,b:1:50:5:5". Any call within
        /// the refresh interval returns at once, even when hostList differs from the loaded list.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            159, 181, 105, 108, 104, 98, 120, 110, 102, 108, 165, 191, 54, 2, 97, 136, 
            107, 125, 118, 20, 232, 70, 228, 46, 235, 84, 103, 107, 103})]
        internal virtual void initialize(string hostList) {
            if (!this.needRefreshHostList())
                return;
            // Each comma entry fills exactly one slot, so index ends equal to the array length. An
            // empty string splits into one empty entry, which becomes defaultServer.
            string[] hosts = global::java.lang.String.instancehelper_split(hostList, ",");
            global::com.bratelix.prinelor.server.ServerSwitch.Server[] newServers = new global::com.bratelix.prinelor.server.ServerSwitch.Server[hosts.Length];
            int index = 0;
            int length = hosts.Length;
            for (int i = 0; i < length; i++)
            {
                string host = hosts[i];
                string[] hostPriority = global::java.lang.String.instancehelper_split(host, ":");
                // An entry with fewer than five colon fields becomes the shared defaultServer and
                // skips the priority carry-over. Fields after the fifth are ignored.
                if (hostPriority.Length < 5)
                    newServers[index++] = com.bratelix.prinelor.server.ServerSwitch.defaultServer;
                else
                {
                    try
                    {
                        // Integer.valueOf throws NumberFormatException on a non-numeric field; the
                        // catch below then substitutes defaultServer for that entry.
                        newServers[index] = new global::com.bratelix.prinelor.server.ServerSwitch.Server(hostPriority[0], global::java.lang.Integer.valueOf(hostPriority[1]).intValue(), global::java.lang.Integer.valueOf(hostPriority[2]).intValue(), global::java.lang.Integer.valueOf(hostPriority[3]).intValue(), global::java.lang.Integer.valueOf(hostPriority[4]).intValue());
                    }
                    catch (global::System.Exception)
                    {
                        newServers[index] = com.bratelix.prinelor.server.ServerSwitch.defaultServer;
                    }
                    // Carries each host's current priority from the previous list, matched by host
                    // name, so a reload does not reset learned weights to their maximum. If
                    // several old entries share a host, the last one wins.
                    if (this.servers != null)
                    {
                        foreach (com.bratelix.prinelor.server.ServerSwitch.Server server in this.servers)
                        {
                            if (global::java.lang.String.instancehelper_equals(server.getHost(), (object)newServers[index].getHost()))
                            {
                                // The carried value is written as is and is not clamped to the new
                                // entry's bounds.
                                global::com.bratelix.prinelor.server.ServerSwitch.Server.GetPriorityCounter(newServers[index]).set(server.getPriority());
                            }
                        }
                    }
                    index++;
                }
            }
            // The finished array is swapped in before inited is set, so readers in selectServer
            // never see inited without a list, and see either the old list or the complete new one.
            this.servers = newServers;
            this.inited = true;
            // Taken after the swap, so the next reload waits a full interval counted from this
            // one.
            lastRefreshTime = global::java.lang.System.currentTimeMillis();
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(34)]
        internal virtual bool needRefreshHostList() {
            // True before the first load. Otherwise, after a load at time t, a call at t+299999
            // returns false and a call at t+300000 returns true.
            return !this.inited || global::java.lang.System.currentTimeMillis() - this.lastRefreshTime >= REFRESH_SERVER_HOST_INTERVAL;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(141)]
        internal static string buildFullRequestURL(global::com.bratelix.prinelor.server.ServerSwitch.Server server, global::com.bratelix.prinelor.server.Constants.RequestPath path) {
            // No separator is added between host and path, so the path must supply its own leading
            // slash.
            return new global::java.lang.StringBuilder().append(com.bratelix.prinelor.server.Constants.HTTP_PROTOCOL).append("://").append(server.getHost()).append(path.getPath()).toString();
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            72, 111, 134, 98, 109, 108, 112, 6, 198, 108, 98, 105, 103, 14, 200})]
        private global::com.bratelix.prinelor.server.ServerSwitch.Server selectServer() {
            // Returns the fallback while auto switching is off or before the first successful
            // initialize.
            if (!global::com.bratelix.prinelor.server.Constants.autoSwitchHost || !this.inited)
                return com.bratelix.prinelor.server.ServerSwitch.defaultServer;
            // One read of the list, so a reload on another thread cannot swap it during the walk.
            global::com.bratelix.prinelor.server.ServerSwitch.Server[] servers = this.servers;
            int priority_sum = 0;
            // Weights are read once into a snapshot, so the sum and the walk below see the same
            // values even while other threads change priorities.
            int[] priorities = new int[servers.Length];
            for (int i = 0; i < servers.Length; i++)
            {
                priorities[i] = servers[i].getPriority();
                priority_sum += priorities[i];
            }
            // Random.nextInt needs a positive bound and draws from 0 up to sum minus 1, so the
            // list's priorities must add up to more than zero.
            int randIndex = com.bratelix.prinelor.server.ServerSwitch.random.nextInt(priority_sum);
            int s = 0;
            // The walk adds each host's weight until the running total exceeds the drawn value, so
            // a host is picked exactly in proportion to its current priority. For example,
            // priorities 90, 10 and 50 give a sum of 150; a draw of 95 passes 90, stays below 100
            // at the second host and returns it.
            for (int i = 0; i < priorities.Length; i++)
            {
                s += priorities[i];
                if (randIndex < s)
                    return servers[i];
            }
            return com.bratelix.prinelor.server.ServerSwitch.defaultServer;
        }
        
        // <editor-fold defaultstate="collapsed" desc="Static Initializer">
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            159, 172, 232, 47, 118, 118, 118, 118, 118, 118, 118, 118, 118, 118, 150, 103, 
            235, 69})]
        private ServerSwitch() {
            // Fixed hosts have min and max both 100 and steps 0, so their priority never moves;
            // they are returned directly and never weighed against each other.
            this.feedback = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_PRODUCTION_FEEDBACK, 100, 100, 0, 0);
            this.sandbox = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_SANDBOX, 100, 100, 0, 0);
            this.specified = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.host, 100, 100, 0, 0);
            this.emq = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_EMQ, 100, 100, 0, 0);
            this.messageGlobal = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_GLOBAL_PRODUCTION, 100, 100, 0, 0);
            this.feedbackGlobal = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_GLOBAL_PRODUCTION_FEEDBACK, 100, 100, 0, 0);
            this.messageEurope = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_EUROPE_PRODUCTION, 100, 100, 0, 0);
            this.messageVip = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_VIP, 100, 100, 0, 0);
            this.feedbackEurope = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_EUROPE_PRODUCTION_FEEDBACK, 100, 100, 0, 0);
            this.messageRussia = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_RUSSIA_PRODUCTION, 100, 100, 0, 0);
            this.feedbackRussia = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_RUSSIA_PRODUCTION_FEEDBACK, 100, 100, 0, 0);
            // Until initialize runs, the no-argument selectServer keeps returning defaultServer.
            this.inited = false;
            lastRefreshTime = global::java.lang.System.currentTimeMillis();
        }
        
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            159, 166, 245, 108, 234, 115})]
        static ServerSwitch() {
            // defaultServer is assigned before the singleton is built. The single Random, seeded
            // from the clock, is shared by all selecting threads.
            defaultServer = new global::com.bratelix.prinelor.server.ServerSwitch.Server(com.bratelix.prinelor.server.Constants.HOST_PRODUCTION, 1, 90, 10, 5);
            INSTANCE = new global::com.bratelix.prinelor.server.ServerSwitch();
            random = new global::java.util.Random(global::java.lang.System.currentTimeMillis());
        }
        // </editor-fold>
    }
}
namespace com.bratelix.prinelor.server {
    /// <summary>
    /// Fetches message counters for a date range and package through the shared HTTP base, adding
    /// retries with randomized exponential backoff.
    /// </summary>
    public class Stats : global::com.bratelix.prinelor.server.HttpBase {
        
        internal static global::java.util.logging.Logger statsLogger;
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Runtime.CompilerServices.SpecialName]
        public static void InitStatics() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.UnsupportedEncodingException", "com.bratelix.prinelor.server.InvalidRequestException" })]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            37, 118, 118, 118, 199, 127, 9, 109, 251, 69, 226, 60, 98, 118, 104, 130, 
            103, 127, 15, 162, 139, 109, 223, 26, 226, 61, 98, 103, 150, 174, 223, 2, 
            226, 61, 98, 127, 48, 162})]
        protected internal virtual string getStatsNoRetry(string startDate, string endDate, string packageName) {
            // The request body is form-style, with each value URL-encoded as UTF8, which is why
            // UnsupportedEncodingException is declared.
            global::java.lang.StringBuilder b = com.bratelix.prinelor.server.HttpBase.newBody("start_date", global::java.net.URLEncoder.encode(startDate, UTF8));
            com.bratelix.prinelor.server.HttpBase.addParameter(b, "end_date", global::java.net.URLEncoder.encode(endDate, UTF8));
            com.bratelix.prinelor.server.HttpBase.addParameter(b, "restricted_package_name", global::java.net.URLEncoder.encode(packageName, UTF8));
            string body = b.toString();
            global::java.net.HttpURLConnection conn;
            int status;
            try
            {
                statsLogger.fine(new global::java.lang.StringBuilder().append("get from: ").append((object)com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V1_GET_MESSAGE_COUNTERS).toString());
                conn = this.doGet(com.bratelix.prinelor.server.Constants.PrineLorRequestPath.V1_GET_MESSAGE_COUNTERS, body);
                status = conn.getResponseCode();
            }
            catch (global::java.io.IOException e)
            {
                // A network failure is kept in lastException and reported as null, which getStats
                // treats as retryable.
                statsLogger.log(global::java.util.logging.Level.FINE, "IOException while get from PrineLor", e);
                this.lastException = e;
                return null;
            }
            // Any 5xx status, 500 through 599, counts as temporary and returns null so the caller
            // retries.
            if (status / 100 == 5)
            {
                statsLogger.fine(new global::java.lang.StringBuilder().append("PrineLor service is unavailable (status ").append(status).append(")").toString());
                return null;
            }
            string responseBody;
            // Any other status besides 200, such as 400, is final. It throws
            // InvalidRequestException with the error body, or "N/A" if that body cannot be read,
            // and no retry happens.
            if (status != 200)
            {
                try
                {
                    responseBody = com.bratelix.prinelor.server.HttpBase.getAndClose(conn.getErrorStream());
                    statsLogger.finest(new global::java.lang.StringBuilder().append("Plain get error response: ").append(responseBody).toString());
                }
                catch (global::java.io.IOException e)
                {
                    responseBody = "N/A";
                    statsLogger.log(global::java.util.logging.Level.FINE, "Exception reading response: ", e);
                }
                throw new global::com.bratelix.prinelor.server.InvalidRequestException(status, responseBody);
            }
            try
            {
                // If reading a 200 response fails, the result is null and getStats retries like it
                // does after a network failure.
                responseBody = com.bratelix.prinelor.server.HttpBase.getAndClose(conn.getInputStream());
            }
            catch (global::java.io.IOException e)
            {
                statsLogger.log(global::java.util.logging.Level.WARNING, new global::java.lang.StringBuilder().append("Exception reading response: remote server ").append(this.remoteHost).append("(").append(this.remoteIp).append(")").toString(), e);
                return null;
            }
            return responseBody;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            159, 174, 115})]
        public Stats(string security) : base((string)com.bratelix.prinelor.server.HttpBase.nonNull(security)) {
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            159, 178, 116})]
        public Stats(string security, global::com.bratelix.prinelor.server.Region region) : base((string)com.bratelix.prinelor.server.HttpBase.nonNull(security), region) {
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
            2, 130, 166, 100, 113, 159, 37, 106, 109, 99, 114, 105, 106, 164, 102, 99, 
            141})]
        public virtual string getStats(string startDate, string endDate, string packageName, int retries) {
            // Makes at most retries+1 attempts. With retries 2, attempts 1 and 2 return null and
            // retry, attempt 3 is the last, and a retries value of 0 means one attempt.
            int attempt = 0;
            int backoff = com.bratelix.prinelor.server.HttpBase.BACKOFF_INITIAL_DELAY;
            string body;
            int tryAgain;
            do
            {
                attempt++;
                if (statsLogger.isLoggable(global::java.util.logging.Level.FINE))
                {
                    statsLogger.fine(new global::java.lang.StringBuilder().append("Attempt #").append(attempt).append(" to get realtime stats data between ").append(startDate).append(" and ").append(endDate).toString());
                }
                body = this.getStatsNoRetry(startDate, endDate, packageName);
                // Only a null result retries; InvalidRequestException from getStatsNoRetry leaves
                // this loop at once.
                tryAgain = body == null && attempt <= retries ? 1 : 0;
                if (tryAgain != 0)
                {
                    // Jittered wait from backoff/2 up to just under 1.5 times backoff. With
                    // backoff 1000, the wait falls between 500 and 1499.
                    int sleepTime = backoff / 2 + this.random.nextInt(backoff);
                    this.sleep(sleepTime);
                    // Doubling stops once the doubled delay would reach MAX_BACKOFF_DELAY, so
                    // later attempts reuse the last delay below that limit.
                    if (2 * backoff < com.bratelix.prinelor.server.HttpBase.MAX_BACKOFF_DELAY)
                    {
                        backoff *= 2;
                    }
                }
            }
            while (tryAgain != 0);
            if (body == null)
            {
                // All attempts returned null; the thrown exception is built from the attempt
                // count.
                throw this.exception(attempt);
            }
            return body;
        }
        
        // <editor-fold defaultstate="collapsed" desc="Static Initializer">
        [global::IKVM.Attributes.LineNumberTableAttribute((ushort)24)]
        static Stats() {
            // The logger is named after the Stats class, so its level can be set apart from other
            // loggers.
            statsLogger = global::java.util.logging.Logger.getLogger(global::ikvm.@internal.ClassLiteral<global::com.bratelix.prinelor.server.Stats>.Value.getName());
        }
        // </editor-fold>
        
        [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Protected | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final)]
        protected internal static global::java.util.logging.Logger logger {
            [global::IKVM.Attributes.HideFromJavaAttribute]
            get {
                // Returns the same Logger as statsLogger under the name logger.
                return statsLogger;
            }
        }
    }
}
