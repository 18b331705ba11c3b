using System.Runtime.Serialization;
using com.bratelix.prinelor.server;
using Xunit;

namespace Prinelor.Tests
{
    public class MessageTests
    {
        /// <summary>Reaches Message's serialization constructor, as a deserializer would.</summary>
        private sealed class Copy : Message
        {
            public Copy(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }

        private static Message RoundTrip(Message message)
        {
            SerializationInfo info = new SerializationInfo(typeof(Message), new FormatterConverter());
            ((ISerializable)message).GetObjectData(info, new StreamingContext());
            return new Copy(info, new StreamingContext());
        }

        [Fact]
        public void MessagesRoundTripThroughSerializationInfo()
        {
            Message general = new Message.Builder().title("Hello").description("World").payload("p")
                .notifyType(java.lang.Integer.valueOf(Message.NOTIFY_TYPE_SOUND)).timeToLive(1000)
                .restrictedPackageNames(new[] { "p1", "p2" }).extra("k", "v").build();
            Message ios = new Message.IOSBuilder().title("T").body("B").badge(2).description("d").build();

            Message generalCopy = RoundTrip(general);
            Message iosCopy = RoundTrip(ios);

            Assert.Equal("Message(payload=p, title=Hello, description=World, timeToLive=1000, restrictedPackageNames=[p1,p2], notifyType=1, notifyId=0, extra.k=v)", generalCopy.toString());
            Assert.Equal(general.toString(), generalCopy.toString());
            Assert.Equal(ios.toString(), iosCopy.toString());
            Assert.Contains("aps_proper_fields.body=B", iosCopy.toString());
        }
    }
}
