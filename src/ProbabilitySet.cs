/// <summary>
/// Base of the records that are drawn at random, each by its own Probability.
/// </summary>
public class ProbabilitySet
{
}
