/*
 * A callback taking one int; Timer's OnTimeIsUp passes the timer's id through it.
 */
namespace CalviNor
{
	public delegate void MethodInt(int n);
}
