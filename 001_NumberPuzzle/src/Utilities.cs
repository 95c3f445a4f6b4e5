using System.Drawing;
using System.Windows.Forms;

namespace Number_Puzzle
{
    /*
        Utility methods used by various classes
    */
    public static class Utilities
    {
        /// <summary>
        /// Positions the form at a specified position or, if the form doesn't fit on the screen, at a defined default position
        /// </summary>
        public static void PositionForm(Form form, int defaultTopPos, int defaultLeftPos,
                                        FormStartPosition defaultFormStartPosition,
                                        int defaultWidth, int defaultHeight)
        {
            // Create a rectangle containig the form after its default position and size.
            Point point = new Point(defaultLeftPos, defaultTopPos);
            // Any negative size, such as the -1 from the shorter overload, falls back to the
            // form's MinimumSize.
            if (defaultWidth < 0 || defaultHeight < 0)
            {  // -1 is an indication that the
                // form's default Width and Height should be used.
                defaultWidth = form.MinimumSize.Width;
                defaultHeight = form.MinimumSize.Height;
            }
            // For example, a 400x300 form at (100, 50) on a 1920x1080 primary screen lies fully
            // inside, so it is applied; at left -10 the intersection is clipped, differs from
            // rect, and the default start position is used.
            var size = new Size(defaultWidth, defaultHeight);
            var rect = new Rectangle(point, size);
            // screenBounds contains the location and size of the screen
            var screenBounds = Screen.PrimaryScreen.Bounds;
            /* The intersection of rect and screenBounds is rect if the rectangle formed by rect is entirely on the screen.
               In that case, we change the form's position and size to what is stored in rect.  Otherwise,
               we set the position using the defaultFormStartPosition paramemter.  This is usually
               CenterScreen or CenterParent.
            */
            if (Rectangle.Intersect(rect, screenBounds) == rect)
            {
                // Only the primary screen is checked, so a saved position on another monitor
                // always falls back.
                form.Top = point.Y;
                form.Left = point.X;
                form.Size = size;
            }
            else
            {
                // StartPosition takes effect when the form is shown, so call this before Show or
                // ShowDialog.
                form.StartPosition = defaultFormStartPosition;
            }
        }
        /// <summary>
        /// Position form in its last known position
        /// Use form's default size
        /// </summary>
        public static void PositionForm(Form form, int defaultTopPos, int defaultLeftPos,
                                        FormStartPosition defaultFormStartPosition)
        {
            // -1 makes the full overload use MinimumSize.
            PositionForm(form, defaultTopPos, defaultLeftPos, defaultFormStartPosition, -1, -1);
        }
    }
}
