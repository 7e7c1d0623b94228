/*
 * A callback taking one string; UIWebView passes page messages and loaded URLs through it.
 */
namespace CalviNor
{
	public delegate void MethodString(string s);
}
