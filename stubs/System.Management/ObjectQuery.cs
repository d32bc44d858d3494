// Stand-in for WMI (System.Management), which this Linux machine lacks: a WQL query text.
namespace System.Management
{
	public class ObjectQuery
	{
		public ObjectQuery(string queryString)
		{
			QueryString = queryString;
		}

		public string QueryString { get; }
	}
}
