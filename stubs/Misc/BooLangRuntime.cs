// Stand-in for the Boo runtime namespace (Boo.Lang.Runtime): the scripts import it but use nothing from it.
namespace Boo.Lang.Runtime
{
	// a type so that the namespace exists for `using Boo.Lang.Runtime;`
	public static class BooRuntimeMarker { }
}
