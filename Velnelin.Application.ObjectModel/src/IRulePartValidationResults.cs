namespace Velnelin.Application.ObjectModel
{
    /// <summary>
    /// Result of <see cref="IRulePartView.ValidatePart"/>; null means the part is valid.
    /// </summary>
    public interface IRulePartValidationResults
    {
    }
}
