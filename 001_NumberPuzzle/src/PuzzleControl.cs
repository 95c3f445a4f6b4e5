using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace Number_Puzzle
{
	/// <summary>
	/// User control that displays the Number Puzzle.
	/// </summary>
	public class PuzzleControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Printer shades the dark blocks in a deeper grey. Clipboard and Printer get a white
        /// background, and only Screen shows memo triangles.
        /// </summary>
        public enum OutputDevice { Screen, Printer, Clipboard };

        private Font regularFont;
        private Font boldFont;
        private int topMargin;
        private int xMarginTotal;
        private int xMargin;
        private int width;
        private int smallWidth;
        private System.Windows.Forms.Timer flashTimer;
        private ToolTip toolTip;

        // Memos.
        private String[,] memos = null;

        /// <summary>
        /// Indexed like the grid. Null means the square has no memo; the triangle, tooltip and
        /// clearing code all test for null.
        /// </summary>
        public string[,] Memos
        {
            get { return memos; }
            set { memos = value; }
        }

        private PuzzleData puzzleData = null;

        public PuzzleData PuzzleData
        {
            get
            {
                return puzzleData;
            }
            set
            {
                puzzleData = value;

                // Rows are the outer loop, so the first empty square in reading order becomes
                // active. A grid with no zero leaves the active indexes unchanged.
                if (puzzleData != null)
                {
                    //-----------------------------------------------------------------------
                    // Always set the active square to the first empty square in the puzzle.
                    //-----------------------------------------------------------------------

                    for (int j = 0; j < PuzzleGrid.Side; j++)
                    {
                        for (int i = 0; i < PuzzleGrid.Side; i++)
                        {
                            if (puzzleData.PuzzleGrid.Grid[i, j] == 0)
                            {
                                this.activeIndex1 = i;
                                this.activeIndex2 = j;
                                return;
                            }
                        }
                    }
                 }
            }
        }

        /// <summary>
        /// Index1 is the column (x) and index2 the row (y), matching how digitSquareRectangles is
        /// laid out.
        /// </summary>
        private int activeIndex1 = 0;
        private int activeIndex2 = 0;

        public int ActiveIndex1
        {
            get { return activeIndex1; }
            set { activeIndex1 = value; }
        }

        public int ActiveIndex2
        {
            get { return activeIndex2; }
            set { activeIndex2 = value; }
        }

        private bool activeSquareHighlighted = false;
        private bool drawn = false;

        /// <summary>
        /// Pens.
        /// </summary>
        private System.Drawing.Pen narrowBlackPen = new System.Drawing.Pen(Brushes.Black, 2.0F);

        /// <summary>
        /// Brushes.
        /// </summary>
        private System.Drawing.Brush lightBrush = new System.Drawing.SolidBrush(Color.FromArgb(255, 255, 255));
        private System.Drawing.Brush darkBrush = new System.Drawing.SolidBrush(Color.FromArgb(200, 200, 200));
        private System.Drawing.Brush veryDarkBrush = new System.Drawing.SolidBrush(Color.FromArgb(127, 127, 127));

        /// <summary>
        /// Built once, on the first paint that has data, from the control size at that moment. Null
        /// until then.
        /// </summary>
        Rectangle[,] digitSquareRectangles = null;
		private System.ComponentModel.IContainer components = null;

		public PuzzleControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Create memos.
            memos = new String[PuzzleGrid.Side, PuzzleGrid.Side];

            // Create tool tip.
            this.toolTip = new ToolTip();

            // Call timer method to make the underscore in the active square appear and disappear periodically.
            flashTimer = new System.Windows.Forms.Timer();
            // The active square's underscore toggles on each tick, so one full blink takes a
            // second.
            flashTimer.Interval = 500;
            flashTimer.Tick += new EventHandler(this.flashTimer_Tick);
            flashTimer.Enabled = true;
        }

        /// <summary>
        /// Clear memos.
        /// </summary>
        public void ClearMemos()
        {
            for (int i = 0; i < memos.GetLength(0); i++)
            {
                for (int j = 0; j < memos.GetLength(1); j++)
                {
                    memos[i, j] = null;
                }
            }
        }

        private void flashTimer_Tick(object sender, System.EventArgs e)
        {
            // Drawn stays false until a paint with data has run, so earlier ticks draw nothing and
            // do not toggle the flag.
            if (drawn)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    // Flash true suppresses the underscore. After this tick, the flag is therefore
                    // true exactly while the active square is shown without its underscore.
                    bool flash = !this.activeSquareHighlighted && !puzzleData.PuzzleGrid.AllSquaresAreEmpty();
                    DrawDigitSquare(g, puzzleData, activeIndex1, activeIndex2, flash, OutputDevice.Screen);
                }
                activeSquareHighlighted = !activeSquareHighlighted;
            }
        }

        private void DrawDigitSquare(Graphics graphics, PuzzleData puzzleData, int index1, int index2, bool flash, OutputDevice outputDevice)
        {
            Rectangle rect = digitSquareRectangles[index1, index2];
            Brush backgroundBrush;

            // Blocks alternate like a checkerboard: block column plus block row even means light.
            // Square (4,1) lies in block (1,0), and 1+0=1, so it is dark. The corner and centre
            // blocks are light.
            if ((index1 / 3 + index2 / 3) % 2 == 0)
            {
                backgroundBrush = lightBrush;
            }
            else
            {
                backgroundBrush = (outputDevice == OutputDevice.Printer)? veryDarkBrush: darkBrush;
            }

            // Fill and draw stationary rectangle.
            graphics.FillRectangle(backgroundBrush, rect);
            // Neighbouring rectangles share an edge, so each 2-pixel outline overlaps the next
            // square's.
            graphics.DrawRectangle(this.narrowBlackPen, rect);

            // Write the digit into the rectangle.
            System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
            sf.Alignment = System.Drawing.StringAlignment.Center;
            sf.LineAlignment = System.Drawing.StringAlignment.Center;

            // The digit shown comes only from UserSolution. A given digit appears only if
            // UserSolution holds it too.
            if (puzzleData.UserSolution.Grid[index1, index2] != 0)
            {
                graphics.DrawString(puzzleData.UserSolution.Grid[index1, index2].ToString(), regularFont, Brushes.Black, rect, sf);
            }

            // Draw an underscore in the square unless (1) its
            // digit was given, (2) it is currently flashed off
            // (it flashes on and off) or (3) all squares are empty.
            if (puzzleData.PuzzleGrid.Grid[index1, index2] == 0 && !puzzleData.PuzzleGrid.AllSquaresAreEmpty())
            {
                // Every empty square that was not given gets an underscore when flash is false.
                // Full redraws therefore show one on all of them, and only the active square
                // blinks.
                if (!flash)
                {
                    graphics.DrawString("_", boldFont, Brushes.Black, rect, sf);
                }
            }

            // Draw triangle if square has been marked with a memo.
            if (outputDevice == OutputDevice.Screen && memos[index1, index2] != null)
            {
                // The marker's legs are a quarter of the square, inset one pixel from the
                // top-right corner. A 33-pixel square gives 8-pixel legs.
                int offset = rect.Width / 4;

                System.Drawing.Point[] points =
                    new System.Drawing.Point[]
				        {
                            new System.Drawing.Point(rect.Right - 1 - offset, rect.Top + 1),
                            new System.Drawing.Point(rect.Right - 1, rect.Top + 1),
                            new System.Drawing.Point(rect.Right - 1, rect.Top + 1 + offset)
                        };

                using (Brush brush = new SolidBrush(System.Drawing.SystemColors.Info))
                {
                    graphics.FillPolygon(brush, points);
                    graphics.DrawPolygon(narrowBlackPen, points);
                }
            }
        }

        public Bitmap DrawBitmap(PuzzleData puzzleData, OutputDevice outputDevice)
        {
            // For Screen, the area outside the squares is left unfilled in the bitmap.
            Bitmap bitmap = new Bitmap(this.Width, this.Height);

            Graphics graphics = Graphics.FromImage(bitmap);

            // If bitmap is being copied to the Clipboard or printed, fill entire Graphics with white.
            if (outputDevice == OutputDevice.Clipboard || outputDevice == OutputDevice.Printer)
            {
                graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, this.Width, this.Height));
            }

            // Draw puzzle.
            for (int i = 0; i < PuzzleGrid.Side; i++)
            {
                for (int j = 0; j < PuzzleGrid.Side; j++)
                {
                    DrawDigitSquare(graphics, puzzleData, i, j, false, outputDevice);
                }
            }

            graphics.Dispose();
            return bitmap;
        }

        private void PuzzleControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (puzzleData != null)
            {
                // The grid is aligned to the bottom, with a 5-pixel margin on each side. A 310×340
                // control gives topMargin 30, width 300 and 33-pixel squares, so the grid spans
                // 297 pixels and leaves 3 at the right.
                this.topMargin = this.Height - this.Width;
                this.xMarginTotal = 10;
                this.xMargin = this.xMarginTotal / 2;
                this.width = this.Width - this.xMarginTotal;
                this.smallWidth = width / PuzzleGrid.Side;

                //-------------------------------------------------------------------------------
                // Create array of squares.
                //-------------------------------------------------------------------------------

                if (this.digitSquareRectangles == null)
                {
                    this.digitSquareRectangles = new Rectangle[PuzzleGrid.Side, PuzzleGrid.Side];
                    for (int j = 0; j < PuzzleGrid.Side; j++)
                    {
                        for (int i = 0; i < PuzzleGrid.Side; i++)
                        {
                            // i moves right and j moves down, so [i, j] is column i, row j.
                            this.digitSquareRectangles[i, j] = new Rectangle(i * smallWidth + xMargin, j * smallWidth + topMargin, smallWidth, smallWidth);
                        }
                    }
                }

                // Create regular and bold fonts.
                if (!this.drawn)
                {
                    // Fonts are sized once, at the first paint, as width/20 points: a width of 300
                    // gives 15 points.
                    this.regularFont = new Font(FontFamily.GenericSerif, width / 20);
                    this.boldFont = new Font(FontFamily.GenericSerif, width / 20, System.Drawing.FontStyle.Bold);
                }

                using (Bitmap bitmap = DrawBitmap(puzzleData, OutputDevice.Screen))
                {
                    // Only the invalidated region is copied, though the whole grid is rendered
                    // into the bitmap on every paint.
                    e.Graphics.DrawImage(bitmap, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
               }
               // From here on the timer draws the active square.
               this.drawn = true;
            }
        }

        /// <summary>
        /// If mousePosition intersects a digit rectangle, calculate the indexes of
        /// the digit.
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        private bool GetIndexesFromMousePosition(Point mousePosition, out int index1, out int index2)
        {
            index1 = -1;
            index2 = -1;

            // Digit square rectangles are null the first time this method is called, so check for null and don't try to search for intersections if they are.
            if (this.digitSquareRectangles != null)
            {
                // Rectangle.Contains excludes the right and bottom edges, so a point matches at
                // most one square. Points in the margins return false with both indexes -1.
                for (int i = 0; i < PuzzleGrid.Side; i++)
                {
                    for (int j = 0; j < PuzzleGrid.Side; j++)
                    {
                        if (this.digitSquareRectangles[i, j].Contains(mousePosition))
                        {
                            index1 = i;
                            index2 = j;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void ActivateSquare(int index1, int index2)
        {
            // If the old square is highlighted, erase it.
            if (this.activeSquareHighlighted)
            {
                // While the flag is true, the old square is shown without its underscore. This
                // tick draws it back before the index moves, and the tick after the move blanks
                // the new square at once.
                this.flashTimer_Tick(null, null); // Remove highlight around old square.
            }

            // Update active square.
            this.activeIndex1 = index1;
            this.activeIndex2 = index2;

            // The timer will highlight the square.
            this.flashTimer_Tick(null, null);
        }

        /// <summary>
        /// Put up memo form that allows user to enter memo text.
        /// </summary>
        /// <param name="mousePosition"></param>
        private void AllowUserToEnterMemo(Point mousePosition)
        {
            // No memos are accepted before a puzzle is set or while every square of the given grid is empty.
            if (puzzleData != null && !puzzleData.PuzzleGrid.AllSquaresAreEmpty())
            {
                int index1;
                int index2;

                if (GetIndexesFromMousePosition(mousePosition, out index1, out index2))
                {
                    //--------------------------------------------------------------------------------------------------
                    // Only location that clearly needs a memo is a square whose number has not been "given."
                    //
                    // The user could potentially memo a square that has been filled-in with a digit, but I can't think
                    // of a reason why that would be useful--and it would open a user-interface can of worms: Should
                    // the digit disappear if the memo is erased?
                    //--------------------------------------------------------------------------------------------------
                    if (puzzleData.PuzzleGrid.Grid[index1, index2] == 0)
                    {
                        // Moves the active square to the memo's square, so following digit keys go
                        // there.
                        this.ActivateSquare(index1, index2);

                        using (MemoForm memoForm = new MemoForm(memos[index1, index2]))
                        {
                            // Only OK stores the text; cancelling keeps the previous memo.
                            if (memoForm.ShowDialog() == DialogResult.OK)
                            {
                                memos[index1, index2] = memoForm.Memo;
                            }
                        }
                    }
                }
            }
        }

        private void PuzzleControl_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int index1;
                int index2;

                if (GetIndexesFromMousePosition(new Point(e.X, e.Y), out index1, out index2))
                {
                    // Only clickable squares are ones whose numbers have not yet been "given."
                    if (puzzleData.PuzzleGrid.Grid[index1, index2] == 0)
                    {
                        this.ActivateSquare(index1, index2);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.AllowUserToEnterMemo(new Point(e.X, e.Y));
            }
        }

        private void PuzzleControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyValue is a key code, not a character. D1 to D9 equal '1' to '9', Space and Back
            // equal ' ' and '\b', and Delete's code 46 equals '.'. Keypad digits have other codes
            // and are ignored.
            char keyChar = (char)e.KeyValue;
            bool userChangedDigit = false;

            // If digit 1-9 was pressed and it passes verification, put it in the current square.
            if (keyChar >= '1' && keyChar <= '9')
            {
                byte digit = (byte)(keyChar - '0');

                // A digit is accepted when it matches the solution; when AllowIncorrectDigits is
                // set, any digit is accepted.
                if (this.puzzleData.Solution.Grid[activeIndex1, activeIndex2] == digit || Properties.Settings.Default.AllowIncorrectDigits)
                {
                    this.puzzleData.UserSolution.Grid[this.activeIndex1, this.activeIndex2] = digit;
                    userChangedDigit = true;

                    // Let parent know that the user has changed a digit. The parent must implement
                    // INotify, or the cast throws.
                    ((INotify)Parent).NotifyUserChangedDigit();

                    // Clear memo belonging to active square--only if option is true.
                    if (Properties.Settings.Default.ClearMemosWhenDigitsEntered)
                    {
                        this.memos[activeIndex1, activeIndex2] = null;
                        // One ToolTip serves the whole control, so clearing its text removes the
                        // cleared memo from view.
                        this.toolTip.SetToolTip(this, String.Empty);
                    }
                }
                else
                {
                    MessageBox.Show("Incorrect digit specified.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (keyChar == ' ' || keyChar == '\b' || keyChar == '.')
            {
                // Clear active square.
                this.puzzleData.UserSolution.Grid[activeIndex1, activeIndex2] = 0;
                // Clearing the digit leaves any memo on the square in place.
                userChangedDigit = true;

                // Let parent know that the user has changed a digit.
                ((INotify)Parent).NotifyUserChangedDigit();
            }

            // Redraw active rectangle.
            if (userChangedDigit)
            {
                // Only the active square is redrawn, with its underscore shown whatever the blink
                // state.
                using (Graphics graphics = this.CreateGraphics())
                {
                    DrawDigitSquare(graphics, puzzleData, activeIndex1, activeIndex2, false, OutputDevice.Screen);
                }
            }
        }

        private void PuzzleControl_Leave(object sender, System.EventArgs e)
        {
            flashTimer.Enabled = false;

            // Leaves the active square with its underscore shown, like the other empty squares,
            // while focus is away.
            if (activeSquareHighlighted)
            {
                flashTimer_Tick(null, null);
            }
        }

        private void PuzzleControl_Enter(object sender, System.EventArgs e)
        {
            flashTimer.Enabled = true;

            // The same restore on entry, so blinking restarts from the shown state.
            if (activeSquareHighlighted)
            {
                flashTimer_Tick(null, null);
            }
        }

        private void PuzzleControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int index1;
            int index2;

            if (GetIndexesFromMousePosition(new Point(e.X, e.Y), out index1, out index2))
            {
                if (memos[index1, index2] != null)
                {
                    // A single ToolTip covers the whole control; its text is swapped as the mouse
                    // moves onto each square that has a memo.
                    this.toolTip.SetToolTip(this, memos[index1, index2]);
                }
                else
                {
                    if (this.toolTip.Active)
                    {
                        // Squares without a memo show empty text, hiding the previous square's
                        // memo.
                        this.toolTip.Show(String.Empty, this, 0);
                    }
                }
            }
        }

        private void PuzzleControl_DoubleClick(object sender, System.EventArgs e)
        {
            // DoubleClick carries no coordinates, so the cursor's screen position is read and
            // converted to client coordinates.
            Point mousePosition = new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
            mousePosition = this.PointToClient(mousePosition);

            AllowUserToEnterMemo(mousePosition);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null) 
            {
                components.Dispose();
            }
            if (disposing)
            {
                flashTimer.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PuzzleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PuzzleControl";
            this.Enter += new System.EventHandler(this.PuzzleControl_Enter);
            this.DoubleClick += new System.EventHandler(this.PuzzleControl_DoubleClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PuzzleControl_MouseMove);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PuzzleControl_MouseClick);
            this.Leave += new System.EventHandler(this.PuzzleControl_Leave);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PuzzleControl_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PuzzleControl_KeyDown);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
