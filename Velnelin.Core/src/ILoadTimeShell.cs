/*
 * Shell used while loading that can show text, hide and reappear.
 */
namespace Velnelin.Core
{
    public interface ILoadTimeShell
    {
        void ShowMessage(string text);

        void Hide();

        void Show();
    }
}
