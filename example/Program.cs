// The library's example: sends one notification to two registration ids.
// Usage: Example <host:port> <app-secret>   e.g. Example 127.0.0.1:8080 app-secret
using System;
using com.bratelix.prinelor.server;

namespace PrineLorExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument, host:port in the usage line, goes into the static Constants
            // settings before the message and sender are built; with fewer than two arguments,
            // args[0] or args[1] throws IndexOutOfRangeException.
            Constants.host = args[0];
            Constants.HTTP_PROTOCOL = "http";
            // notifyType takes a java.lang.Integer, so the int constant NOTIFY_TYPE_ALL is boxed
            // with valueOf.
            Message message = new Message.Builder()
                .title("Hello")
                .description("A notification from the example")
                .payload("{\"order\":42}")
                .restrictedPackageName("com.example.app")
                .notifyType(java.lang.Integer.valueOf(Message.NOTIFY_TYPE_ALL))
                .build();
            Sender sender = new Sender(args[1]);
            java.util.List regIds = java.util.Arrays.asList("registration-id-1", "registration-id-2");
            Result result = sender.send(message, regIds, 3);
            com.bratelix.push.sdk.ErrorCode code = result.getErrorCode();
            // "Success" is printed only when the result's code is ErrorCode.Success. The code's
            // numeric value and description follow either way.
            Console.WriteLine((code == com.bratelix.push.sdk.ErrorCode.Success ? "Success" : "Failed") + ", error code " + code.getValue() + " (" + code.getDescription() + ")");
            Console.WriteLine("message id: " + result.getMessageId());
        }
    }
}
