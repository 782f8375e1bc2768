// A plain stand-in for Boo's runtime, not Boo.Lang itself: the one method that src/ calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Joins the two as text: "Lives: " and 3 give "Lives: 3".</summary>
		public static string op_Addition(string lhs, object rhs) => lhs + rhs;
	}
}
