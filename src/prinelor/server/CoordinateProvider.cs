using System;

namespace com.bratelix.prinelor.server
{
	/// <summary>
	/// Hand-written enum for the coordinate system of a fence's centre; GeoFencing sends its
	/// name().
	/// </summary>
	[Serializable]
	public sealed class CoordinateProvider : java.lang.Enum
	{
		public static readonly CoordinateProvider WGS84 = new CoordinateProvider("WGS84", 0);

		public static readonly CoordinateProvider GCJ02 = new CoordinateProvider("GCJ02", 1);

		public static readonly CoordinateProvider BD09 = new CoordinateProvider("BD09", 2);

		private CoordinateProvider(string name, int ordinal) : base(name, ordinal)
		{
		}
	}
}
