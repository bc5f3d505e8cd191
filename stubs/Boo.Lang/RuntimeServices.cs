// Stand-in for Boo's runtime library (Boo.Lang, not served by the registry): only Coerce, which
// ScreenManager calls.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// Returns the value when it already is of the type, else converts it.
		public static object Coerce(object theValue, Type theType)
		{
			if (theValue == null || theType.IsInstanceOfType(theValue))
			{	return theValue;	}
			return Convert.ChangeType(theValue, theType);
		}
	}
}
