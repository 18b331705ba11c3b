/*
 * Serializes a general message and an iOS message with BinaryFormatter, reads them back, and
 * checks that the copies print and look up their fields as the originals do.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using com.bratelix.prinelor.server;
using Xunit;

namespace Prinelor.Tests
{
    public class MessageTests
    {
        /// <summary>Writes a Message and reads it back, as a caller storing it would.</summary>
        private static Message RoundTrip(Message message)
        {
#pragma warning disable SYSLIB0011
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, message);
                // The stream is rewound because Deserialize reads from the current position, which
                // is at the end after writing.
                stream.Position = 0;
                return (Message)formatter.Deserialize(stream);
            }
#pragma warning restore SYSLIB0011
        }

        [Fact]
        public void MessagesRoundTripThroughBinaryFormatter()
        {
            Message general = new Message.Builder().title("Hello").description("World").payload("p")
                .notifyType(java.lang.Integer.valueOf(Message.NOTIFY_TYPE_SOUND)).timeToLive(1000)
                .restrictedPackageNames(new[] { "p1", "p2" }).extra("k", "v").build();
            Message ios = new Message.IOSBuilder().title("T").body("B").badge(2).description("d").build();

            Message generalCopy = RoundTrip(general);
            Message iosCopy = RoundTrip(ios);

            Assert.Equal("Message(payload=p, title=Hello, description=World, timeToLive=1000, restrictedPackageNames=[p1,p2], notifyType=1, notifyId=0, extra.k=v)", generalCopy.toString());
            Assert.Equal(general.toString(), generalCopy.toString());
            // Reading a key back from the copy's extras, not only printing it, checks that lookup
            // still works in the deserialized map.
            Assert.Equal("v", generalCopy.getExtra().get("k"));
            Assert.Equal(ios.toString(), iosCopy.toString());
            Assert.Contains("aps_proper_fields.body=B", iosCopy.toString());
            Assert.Equal("B", iosCopy.getApsProperFields().get("body"));
        }
    }
}
