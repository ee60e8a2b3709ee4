// Stand-in for the AppBar library's ApplicationDesktopToolbar, which registers a form with the
// Windows shell's appbar service (SHAppBarMessage). There is no such service here: this stand-in
// docks the form itself with Windows Forms, with only the members RSSreaderForm uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AppBar
{
    /// <summary>
    /// The screen edge a toolbar is docked to; the form docks only to the right.
    /// </summary>
    public enum AppBarEdges
    {
        Right
    }

    /// <summary>
    /// Keeps a form against the right edge of the screen's working area; with AutoHide on, the
    /// form slides off that edge and leaves a thin strip showing.
    /// </summary>
    public class ApplicationDesktopToolbar : IDisposable
    {
        #region --- Members ---

        /// <summary>
        /// Width in pixels left on screen while the toolbar is hidden.
        /// </summary>
        private const int _HiddenStripWidth = 2;

        private Form _Form;
        private AppBarEdges _Edge;
        private int _Height;
        private int _Width;
        private bool _AutoHide;

        #endregion --- Members ---

        #region --- Initializations ---

        /// <summary>
        /// Docks the form at once, with the given height and width, hidden when autoHide is set.
        /// </summary>
        public ApplicationDesktopToolbar(Form form, AppBarEdges edge, int height, int width, bool autoHide)
        {
            _Form = form;
            _Edge = edge;
            _Height = height;
            _Width = width;
            _AutoHide = autoHide;
            Dock();
        }

        #endregion --- Initializations ---

        #region --- Properties ---

        public AppBarEdges Edge
        {
            get { return _Edge; }
            set
            {
                _Edge = value;
                Dock();
            }
        }

        public bool AutoHide
        {
            get { return _AutoHide; }
            set
            {
                _AutoHide = value;
                Dock();
            }
        }

        #endregion --- Properties ---

        #region --- Functions ---

        /// <summary>
        /// Places the form against the right edge of the working area, or off it but for a thin
        /// strip when AutoHide is on.
        /// </summary>
        private void Dock()
        {
            Rectangle workingArea = SystemInformation.WorkingArea;
            int shownWidth = _AutoHide ? _HiddenStripWidth : _Width;
            _Form.Bounds = new Rectangle(workingArea.Right - shownWidth, workingArea.Top, _Width, _Height);
        }

        /// <summary>
        /// No shell registration was made, so there is nothing to give back.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion --- Functions ---
    }
}
