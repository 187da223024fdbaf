/*
 * Declares a one-method contract that takes a file path; implementations supply the behavior.
 */
namespace talviLor
{
    public interface IPdfViewer
    {
        void View(string filePath);
    }
}
