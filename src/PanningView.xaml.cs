namespace TelroVel.Photoshop.UI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for PanningView.xaml
    /// </summary>
    public partial class PanningView
    {
        /// <summary>
        /// Focus changes by Delta / factor of the image size. One 120 notch moves 0.024 at 5000
        /// (Shift) and 0.006 at 20000.
        /// </summary>
        private const double SmallScrollFactor = 5000.0;
        private const double LargeScrollFactor = 20000.0;
        
        private Cursor grabCursor;
        private Cursor grabbingCursor;

        /// <summary>
        /// (0.5, 0.5) puts the image centre at the canvas centre.
        /// </summary>
        private Vector userFocus; // the location the user has scrolled to, relative to the image size
        private Point lastLocation;  // last known point of the mouse while mouse button is down

        public PanningView()
        {
            this.InitializeComponent();

            this.grabCursor = ((FrameworkElement)this.Resources["CursorGrab"]).Cursor;
            this.grabbingCursor = ((FrameworkElement)this.Resources["CursorGrabbing"]).Cursor;

            // The cursor doubles as drag state; Move only drags while it is grabbingCursor.
            this.Image.Cursor = this.grabCursor;
        }
        
        /// <summary>
        /// Get the absolute coordinates of the image grid (which contains the image)
        /// </summary>
        /// <returns>Location of the grid containing the image</returns>
        private Point GetImageOrigin()
        {
            // Valid only after SetImage has positioned the grid; an unset Canvas.Left or
            // Canvas.Top reads as NaN.
            return new Point(Canvas.GetLeft(this.ImageGrid), Canvas.GetTop(this.ImageGrid));
        }

        /// <summary>
        /// Set the absolute position for the image
        /// </summary>
        /// <param name="origin">The location to set</param>
        private void SetImageOrigin(Point origin)
        {
            Canvas.SetLeft(this.ImageGrid, origin.X);
            Canvas.SetTop(this.ImageGrid, origin.Y);
        }

        /// <summary>
        /// Center image to focus point
        /// </summary>
        /// <param name="focus">The focus to center to (0..1, 0..1)</param>
        private void CenterImageTo(Vector focus)
        {
            // An axis where the image fits keeps 0 here, and ConstrainScrollPoint centres it.
            var imageOrigin = new Point();
            if (this.Image.Source.Width > this.Canvas.ActualWidth)
            {
                // With canvas 400, image 1000 and focus 0.5, X = 200 - 500 = -300, so the image
                // centre sits mid-canvas.
                imageOrigin.X = this.Canvas.ActualWidth / 2.0 - focus.X * this.Image.Source.Width;
            }

            if (this.Image.Source.Height > this.Canvas.ActualHeight)
            {
                imageOrigin.Y = (this.Canvas.ActualHeight / 2.0) - (focus.Y * this.Image.Source.Height);
            }

            this.ScrollToPoint(imageOrigin);
        }

        /// <summary>
        /// Constrain the given point to ensure that the image grid will be centered if smaller than the canvas, or pinned to the edges if
        /// it's larger than the canvas (so there won't be dead space between image edge and canvas edge)
        /// </summary>
        /// <param name="origin">The point to constrain</param>
        /// <returns>Constrained point</returns>
        private Point ConstrainScrollPoint(Point origin)
        {
            if (this.Image.Source.Width < this.Canvas.ActualWidth)
            {
                origin.X = (this.ActualWidth - this.Image.Source.Width) / 2.0;
            }
            else
            {
                // Keeps X within [canvas - image, 0], e.g. [-600, 0] for 400 and 1000, so no gap
                // shows at either edge. Equal sizes give exactly 0.
                origin.X = Math.Min(0, Math.Max(origin.X, this.Canvas.ActualWidth - this.Image.Source.Width));
            }

            if (this.Image.Source.Height < this.Canvas.ActualHeight)
            {
                origin.Y = (this.ActualHeight - this.Image.Source.Height) / 2.0;
            }
            else
            {
                origin.Y = Math.Min(0, Math.Max(origin.Y, this.Canvas.ActualHeight - this.Image.Source.Height));
            }

            return origin;
        }

        /// <summary>
        /// Scroll the image grid to the given point
        /// </summary>
        /// <param name="origin">The origin to scroll to</param>
        private void ScrollToPoint(Point origin)
        {
            // Constrain before recording focus, so userFocus matches the clamped position actually
            // shown.
            origin = this.ConstrainScrollPoint(origin);
            this.SetImageOrigin(origin);

            // Inverse of CenterImageTo: origin -300, canvas 400 and image 1000 give (200 + 300) /
            // 1000 = 0.5. Unclamped wheel focus is overwritten here, so it can't drift past the
            // edges.
            this.userFocus = new Point(this.Canvas.ActualWidth / 2.0, this.Canvas.ActualHeight / 2.0) - origin;
            // The source must have nonzero size; otherwise the focus becomes infinite or NaN.
            this.userFocus.X /= this.Image.Source.Width;
            this.userFocus.Y /= this.Image.Source.Height;
        }

        /// <summary>
        /// Set image source and center the view on it.
        /// </summary>
        /// <param name="source">The image source</param>
        public void SetImage(ImageSource source)
        {
            this.Image.Source = source;
            this.CenterImageTo(new Vector(0.5, 0.5));
        }

        /// <summary>
        /// Start scrolling the image by a mouse move
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">The event data</param>
        private void StartMove(object sender, MouseEventArgs e)
        {
            this.Image.Cursor = this.grabbingCursor;
            // Positions are taken relative to this control, the same frame Move uses.
            this.lastLocation = e.GetPosition(this);
        }

        /// <summary>
        /// Stop dragging image
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">The event data</param>
        private void StopMove(object sender, EventArgs e)
        {
            // Wired to button-up on the canvas only; a release elsewhere is caught in Move.
            this.Image.Cursor = this.grabCursor;
        }

        /// <summary>
        /// Drag the image, called while the mouse button is pressed down and the mouse is moved around
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">The event data</param>
        private void Move(object sender, MouseEventArgs e)
        {
            // We're dragging the image
            if (this.Image.Cursor == this.grabbingCursor)
            {
                // .. but actually no mouse button was pressed down (e.g. we let go over an area outside the image and the canvas)
                if (e.LeftButton == MouseButtonState.Released)
                {
                    this.StopMove(sender, e);
                    return;
                }

                Point thisLocation = e.GetPosition(this);
                // Applies only the delta since the last event, then resets lastLocation so deltas
                // never accumulate.
                this.ScrollToPoint(this.GetImageOrigin() + (thisLocation - this.lastLocation));
                this.lastLocation = thisLocation;
            }
        }

        /// <summary>
        /// Handle scroll events
        /// </summary>
        /// <param name="sender">Event Source</param>
        /// <param name="e">Event data</param>
        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double factor;
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                factor = PanningView.SmallScrollFactor;
            }
            else
            {
                factor = PanningView.LargeScrollFactor;
            }

            // Ctrl makes the wheel scroll horizontally; Shift only changes the step size.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // A positive Delta lowers the focus, moving the view toward the left or top.
                this.userFocus.X -= e.Delta / factor;
            }
            else
            {
                this.userFocus.Y -= e.Delta / factor;
            }

            this.CenterImageTo(this.userFocus);
        }

        /// <summary>
        /// Handle size changed events so the image gets properly centered if window is resized while in zoom-out mode.
        /// </summary>
        /// <param name="sender">Event Source</param>
        /// <param name="e">Event Data</param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Before SetImage there is no source, and CenterImageTo would dereference null.
            if (this.Image.Source != null)
            {
                // Keeps the same image point at the centre after a resize.
                this.CenterImageTo(this.userFocus);
            }
        }
    }
}
