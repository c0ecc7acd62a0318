namespace EvraNor.Condition
{
    /// <summary>
    /// Marks a block that answers a yes/no check (AbstractCheckAction).
    /// </summary>
    public interface ICondition
    {
    }
}
