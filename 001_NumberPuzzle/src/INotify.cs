/*
 * Callbacks for a user digit change and for a float percentage of progress.
 */
namespace Number_Puzzle
{
    public interface INotify
    {
        void NotifyUserChangedDigit();
        void NotifyProgress(float percentComplete);
    }
}
