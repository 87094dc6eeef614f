/*
 * Callback for showing or hiding a refresh indicator on request.
 */
namespace Presentation.Utils
{
    public interface IRefreshListener
    {
        void ShowIndicator(bool show);
    }
}
