/*
 * xUnit tests that drive MainForm, PuzzleControl and the settings through their private fields and
 * protected handlers, and check what the user would see. Settings.Default is a single shared
 * instance, and some tests change it before opening a form, because the constructor and the
 * controls read it. Each test that depends on an option sets that option itself. Tests that close
 * a form call Settings.Default.Reload to check that the values were really saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Number_Puzzle;
using Number_Puzzle.Properties;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        static MainForm Open()
        {
            var form = new MainForm();
            // Showing the form raises Load, which generates the first puzzle; DoEvents then lets
            // pending window messages run before the test continues.
            form.Show();
            Application.DoEvents();
            return form;
        }

        static PuzzleControl Puzzle(MainForm form)
        {
            return Ui.Field<PuzzleControl>(form, "puzzleControl");
        }

        static void Click(MainForm form, string menuItem)
        {
            Ui.Field<ToolStripMenuItem>(form, menuItem).PerformClick();
        }

        static void Key(PuzzleControl control, int index1, int index2, Keys key)
        {
            // The active square is set first, so the raised key press lands on that square.
            control.ActiveIndex1 = index1;
            control.ActiveIndex2 = index2;
            Ui.Raise(control, "OnKeyDown", new KeyEventArgs(key));
        }

        static Keys Digit(PuzzleData data, int index1, int index2, int add = 0)
        {
            // With add 0, this gives the correct digit key; with add 1, it gives the next digit,
            // wrapping 9 round to 1. For example, a solution of 9 with add 1 gives (9 + 1 - 1) % 9
            // + 1 = 1, so the key is D1, which is always wrong.
            return Keys.D0 + (data.Solution.Grid[index1, index2] + add - 1) % 9 + 1;
        }

        /// <summary>
        /// Empty squares are the zeros of the given grid, returned as (index1, index2) points, with
        /// the second index in the outer loop.
        /// </summary>
        static List<Point> EmptySquares(PuzzleData data)
        {
            var squares = new List<Point>();
            for (int j = 0; j < PuzzleGrid.Side; j++)
                for (int i = 0; i < PuzzleGrid.Side; i++)
                    if (data.PuzzleGrid.Grid[i, j] == 0) squares.Add(new Point(i, j));
            return squares;
        }

        [Fact]
        public void StartPlacesTheWindowAtItsSavedBoundsAndSavesThemOnClose()
        {
            // The bounds are stored before the form is created, because the constructor reads
            // them.
            Settings.Default.MainFormTop = 40;
            Settings.Default.MainFormLeft = 30;
            Settings.Default.MainFormWidth = 500;
            Settings.Default.MainFormHeight = 520;
            var form = Open();
            Assert.Equal(new Rectangle(30, 40, 500, 520), form.Bounds);
            Assert.NotNull(Puzzle(form).PuzzleData);

            form.Left = 70;
            form.Close();
            // Closing the form also has to stop the board's flash timer.
            Assert.False(Ui.Field<Timer>(Puzzle(form), "flashTimer").Enabled);
            // Reload rereads the stored values, so the check proves that closing saved the new
            // Left while keeping the width.
            Settings.Default.Reload();
            Assert.Equal(70, Settings.Default.MainFormLeft);
            Assert.Equal(500, Settings.Default.MainFormWidth);
        }

        [Fact]
        public void NewPuzzleAtADifficultyReplacesThePuzzleAndClearsMemos()
        {
            using (var form = Open())
            {
                PuzzleControl control = Puzzle(form);
                PuzzleData old = control.PuzzleData;
                control.Memos[0, 0] = "memo";
                var difficulty = Ui.Field<ToolStripMenuItem>(form, "difficultyToolStripMenuItem");
                ((ToolStripMenuItem)difficulty.DropDownItems[2]).PerformClick();

                Assert.NotSame(old, control.PuzzleData);
                Assert.Null(control.Memos[0, 0]);
                Assert.True(((ToolStripMenuItem)difficulty.DropDownItems[2]).Checked);
                Assert.False(((ToolStripMenuItem)difficulty.DropDownItems[4]).Checked);
            }
        }

        [Fact]
        public void PlayRefusesAnIncorrectDigitAndTellsWhenThePuzzleIsSolved()
        {
            Settings.Default.AllowIncorrectDigits = false;
            using (var form = Open())
            {
                PuzzleControl control = Puzzle(form);
                PuzzleData data = control.PuzzleData;
                List<Point> empty = EmptySquares(data);
                Point first = empty[0];

                // With incorrect digits refused, the wrong key shows one message and leaves the
                // square empty.
                var seen = Ui.Answer(() => Key(control, first.X, first.Y, Digit(data, first.X, first.Y, 1)));
                Assert.Equal(new[] { "Incorrect digit specified." }, seen);
                Assert.Equal(0, data.UserSolution.Grid[first.X, first.Y]);

                seen = Ui.Answer(() =>
                {
                    // The list of empty squares still includes the one refused above. Only the
                    // last correct digit completes the grid, so exactly one message, the
                    // congratulations, is expected.
                    foreach (Point p in empty) Key(control, p.X, p.Y, Digit(data, p.X, p.Y));
                });
                Assert.Single(seen);
                Assert.StartsWith("Congratulations", seen[0]);
                Assert.Equal(data.Solution, data.UserSolution);
            }
        }

        [Fact]
        public void CheckSoFarTellsAboutAWrongDigitUntilItIsCleared()
        {
            // Incorrect digits are allowed here, so the wrong digit stays in the grid until Space
            // clears it.
            Settings.Default.AllowIncorrectDigits = true;
            using (var form = Open())
            {
                PuzzleControl control = Puzzle(form);
                Point p = EmptySquares(control.PuzzleData)[0];
                Key(control, p.X, p.Y, Digit(control.PuzzleData, p.X, p.Y, 1));
                var wrong = Ui.Answer(() => Click(form, "checkSoFarToolStripMenuItem"));
                Key(control, p.X, p.Y, Keys.Space);
                var right = Ui.Answer(() => Click(form, "checkSoFarToolStripMenuItem"));

                Assert.Equal(new[] { "The solution contains incorrect digits." }, wrong);
                Assert.Equal(new[] { "The solution is correct so far." }, right);
            }
        }

        [Fact]
        public void RightClickEntersAMemoThatShowsAsToolTipAndDigitsClearIt()
        {
            Settings.Default.AllowIncorrectDigits = false;
            // A right click on a board with no puzzle must return without error before the real
            // test begins.
            using (var blank = new PuzzleControl())
                Ui.Raise(blank, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            using (var form = Open())
            {
                PuzzleControl control = Puzzle(form);
                // Refresh paints the board so that the square rectangles read below are filled in.
                control.Refresh();
                PuzzleData data = control.PuzzleData;
                var squares = Ui.Field<Rectangle[,]>(control, "digitSquareRectangles");
                List<Point> empty = EmptySquares(data);
                Point kept = empty[0], cleared = empty[1];
                // This is the centre of a square's rectangle; for example, a 30x30 square at
                // (10,20) gives (25,35).
                Func<Point, Point> centre = p => new Point(squares[p.X, p.Y].X + squares[p.X, p.Y].Width / 2, squares[p.X, p.Y].Y + squares[p.X, p.Y].Height / 2);
                Action<Point, string, string> memo = (p, text, button) => Ui.Answer(
                    () => Ui.Raise(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, centre(p).X, centre(p).Y, 0)),
                    f => { f.Controls.Find("memoTextBox", true)[0].Text = text; Ui.Press(f, button); });

                memo(kept, "1 or 7", "okButton");
                // Cancel has to leave the earlier memo "1 or 7" in place.
                memo(kept, "changed", "cancelButton");
                memo(cleared, "4?", "okButton");
                Assert.Equal("1 or 7", control.Memos[kept.X, kept.Y]);
                // Moving the mouse over a square with a memo shows the memo as the board's
                // tooltip.
                Ui.Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, centre(kept).X, centre(kept).Y, 0));
                Assert.Equal("1 or 7", Ui.Field<ToolTip>(control, "toolTip").GetToolTip(control));

                Settings.Default.ClearMemosWhenDigitsEntered = false;
                // With clearing switched off, a correct digit keeps the memo; with it switched on,
                // the next digit removes the other square's memo.
                Key(control, kept.X, kept.Y, Digit(data, kept.X, kept.Y));
                Settings.Default.ClearMemosWhenDigitsEntered = true;
                Key(control, cleared.X, cleared.Y, Digit(data, cleared.X, cleared.Y));
                Assert.Equal("1 or 7", control.Memos[kept.X, kept.Y]);
                Assert.Null(control.Memos[cleared.X, cleared.Y]);
            }
        }

        [Fact]
        public void ElapsedTimeRunsAndRestartsWithEachNewPuzzle()
        {
            Settings.Default.DisplayElapsedTime = true;
            using (var form = Open())
            {
                var label = Ui.Field<ToolStripStatusLabel>(form, "elapsedTimeLabel");
                // Messages are pumped for 1.5 s, so the one-second timer ticks once but not twice,
                // and the label reads exactly one second.
                DateTime end = DateTime.Now.AddSeconds(1.5);
                while (DateTime.Now < end) Application.DoEvents();
                Assert.Equal("00:00:01", label.Text);
                Click(form, "newToolStripMenuItem");
                // A new puzzle resets the label at once, without waiting for a tick.
                Assert.Equal("00:00:00", label.Text);
                Assert.True(label.Available);
            }
        }

        [Fact]
        public void SettingsOkKeepsTheChoicesForTheNextStartAndCancelChangesNothing()
        {
            Settings.Default.DisplayElapsedTime = true;
            Settings.Default.AllowIncorrectDigits = false;
            Settings.Default.ClearMemosWhenDigitsEntered = false;
            var form = Open();
            Action<Form> toggle = f =>
            {
                foreach (string box in new[] { "displayElapsedTimeCheckBox", "allowIncorrectDigitsCheckBox", "clearMemosCheckBox" })
                    ((CheckBox)f.Controls.Find(box, true)[0]).Checked ^= true;
            };
            // Cancel after toggling every box must leave the stored settings unchanged.
            Ui.Answer(() => Click(form, "settingsToolStripMenuItem"), f => { toggle(f); Ui.Press(f, "cancelButton"); });
            Assert.True(Settings.Default.DisplayElapsedTime);
            Assert.False(Settings.Default.AllowIncorrectDigits);

            // The OK toggle flips each option from its starting value: elapsed time from true to
            // false, and the other two from false to true. The first change hides the label
            // straight away.
            Ui.Answer(() => Click(form, "settingsToolStripMenuItem"), f => { toggle(f); Ui.Press(f, "okButton"); });
            Assert.False(Ui.Field<ToolStripStatusLabel>(form, "elapsedTimeLabel").Available);
            form.Close();
            Settings.Default.Reload();
            Assert.False(Settings.Default.DisplayElapsedTime);
            Assert.True(Settings.Default.AllowIncorrectDigits);
            Assert.True(Settings.Default.ClearMemosWhenDigitsEntered);
        }

        [Fact]
        public void PrintPreviewDrawsTheCurrentPuzzleOrNewOnesOnePerPage()
        {
            using (var form = Open())
            {
                // The dialog defaults print the current puzzle; the sequence expected is PrintForm
                // first, then the preview.
                var seen = Ui.Answer(() => Click(form, "printPreviewToolStripMenuItem"), f => Ui.Press(f, "okButton"));
                Assert.Equal(new[] { "PrintForm", "PrintPreviewDialog" }, seen);
                Assert.Same(Puzzle(form).PuzzleData, Ui.Field<List<PuzzleData>>(form, "printPuzzles")[0]);

                // This time two new puzzles are requested instead of the current one.
                Ui.Answer(() => Click(form, "printPreviewToolStripMenuItem"), f =>
                {
                    ((RadioButton)f.Controls.Find("printNewPuzzleRadioButton", true)[0]).Checked = true;
                    ((NumericUpDown)f.Controls.Find("numberOfPuzzlesNumericUpDown", true)[0]).Value = 2;
                    Ui.Press(f, "okButton");
                });
                Assert.Equal(2, Ui.Field<List<PuzzleData>>(form, "printPuzzles").Count);

                var document = Ui.Field<PrintDocument>(form, "printDocument");
                var pages = new PreviewPrintController();
                document.PrintController = pages;
                // Printing through a preview controller counts the pages: two puzzles must give
                // two pages, one per PrintPage call.
                document.Print();
                Assert.Equal(2, pages.GetPreviewPageInfo().Length);
            }
        }

        [Fact]
        public void CopyPutsThePuzzleOnTheClipboardAsAnImage()
        {
            using (var form = Open())
            {
                Clipboard.Clear();
                Click(form, "copyToolStripMenuItem");
                // Mono's clipboard reports the image but does not hand it back in-process.
                Assert.True(Clipboard.ContainsImage());
            }
        }

        [Fact]
        public void AboutShowsTheAboutBox()
        {
            using (var form = Open())
            {
                Assert.Equal(new[] { "AboutForm" }, Ui.Answer(() => Click(form, "aboutToolStripMenuItem")));
            }
        }

        /// <summary>
        /// This receiver records each progress value so the test can check how many there are and
        /// in what order.
        /// </summary>
        class Progress : INotify
        {
            public List<float> Reports = new List<float>();
            public void NotifyUserChangedDigit() { }
            public void NotifyProgress(float percentComplete) { Reports.Add(percentComplete); }
        }

        [Fact]
        public void GeneratedPuzzlesKeepTheirGivensInTheSolutionAndReportProgress()
        {
            var progress = new Progress();
            List<PuzzleData> puzzles = Number_Puzzle.Puzzle.GeneratePuzzles(2, 10, 1, 10, progress);

            Assert.Equal(2, puzzles.Count);
            foreach (PuzzleData data in puzzles)
            {
                Assert.True(data.PuzzleGrid.HasEmptySquares());
                Assert.False(data.Solution.HasEmptySquares());
                Assert.Equal(data.PuzzleGrid, data.UserSolution);
                Assert.True(data.SolutionIsCorrectSoFar());
            }
            // The test expects 51 reports for this call, rising from early to late, with a last
            // report of 0.
            Assert.Equal(51, progress.Reports.Count);
            Assert.True(progress.Reports[49] > progress.Reports[1]);
            Assert.Equal(0f, progress.Reports[50]);
            // Asking for one puzzle with these arguments must still give exactly one.
            Assert.Single(Number_Puzzle.Puzzle.GeneratePuzzles(1, 10, 2, 10, new Progress()));
        }

        [Fact]
        public void PositionFormFallsBackWhenTheBoundsLeaveTheScreen()
        {
            using (var form = new Form { MinimumSize = new Size(120, 90), StartPosition = FormStartPosition.Manual })
            {
                // The arguments are top then left, so top 10 and left 20 give a form at (20,10).
                // With no width or height given, the minimum size of 120x90 is kept and the start
                // position stays Manual.
                Utilities.PositionForm(form, 10, 20, FormStartPosition.CenterParent);
                Assert.Equal(new Rectangle(20, 10, 120, 90), form.Bounds);
                Assert.Equal(FormStartPosition.Manual, form.StartPosition);

                // A left of -10 is off the screen, so the bounds stay as they were and only the
                // start position changes to the fallback.
                Utilities.PositionForm(form, 30, -10, FormStartPosition.CenterScreen, 300, 200);
                Assert.Equal(new Rectangle(20, 10, 120, 90), form.Bounds);
                Assert.Equal(FormStartPosition.CenterScreen, form.StartPosition);
            }
        }
    }
}
