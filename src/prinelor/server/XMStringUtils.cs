namespace com.bratelix.prinelor.server
{
	public class XMStringUtils : java.lang.Object
	{
		/// <summary>
		/// True for null and for a sequence of length 0.
		/// </summary>
		public static bool isEmpty(java.lang.CharSequence str)
		{
			return str.ToObject() == null || str.length() == 0;
		}
	}
}
