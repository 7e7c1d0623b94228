/*
 * Declares a parameterless callback that answers yes or no with a bool.
 */
namespace CalviNor
{
	public delegate bool ConditionResult();
}
