/*
 * Contract for a mail view field described by name, label and formula.
 */
namespace Velnelin.Application.ObjectModel
{
    public interface IMailViewField
    {
        string Name { get; set;}
        string Label { get; set; }
        string Formula { get ;set; }
    }
}
