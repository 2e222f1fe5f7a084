using System;
using System.Drawing;
using System.Windows.Forms;


namespace Dratalin.HMI
{
	/// <summary>
	/// Double buffering class.  Get the graphics object from this class if double buffering is required.
	/// Constructors are provided that will allow you to do double buffering with another Graphics object.
	/// You can even draw one object in a bitmap, so it can be redrawn incrementaly and then draw that bitmap
	/// in a buffer.  That would provide the best possible visual performance, and provide flicker free drawing
	/// to the view.
	/// </summary>
	public class PaintBuffer
	{
        private Graphics m_bufferedGraphics;
        private Graphics m_targetGraphics;
        private Rectangle m_drawingRectangle;
        private Bitmap m_bitmap;

		/// <summary>
        /// Double buffer class constructor that takes a PaintEventArgs object and a rectangle defining where to draw.
        /// If the rectangle is empty, drawing goes directly to the target graphics object.
		/// </summary>
        /// <param name="e">PaintEventArgs object.  This is used to get the device context for double buffering.</param>
        /// <param name="drawingRectangle">A rectangle that describes where the drawing takes place on the device context.</param>
		public PaintBuffer(PaintEventArgs e, Rectangle drawingRectangle)
		{
            // When width or height is zero or less, no bitmap is made and drawing goes straight to
            // the target. Flush then does nothing because m_bitmap is null.
            m_targetGraphics = e.Graphics;
            m_drawingRectangle = drawingRectangle;
            if (m_drawingRectangle.Width > 0 && m_drawingRectangle.Height > 0)
            {
                // The bitmap is only the size of the rectangle, so callers draw at local
                // coordinates from 0,0. Flush then places it at the rectangle's X and Y.
                m_bitmap = new Bitmap(m_drawingRectangle.Width, m_drawingRectangle.Height);
                m_bufferedGraphics = Graphics.FromImage(m_bitmap);
            }
            else
            {
                m_bufferedGraphics = m_targetGraphics;
            }
		}

		/// <summary>
        /// Double buffer class constructor that takes a Graphics object to draw to and a rectangle defining where to draw.
        /// If the rectangle is empty, drawing goes directly to the target graphics object.
        /// </summary>
        /// <param name="g">The graphics object the buffer is drawn to.</param>
        /// <param name="drawingRectangle">A rectangle that describes where the drawing takes place on the device context.</param>
        public PaintBuffer(Graphics g, Rectangle drawingRectangle)
		{
            m_targetGraphics = g;
            m_drawingRectangle = drawingRectangle;
            if (m_drawingRectangle.Width > 0 && m_drawingRectangle.Height > 0)
            {
                m_bitmap = new Bitmap(m_drawingRectangle.Width, m_drawingRectangle.Height);
                m_bufferedGraphics = Graphics.FromImage(m_bitmap);
            }
            else
            {
                m_bufferedGraphics = m_targetGraphics;
            }
		}

		/// <summary>
		/// Double buffer class constructor that takes all the parameters required to double buffer an image
		/// that may be being redrawn over and over (for example during a resize event)
		/// </summary>
        /// <param name="e">PaintEventArgs object.  This is used to get the device context for double buffering.</param>
        /// <param name="drawingRectangle">A rectangle that describes where the drawing takes place in the image.</param>
		/// <param name="bitmap">A bitmap object that is being drawn to and redrawn.</param>
		public PaintBuffer(PaintEventArgs e, Rectangle drawingRectangle, Bitmap bitmap)
		{
            m_targetGraphics = e.Graphics;
            m_drawingRectangle = drawingRectangle;
            m_bitmap = bitmap;
            // This constructor always allocates a new Graphics on the caller's bitmap, even if the
            // rectangle is empty. Flush(false) releases that Graphics and leaves the bitmap for
            // reuse.
            m_bufferedGraphics = Graphics.FromImage(m_bitmap);
		}

		/// <summary>
		/// Gets or sets the graphics object that is being buffered.  Use this graphics object to draw to the offscreen
		/// buffer.  When you are finished drawing call flush to draw the buffer to the screen.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				return m_bufferedGraphics;
			}
			set
			{
				// Replacing this object means the Flush methods dispose the new object instead of
				// the Graphics made by the constructor, unless it equals the target.
				m_bufferedGraphics = value;
			}
		}

        /// <summary>
        /// Draws the buffered image to the screen and releases all resources associated with the graphics object.
        /// </summary>
        public void Flush()
        {
            // The bitmap is copied at its natural size without scaling. After this call, the
            // buffer's Graphics and bitmap are disposed, so the instance cannot be drawn on again.
            if (m_bitmap != null && m_targetGraphics != null)
            {
                m_targetGraphics.DrawImage(m_bitmap, m_drawingRectangle.X, m_drawingRectangle.Y);
                // The target Graphics belongs to the caller or the paint event, so it is never
                // disposed here.
                if (m_bufferedGraphics != m_targetGraphics)
                {
                    m_bufferedGraphics.Dispose();
                }
                m_bitmap.Dispose();
            }
        }

		/// <summary>
		/// Draws the buffered image to the screen and releases all resources associated with the graphics object.
		/// </summary>
		/// <param name="flushBitmap">True if the bitmap should also be disposed</param>
		public void Flush(bool flushBitmap)
		{
            if (m_bitmap != null && m_targetGraphics != null)
			{
                m_targetGraphics.DrawImage(m_bitmap, m_drawingRectangle.X, m_drawingRectangle.Y);
                if (m_bufferedGraphics != m_targetGraphics)
                {
                    m_bufferedGraphics.Dispose();
                }
                // Pass false to keep a caller-supplied bitmap alive so it can be redrawn
                // incrementally across paints.
                if (flushBitmap)
                {
                    m_bitmap.Dispose();
                }
			}
		}

		/// <summary>
		/// Draws the buffered image to the screen and releases all resources associated with the graphics object.
		/// </summary>
		/// <param name="targetGraphics">The graphics object to draw the device dependant image to.</param>
		public void Flush(Graphics targetGraphics)
		{
            // This draws to the given Graphics instead of the one passed to the constructor. It
            // still disposes the buffer's bitmap.
            if (m_bitmap != null && targetGraphics != null)
			{
				targetGraphics.DrawImage(m_bitmap, m_drawingRectangle.X, m_drawingRectangle.Y);
                if (m_bufferedGraphics != targetGraphics)
                {
                    m_bufferedGraphics.Dispose();
                }
                m_bitmap.Dispose();
			}
		}

		/// <summary>
		/// The bitmap associated with the Backbuffer.
		/// </summary>
		public Bitmap Bitmap
		{
			get
			{
				// Returns null when the constructor got an empty rectangle. After a Flush that
				// disposes the bitmap, it returns a disposed object.
				return m_bitmap;
			}
		}
	}
}
