namespace com.bratelix.prinelor.server
{
	/// <summary>
	/// One message of a batch and the device it goes to: a registration id, an alias or a user
	/// account, told apart by the target type.
	/// </summary>
	public class TargetedMessage : java.lang.Object
	{
		public const int TARGET_TYPE_REGID = 1;

		public const int TARGET_TYPE_ALIAS = 2;

		public const int TARGET_TYPE_USER_ACCOUNT = 3;

		private int targetType;

		private string target;

		private Message message;

		public virtual int getTargetType()
		{
			return targetType;
		}

		public virtual string getTarget()
		{
			return target;
		}

		public virtual void setTarget(int targetType, string target)
		{
			this.targetType = targetType;
			this.target = target;
		}

		public virtual Message getMessage()
		{
			return message;
		}

		public virtual void setMessage(Message message)
		{
			this.message = message;
		}
	}
}
