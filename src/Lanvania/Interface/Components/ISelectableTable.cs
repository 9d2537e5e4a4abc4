namespace Lanvania.Interface.Components
{
    /// <summary>
    /// A grid of checkboxes under row and column labels.
    /// </summary>
    public interface ISelectableTable
    {
    }
}
