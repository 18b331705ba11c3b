using System;

namespace com.bratelix.prinelor.server
{
	/// <summary>
	/// Hand-written enum for the region whose hosts a client talks to. China, the default, takes
	/// the weighted choice among the hosts; the others have hosts of their own.
	/// </summary>
	[Serializable]
	public sealed class Region : java.lang.Enum
	{
		public static readonly Region China = new Region("China", 0);

		public static readonly Region Europe = new Region("Europe", 1);

		public static readonly Region Russia = new Region("Russia", 2);

		public static readonly Region Global = new Region("Global", 3);

		private static readonly Region[] allValues = { China, Europe, Russia, Global };

		private Region(string name, int ordinal) : base(name, ordinal)
		{
		}

		public static Region[] values()
		{
			return (Region[])allValues.Clone();
		}
	}
}
