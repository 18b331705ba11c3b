/*
 * Describes one push message as a read-only value object filled in by one of two nested fluent
 * builders. Builder collects the Android-side fields (payload, title, notify type and id,
 * pass-through flag, package restrictions) and a free-form extra map. IOSBuilder collects a
 * description, the extra map and a separate map of aps fields. Each builder's build() passes the
 * builder to a matching protected constructor, which reads its fields through static accessors and
 * sets the fields owned by the other builder to null. toString prints only the fields that are
 * set, and .NET serialization goes through the ikvm serialization helpers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security;
using IKVM.Attributes;

namespace com.bratelix.prinelor.server
{
    [Serializable]
    [Implements(new string[] { "java.io.Serializable" })]
    public class Message : java.lang.Object, java.io.Serializable.__Interface, ISerializable
    {
        private const long serialVersionUID = 1L;

        // Only Builder can set this, through its non-public collapseKey setter; messages from
        // IOSBuilder leave it null.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private string collapseKey;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private string payload;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private string title;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private string description;
        // Boxed so that null can mean not set; toString skips it when null.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private java.lang.Integer notifyType;
        // Boxed and null until a builder's timeToLive is called; both builders can set it.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private java.lang.Long timeToLive;
        // Builder starts this at 0, which is PASS_THROUGH_NOTIFICATION; messages from IOSBuilder
        // leave it null.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private java.lang.Integer passThrough;
        // Builder starts this at 0; messages from IOSBuilder leave it null.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private java.lang.Integer notifyId;
        // This is the array the builder was holding, not a copy; getRestrictedPackageName reads
        // only its first entry.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private string[] restrictedPackageNames;

        // String-to-string map taken by reference from whichever builder built the message. Both
        // builders create it in their constructors, so it is never null after either constructor,
        // and it keeps insertion order for toString.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        [Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
        private java.util.Map extra;

        // The only field not marked final. It is null for messages from Builder and an
        // insertion-ordered map for messages from IOSBuilder, so readers must check for null.
        [Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
        private java.util.Map apsProperFields;

        // Boxed and null unless a builder's timeToSend was called.
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private java.lang.Long timeToSend;

        // Values for the pass-through field; a new Builder starts at PASS_THROUGH_NOTIFICATION.
        public const int PASS_THROUGH_PASS = 1;

        public const int PASS_THROUGH_NOTIFICATION = 0;

        // NOTIFY_TYPE_ALL is -1, which has every bit set. SOUND, VIBRATE and LIGHTS are the single
        // bits 1, 2 and 4, so OR-ing SOUND and VIBRATE gives 3.
        public const int NOTIFY_TYPE_ALL = -1;

        public const int NOTIFY_TYPE_SOUND = 1;

        public const int NOTIFY_TYPE_VIBRATE = 2;

        public const int NOTIFY_TYPE_LIGHTS = 4;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 161, 9, 104, 108, 108, 108, 108, 108, 108, 108, 108, 108, 108, 103, 108 })]
        protected internal Message(Builder builder)
        {

            this.collapseKey = Message.Builder.GetCollapseKey(builder);
            this.payload = Message.Builder.GetPayload(builder);
            this.title = Message.Builder.GetTitle(builder);
            this.description = Message.Builder.GetDescription(builder);
            this.notifyType = Message.Builder.GetNotifyType(builder);
            this.timeToLive = Message.Builder.GetTimeToLive(builder);
            this.restrictedPackageNames = Message.Builder.GetRestrictedPackageNames(builder);
            this.passThrough = Message.Builder.GetPassThrough(builder);
            this.notifyId = Message.Builder.GetNotifyId(builder);
            this.extra = Message.Builder.GetExtra(builder);
            this.apsProperFields = null;
            this.timeToSend = Message.Builder.GetTimeToSend(builder);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 161, 158, 134, 105, 52, 166, 106 })]
        private string arrayToString(string[] strArr)
        {
            java.lang.StringBuilder buffer = new java.lang.StringBuilder();
            int i;
            for (i = 0; i < strArr.Length - 1; i++)
            {
                buffer.append(strArr[i]).append(",");
            }
            buffer.append(strArr[i]);
            return buffer.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 160, 250, 104, 103, 103, 103, 108, 103, 108, 103,
            103, 103, 108, 108, 108 })]
        protected internal Message(IOSBuilder builder)
        {

            this.collapseKey = null;
            this.payload = null;
            this.title = null;
            this.description = Message.IOSBuilder.GetDescription(builder);
            this.notifyType = null;
            this.timeToLive = Message.IOSBuilder.GetTimeToLive(builder);
            this.restrictedPackageNames = null;
            this.passThrough = null;
            this.notifyId = null;
            this.extra = Message.IOSBuilder.GetExtra(builder);
            this.apsProperFields = Message.IOSBuilder.GetApsProperFields(builder);
            this.timeToSend = Message.IOSBuilder.GetTimeToSend(builder);

        }

        protected internal virtual string getCollapseKey()
        {
            return collapseKey;
        }

        public virtual string getPayload()
        {
            return payload;
        }

        public virtual string getTitle()
        {
            return title;
        }

        public virtual string getDescription()
        {
            return description;
        }

        public virtual java.lang.Integer getNotifyType()
        {
            return notifyType;
        }

        public virtual java.lang.Integer getNotifyId()
        {
            return notifyId;
        }

        public virtual java.lang.Long getTimeToLive()
        {
            return timeToLive;
        }

        [LineNumberTable(new byte[] { 161, 62, 113, 137 })]
        public virtual string getRestrictedPackageName()
        {
            if (restrictedPackageNames != null && restrictedPackageNames.Length != 0)
            {
                return restrictedPackageNames[0];
            }
            else
            {
                return null;
            }
        }

        // Returns the stored array itself, which may be null.
        public virtual string[] getRestrictedPackageNames()
        {
            return restrictedPackageNames;
        }

        public virtual java.lang.Integer getPassThrough()
        {
            return passThrough;
        }

        [Signature("()Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
        public virtual java.util.Map getExtra()
        {
            return extra;
        }

        // Null for messages built by Builder.
        [Signature("()Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
        public virtual java.util.Map getApsProperFields()
        {
            return apsProperFields;
        }

        public virtual java.lang.Long getTimeToSend()
        {
            return timeToSend;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
            161, 99, 107, 125, 255, 2, 72, 125, 159, 2,
            125, 159, 2, 125, 159, 2, 104, 159, 2, 113, 159, 28, 104, 159, 2, 104,
            159, 2, 112, 127, 7, 127, 35, 130, 123, 127, 7, 127, 35, 226, 76, 114,
            149, 108
        })]
        public override string toString()
        {
            java.lang.StringBuilder buffer = new java.lang.StringBuilder("Message(");
            if (!XMStringUtils.isEmpty(collapseKey))
            {
                buffer.append("collapseKey=").append(collapseKey).append(", ");
            }
            if (!XMStringUtils.isEmpty(payload))
            {
                buffer.append("payload=").append(payload).append(", ");
            }
            if (!XMStringUtils.isEmpty(title))
            {
                buffer.append("title=").append(title).append(", ");
            }
            if (!XMStringUtils.isEmpty(description))
            {
                buffer.append("description=").append(description).append(", ");
            }
            if (timeToLive != null)
            {
                buffer.append("timeToLive=").append(timeToLive).append(", ");
            }
            if (restrictedPackageNames != null && restrictedPackageNames.Length != 0)
            {
                buffer.append("restrictedPackageNames=")
                    .append("[").append(arrayToString(restrictedPackageNames)).append("]")
                    .append(", ");
            }
            if (notifyType != null)
            {
                buffer.append("notifyType=").append(notifyType).append(", ");
            }
            if (notifyId != null)
            {
                buffer.append("notifyId=").append(notifyId).append(", ");
            }
            // No null check here, because both constructors assign a map that the builders always
            // create.
            if (!extra.isEmpty())
            {
                java.util.Iterator extraIt = extra.entrySet().iterator();
                while (extraIt.hasNext())
                {
                    java.util.Map.Entry entry = (java.util.Map.Entry)extraIt.next();
                    buffer.append("extra.").append((string)entry.getKey()).append("=")
                        .append((string)entry.getValue()).append(", ");
                }
            }
            // Unlike extra, this map is null for messages from Builder, so it is checked for null
            // first.
            if (apsProperFields != null && !apsProperFields.isEmpty())
            {
                java.util.Iterator apsIt = apsProperFields.entrySet().iterator();
                while (apsIt.hasNext())
                {
                    java.util.Map.Entry entry = (java.util.Map.Entry)apsIt.next();
                    buffer.append("aps_proper_fields.").append((string)entry.getKey()).append("=")
                        .append((string)entry.getValue()).append(", ");
                }
            }
            // Removes the ", " left after the last pair, so "Message(title=t, " becomes
            // "Message(title=t" and then "Message(title=t)". With no fields set, the buffer ends
            // in "(", nothing is cut, and the result is "Message()".
            if (buffer.charAt(buffer.length() - 1) == ' ')
            {
                buffer.delete(buffer.length() - 2, buffer.length());
            }
            buffer.append(")");

            return buffer.ToString();
        }

        [HideFromJava]
        public static implicit operator java.io.Serializable(Message value)
        {
            return java.io.Serializable.Cast(value);
        }

        [SecurityCritical]
        [HideFromJava]
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ikvm.@internal.Serialization.writeObject(this, info);
        }

        // Explicit ISerializable implementation that forwards to the protected virtual method, so
        // an override still takes effect.
        void global::System.Runtime.Serialization.ISerializable.GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
        {
            GetObjectData(info, context);
        }

        // Deserialization constructor: restores the fields from SerializationInfo through the
        // helper instead of from a builder.
        [HideFromJava]
        protected Message(SerializationInfo info, StreamingContext context)
        {
            ikvm.@internal.Serialization.readObject(this, info);
        }

        [SourceFile("Message.java")]
        [InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public sealed class Builder : java.lang.Object
        {
            private string collapseKeyValue;
            private string payloadValue;
            private string titleValue;
            private string descriptionValue;
            private java.lang.Integer notifyTypeValue;
            private java.lang.Long timeToLiveValue;
            private string[] restrictedPackageNamesValue;
            private java.lang.Integer passThroughValue;
            private java.lang.Integer notifyIdValue;
            [Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
            private java.util.Map extras;
            private java.lang.Long timeToSendValue;

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 107, 110 })]
            public Builder extra(string key, string value)
            {
                extras.put(key, value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 97, 232, 59, 108, 236, 69, 107 })]
            public Builder()
            {
                this.passThroughValue = java.lang.Integer.valueOf(0);
                this.notifyIdValue = java.lang.Integer.valueOf(0);
                this.extras = new java.util.LinkedHashMap();
            }

            /// <summary>
            /// Builder is sealed, so this setter can be called only from code in the same assembly.
            /// </summary>
            protected internal Builder collapseKey(string value)
            {
                collapseKeyValue = value;
                return this;
            }

            public Builder payload(string value)
            {
                payloadValue = value;
                return this;
            }

            public Builder title(string value)
            {
                titleValue = value;
                return this;
            }

            public Builder description(string value)
            {
                descriptionValue = value;
                return this;
            }

            public Builder notifyType(java.lang.Integer value)
            {
                notifyTypeValue = value;
                return this;
            }

            public Builder notifyId(java.lang.Integer value)
            {
                notifyIdValue = value;
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 74, 108 })]
            public Builder timeToLive(long value)
            {
                timeToLiveValue = java.lang.Long.valueOf(value);
                return this;
            }

            [LineNumberTable(new byte[] { 160, 82, 108, 105 })]
            public Builder restrictedPackageName(string value)
            {
                restrictedPackageNamesValue = new string[]{
                    value
                };
                return this;
            }

            /// <summary>
            /// Stores the caller's array itself, so later changes to that array show up in built
            /// messages. A null or empty array makes getRestrictedPackageName return null.
            /// </summary>
            public Builder restrictedPackageNames(string[] value)
            {
                restrictedPackageNamesValue = value;
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 102, 108 })]
            public Builder passThrough(int passThrough)
            {
                passThroughValue = java.lang.Integer.valueOf(passThrough);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 112, 108 })]
            public Builder timeToSend(long timeToSend)
            {
                timeToSendValue = java.lang.Long.valueOf(timeToSend);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 159, 85, 162, 99, 152, 145 })]
            public Builder instantNotify(bool isInstantNotify)
            {
                if (isInstantNotify)
                {
                    extras.put("instant_notify", "1");
                }
                else
                {
                    extras.remove("instant_notify");
                }

                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 159, 81, 66, 99, 152, 145 })]
            public Builder enableFlowControl(bool needFlowControl)
            {
                if (needFlowControl)
                {
                    extras.put("flow_control", "1");
                }
                else
                {
                    extras.remove("flow_control");
                }

                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 139, 109 })]
            public Builder hybridPath(string hybridPath)
            {
                extra("hybrid_pn", hybridPath);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(258)]
            public Message build()
            {
                return new Message(this);
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static string GetCollapseKey(Builder value)
            {
                return value.collapseKeyValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static string GetPayload(Builder value)
            {
                return value.payloadValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static string GetTitle(Builder value)
            {
                return value.titleValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static string GetDescription(Builder value)
            {
                return value.descriptionValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static java.lang.Integer GetNotifyType(Builder value)
            {
                return value.notifyTypeValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static java.lang.Long GetTimeToLive(Builder value)
            {
                return value.timeToLiveValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static string[] GetRestrictedPackageNames(Builder value)
            {
                return value.restrictedPackageNamesValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static java.lang.Integer GetPassThrough(Builder value)
            {
                return value.passThroughValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static java.lang.Integer GetNotifyId(Builder value)
            {
                return value.notifyIdValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static java.util.Map GetExtra(Builder value)
            {
                return value.extras;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(132)]
            internal static java.lang.Long GetTimeToSend(Builder value)
            {
                return value.timeToSendValue;
            }
        }

        [SourceFile("Message.java")]
        [InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final)]
        public sealed class IOSBuilder : java.lang.Object
        {
            private string descriptionValue;
            private java.lang.Long timeToLiveValue;
            [Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
            private java.util.Map extras;

            [Signature("Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
            private java.util.Map apsProperFields;
            private java.lang.Long timeToSendValue;

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(267)]
            internal static string GetDescription(IOSBuilder value)
            {
                return value.descriptionValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(267)]
            internal static java.lang.Long GetTimeToLive(IOSBuilder value)
            {
                return value.timeToLiveValue;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(267)]
            internal static java.util.Map GetExtra(IOSBuilder value)
            {
                return value.extras;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(267)]
            internal static java.util.Map GetApsProperFields(IOSBuilder value)
            {
                return value.apsProperFields;
            }

            [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
            [LineNumberTable(267)]
            internal static java.lang.Long GetTimeToSend(IOSBuilder value)
            {
                return value.timeToSendValue;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 167, 104, 107, 107 })]
            public IOSBuilder()
            {
                extras = new java.util.LinkedHashMap();
                apsProperFields = new java.util.LinkedHashMap();
            }

            public IOSBuilder description(string value)
            {
                descriptionValue = value;
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 181, 108 })]
            public IOSBuilder timeToLive(long value)
            {
                timeToLiveValue = java.lang.Long.valueOf(value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 186, 110 })]
            public IOSBuilder extra(string key, string value)
            {
                extras.put(key, value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 191, 108 })]
            public IOSBuilder timeToSend(long timeToSend)
            {
                timeToSendValue = java.lang.Long.valueOf(timeToSend);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 196, 114 })]
            public IOSBuilder title(string value)
            {
                // Unlike Builder.title, this puts the value into the aps map under "title" rather
                // than into a field, so getTitle stays null on iOS messages.
                apsProperFields.put("title", value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 201, 114 })]
            public IOSBuilder subtitle(string value)
            {
                apsProperFields.put("subtitle", value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 206, 114 })]
            public IOSBuilder body(string value)
            {
                apsProperFields.put("body", value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 211, 114 })]
            public IOSBuilder mutableContent(string value)
            {
                apsProperFields.put("mutable-content", value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 216, 110 })]
            public IOSBuilder apsProperties(string key, string value)
            {
                // Writes any key into the same map used by title, subtitle, body and
                // mutableContent, so a matching key overwrites the value those methods set.
                apsProperFields.put(key, value);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(335)]
            public Message build()
            {
                // Each call creates a new Message that shares this builder's two maps.
                return new Message(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 225, 119 })]
            public IOSBuilder badge(int badge)
            {
                // Stores the count as its decimal text, so 3 becomes "3", because the extras map
                // holds only strings.
                extras.put("badge", java.lang.String.valueOf(badge));
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 230, 114 })]
            public IOSBuilder category(string category)
            {
                extras.put("category", category);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 235, 114 })]
            public IOSBuilder soundURL(string url)
            {
                extras.put("sound_url", url);
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 240, 118 })]
            public IOSBuilder apnsOnly()
            {
                // apnsOnly and connectionOnly write "1" and "2" to the same "ios_msg_channel" key,
                // so whichever is called last wins.
                extras.put("ios_msg_channel", "1");
                return this;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] { 160, 245, 118 })]
            public IOSBuilder connectionOnly()
            {
                extras.put("ios_msg_channel", "2");
                return this;
            }
        }
    }
}
