namespace com.bratelix.prinelor.server
{
	/// <summary>
	/// The service's answer to a message request: its error code, the id of the message it took,
	/// its reason and the trace id of the request.
	/// </summary>
	public sealed class Result : java.lang.Object
	{
		private com.bratelix.push.sdk.ErrorCode errorCode;

		private string messageId;

		private string reason;

		private string traceId;

		private Result(Builder builder)
		{
			errorCode = builder.errorCodeValue;
			messageId = builder.messageIdValue;
			reason = builder.reasonValue;
			traceId = builder.traceIdValue;
		}

		public com.bratelix.push.sdk.ErrorCode getErrorCode()
		{
			return errorCode;
		}

		public string getMessageId()
		{
			return messageId;
		}

		public string getReason()
		{
			return reason;
		}

		public string getTraceId()
		{
			return traceId;
		}

		public sealed class Builder : java.lang.Object
		{
			internal com.bratelix.push.sdk.ErrorCode errorCodeValue;

			internal string messageIdValue;

			internal string reasonValue;

			internal string traceIdValue;

			public Builder errorCode(com.bratelix.push.sdk.ErrorCode value)
			{
				errorCodeValue = value;
				return this;
			}

			/// <summary>
			/// Reads "code", "description", "reason", "trace_id" and data.id. A code that the
			/// catalogue lacks is registered there with the service's description.
			/// </summary>
			public Result fromJson(org.json.simple.JSONObject json)
			{
				java.lang.Integer code = java.lang.Integer.valueOf(((java.lang.Number)json.get("code")).intValue());
				errorCodeValue = com.bratelix.push.sdk.ErrorCode.valueOf(code, (string)json.get("description"));
				reasonValue = (string)json.get("reason");
				traceIdValue = (string)json.get("trace_id");
				org.json.simple.JSONObject data = json.get("data") as org.json.simple.JSONObject;
				if (data != null)
				{
					messageIdValue = (string)data.get("id");
				}
				return this.build();
			}

			public Result build()
			{
				return new Result(this);
			}
		}
	}
}
