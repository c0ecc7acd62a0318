namespace EvraNor.VMAction
{
    /// <summary>
    /// Marks a block that the VM runs; AbstractAction is the one implementation.
    /// </summary>
    public interface IAction
    {
    }
}
