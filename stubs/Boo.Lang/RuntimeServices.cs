// Stand-in for the UnityScript runtime (Boo.Lang): the one helper Startup calls, and the
// UnityScript.Lang namespace it names.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>UnityScript's + as Startup uses it: a string joined to a value.</summary>
		public static object op_Addition(object left, object right) => string.Concat(left, right);
	}
}

namespace UnityScript.Lang { }
