/*
 * Draws up to eight line series against one shared set of x values inside a Windows Forms control
 * built on BaseGraph. Data comes in through XValues, YValues or XYValues. Each setter converts the
 * array elements to double and stores any failure in m_exceptionNotification instead of throwing
 * it. ApplyAutoScaling fits both axes to the data, and DrawPlots maps each sample to pixels and
 * joins consecutive points with lines. RunBlock invalidates only the plot area and whichever axis
 * areas need repainting, and it does nothing while a setter has stored an exception.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Dratalin.HMI
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Dratalin.HMI.XYGraph))]
	public class XYGraph: Dratalin.HMI.BaseGraph
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// Sample count shared by every y series, set by YValues and XYValues. DrawPlots further
		/// limits it by the length of the x array.
		/// </summary>
		private int m_numberOfPoints;
		/// <summary>
		/// X coordinates shared by all series, where index i pairs with Y[i] of each series. It
		/// stays null until XValues or XYValues is set, and no lines are drawn while it is null.
		/// </summary>
		private double[] m_xValues;
		/// <summary>
		/// A fixed pool of eight series that every data setter reuses. Only the first m_plotCount
		/// entries are filled, scaled and drawn, and the Graphs property and the YValues getter
		/// return this same array.
		/// </summary>
		private Dratalin.HMI.Graph[] m_yValues;
		private Dratalin.HMI.Graph[] m_GraphData;

		public XYGraph()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Both axes start at 0..10 and hold a reference back to this control.
			m_xAxis = new Axis(AxisPlacement.Bottom);
			m_xAxis.MinValue = 0.0;
			m_xAxis.MaxValue =  10.0;
			m_yAxis = new Axis(AxisPlacement.Left);
			m_yAxis.MinValue = 0.0;
			m_yAxis.MaxValue =  10.0;
			m_xAxis.ControlRef = this;
			m_yAxis.ControlRef = this;

			m_yValues = new Dratalin.HMI.Graph[8];
			m_GraphData = new Dratalin.HMI.Graph[8];
			
			// All eight slots are created up front, so the setters, scaling and drawing can index
			// m_yValues without null checks.
			for(int i=0;i<8;i++)
			{
				m_yValues[i] = new Graph();
				m_yValues[i].Color = c_DefaultColors[i];

                m_GraphData[i] = new Graph();
                m_GraphData[i].Color = c_DefaultColors[i];
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			if( disposing && components != null )
			{
				components.Dispose();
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
		}
		#endregion

		/// <summary>
		/// Builds the smallest rectangle the next repaint needs and invalidates only that area.
		/// Axis areas are added only when they are flagged for redraw, or when autoscaling may have
		/// changed their range.
		/// </summary>
		protected override void RunBlock()
		{
			if(!m_exceptionNotification.Flag)
			{
				Rectangle rect = m_plotRectangle;
                if (m_xAxis.m_bRedraw)
                {
                    // Clearing the flag here means the x-axis area joins the repaint once for each
                    // redraw request. Inflate(20, 0) widens that area by 20 pixels on each side.
                    m_xAxis.m_bRedraw = false;
                    Rectangle rectXAxis = m_xAxisRectangle;
                    rectXAxis.Inflate(20, 0);
                    rect = Rectangle.Union(rect, rectXAxis);
                }
				// With autoscaling on, either axis range can change on any update, so both the
				// y-axis and x-axis areas are added to the repaint.
				if((m_autoScale != AutoScale.None) | m_yAxis.m_bRedraw)
				{
					m_yAxis.m_bRedraw = false;
					Rectangle rectYAxis = m_yAxisRectangle;
					// The y-axis area grows 20 pixels upward and keeps its bottom edge. For Y=50
					// and Height=100, Inflate gives Y=40 and Height=120, and the shift then makes
					// it Y=30, so it covers 30..150.
					rectYAxis.Inflate(0, 10);
					rectYAxis.Y -= 10;
					rect = Rectangle.Union( rect, rectYAxis );
					rect = Rectangle.Union( rect, m_xAxisRectangle );
				}
				Invalidate(rect);
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Gets/Sets data for x-axis of Graph(X). Ensure value object is an array.
		/// </summary>
		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object XValues
		{
			get
			{
				return m_xValues;
			}
			// Replaces the x array with a new array of the same length and converts it element by
			// element. The first element that fails stores its exception and stops the loop, so
			// that element and all later ones stay 0. A null, non-array or multi-dimensional value
			// stores an ArgumentException and keeps the old array.
			set
			{
				// Clearing first means the flag that RunBlock checks reflects only this
				// assignment.
				m_exceptionNotification.Clear();
				if(value != null)
				{
					Type objType = value.GetType();
					if(objType.IsArray)
					{
						Array arrayData = value as System.Array;
						int rank = arrayData.Rank;
						if(rank == 1)
						{
							int length = arrayData.Length;
							m_xValues = new double[length];
							for(int i=0;i<length;i++)
							{
								try
								{
									m_xValues[i] = (double)Convert.ChangeType(arrayData.GetValue(i),TypeCode.Double, null);
								}
								catch(Exception ex)
								{
									m_exceptionNotification.Exception = ex;
									break;
								}
							}
						}
						else
						{
							m_exceptionNotification.Exception = new ArgumentException("XValues must be an array","XValues");
						}
					}
					else
					{
						m_exceptionNotification.Exception = new ArgumentException("XValues must be an array","XValues");
					}
					if(!m_exceptionNotification.Flag)
						ConfigureXAxis();
				}
				else
				{
					m_exceptionNotification.Exception = new ArgumentException("XValues must not be null","XValues");
				}
			}
		}

		/// <summary>
		/// Gets/Sets data for y-axis of Graph(X). Ensure value object is an array.
		/// </summary>
		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object YValues
		{
			get
			{
				return m_yValues;
			}
			// A 2-D array is read as rows of series and columns of samples. A 3x100 array gives
			// three series of 100 points, while a 10x50 array fills the eight slots and ignores
			// rows 8 and 9. A 1-D array becomes the single series in slot 0. The x values are left
			// untouched, and DrawPlots uses only as many points as both arrays hold.
			set
			{
				m_exceptionNotification.Clear();
				if(value != null)
				{
					Type objType = value.GetType();
					if(objType.IsArray)
					{
						Array arrayData = value as System.Array;
						int rank = arrayData.Rank;
						if(!m_exceptionNotification.Flag)
						{
							if(rank == 2)
							{
								m_plotCount = Math.Min(arrayData.GetLength(0), 8);
								m_numberOfPoints = arrayData.GetLength(1);
								for(int j=0;j<m_plotCount;j++)
								{
									// Each slot is resized to the column count before its Y
									// entries are written.
									m_yValues[j].Size = m_numberOfPoints;
									for(int i=0;i<m_numberOfPoints;i++)
									{
										try
										{
											m_yValues[j].Y[i] = (double)Convert.ChangeType(arrayData.GetValue(j,i),TypeCode.Double, null);
										}
										catch(Exception ex)
										{
											// A failed conversion stores the exception and leaves
											// only the current row. Later rows are still
											// converted, and a later failure replaces the stored
											// exception.
											m_exceptionNotification.Exception = ex;
											break;
										}
									}
								}
							}
							else if(rank == 1)
							{
								m_plotCount = 1;
								m_numberOfPoints = arrayData.Length;
								m_yValues[0].Size = m_numberOfPoints;
								for(int i=0;i<m_numberOfPoints;i++)
								{
									try
									{
										m_yValues[0].Y[i] = (double)Convert.ChangeType(arrayData.GetValue(i),TypeCode.Double, null);
									}
									catch(Exception ex)
									{
										m_exceptionNotification.Exception = ex;
										// In the 1-D case a failure returns at once, and the
										// remaining samples are not written.
										return;
									}
								}
							}
							else
							{
								m_exceptionNotification.Exception = new ArgumentException("YValues must be a 1 or 2-d array","YValues");
							}
						}
					}
					else
					{
						m_exceptionNotification.Exception = new ArgumentException("YValues must be an array","YValues");
					}
				}
				else
				{
					m_exceptionNotification.Exception = new ArgumentException("YValues must not be null","YValues");
				}
			}
		}

		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object XYValues
		{
			// Row 0 holds the x values and each further row holds one series, all sharing the
			// column count. For example, a 4x200 array gives x from row 0 and three series of 200
			// points from rows 1 to 3. Rows after the ninth are ignored, and a single-row array
			// sets x with no series.
			set
			{
				m_exceptionNotification.Clear();
				if(value != null)
				{
					Type objType = value.GetType();
					if(objType.IsArray)
					{
						Array arrayData = value as System.Array;
						int rank = arrayData.Rank;
						if(!m_exceptionNotification.Flag)
						{
							if(rank == 2)
							{
								m_plotCount = Math.Min(arrayData.GetLength(0)-1, 8);
								m_numberOfPoints = arrayData.GetLength(1);
								m_xValues = new double[m_numberOfPoints];
								for(int i=0;i<m_plotCount;i++)
								{
									m_yValues[i].Size = m_numberOfPoints;
								}
								// Conversion runs column by column, x first and then each series.
								// A failure therefore returns with the earlier columns already
								// written and the new x array still zero from that column on.
								for(int i=0;i<m_numberOfPoints;i++)
								{
									try
									{
										m_xValues[i] = (double)Convert.ChangeType(arrayData.GetValue(0,i),TypeCode.Double, null);
										for(int j=0;j<m_plotCount;j++)
										{
											m_yValues[j].Y[i] = (double)Convert.ChangeType(arrayData.GetValue(j+1,i),TypeCode.Double, null);
										}
									}
									catch(Exception ex)
									{
										m_exceptionNotification.Exception = ex;
										return;
									}
								}
							}
							else
							{
								m_exceptionNotification.Exception = new ArgumentException("XYValues must be a 2-d array","XYValues");
							}
						}
					}
					else
					{
						m_exceptionNotification.Exception = new ArgumentException("XYValues must be a 2-d array","XYValues");
					}
				}
				else
				{
					m_exceptionNotification.Exception = new ArgumentException("XYValues must not be null","XYValues");
				}
			}
		}

		/// <summary>
		/// Obtain y-axis object for the XYGraph
		/// </summary>
		[Category("XYGraph Axes"),Description("Y-axis object of XYGraph")]
		public Axis YAxis 
		{
			set
			{
				// Replacing an axis repaints the whole control through Refresh rather than a
				// partial invalidation.
				m_yAxis = value;
				Refresh();
			}
			get
			{
				return m_yAxis;
			}
		}

		/// <summary>
		/// Obtain x-axis object for the XYGraph
		/// </summary>
		[Category("XYGraph Axes"),Description("X-axis object of XYGraph")]
		public Axis XAxis 
		{
			set
			{
				m_xAxis = value;
				Refresh();
			}
			get
			{
				return m_xAxis;
			}
		}
		[TypeConverter(typeof(System.ComponentModel.CollectionConverter)),Category("XYGraph Plots")]
		public Graph[] Graphs 
		{
			set
			{
				// Assigning swaps the array that the setters, scaling and drawing all index. That
				// array needs at least as many entries as m_plotCount and any later data setter
				// will use.
				m_yValues = value;
				Refresh();
			}
			get
			{
				return m_yValues;
			}
		}
		/// <summary>
		/// Paints the background, grid, series lines and border in that order, each under its own
		/// clip.
		/// </summary>
		protected override void DrawPlots(Graphics g)
		{
			Rectangle rect = PlotRectangle;
			Region oldRegion = g.Clip;
			Rectangle plotClip = rect;
			GenerateDesignTimeData();
			g.SetClip(plotClip);
			// The background and border use m_plotRectangle inset by 2 pixels, while the lines are
			// clipped to PlotRectangle inset by 2 pixels.
			Rectangle plotRectangle = m_plotRectangle;
			plotRectangle.Inflate(-2,-2);
			SolidBrush backgroundBrush = new SolidBrush(m_plotBackground);
			g.FillRectangle(backgroundBrush,plotRectangle);
			backgroundBrush.Dispose();
			DrawGrids(g,plotRectangle);
			rect.Inflate(-2,-2);
			g.SetClip(rect);
			int number, j;
			if((m_xValues != null) & (m_yValues != null))
			{
				// Only indices present in both the x data and the series data are drawn, so 150 x
				// values with 100 samples draw 100 points.
				number = Math.Min(m_xValues.Length,m_numberOfPoints);
				if(number > 0)
				{
					// These are pixels per axis unit. A 400-pixel width over 0..10 gives 40, so x
					// = 2.5 lands 100 pixels right of rect.X. Y is measured up from rect.Bottom
					// because screen y grows downward: 200 pixels over 0..10 puts y = 5 100 pixels
					// above the bottom.
					float xScale = (float)(rect.Right - rect.Left)/(float)(m_xAxis.MaxValue - m_xAxis.MinValue);
					float yScale = (float)(rect.Bottom - rect.Top)/(float)(m_yAxis.MaxValue - m_yAxis.MinValue);
					for(int c=0;c<m_plotCount;c++)
					{
						if(m_yValues[c].Visible)
						{
							float startX = rect.X + xScale*((float)m_xValues[0]-(float)m_xAxis.MinValue);
							float startY = rect.Bottom - yScale*((float)m_yValues[c].Y[0]-(float)m_yAxis.MinValue);
							Color outlineColor = m_yValues[c].Color;
							float x1 = startX;
							float y1 = startY;
							using (Pen pen = new Pen(outlineColor))
							{
								// Each segment joins the previous point to the next, with
								// coordinates cut to whole pixels. A series with one point draws
								// nothing, because the loop starts at 1.
								for(j=1;j<number;j++)
								{
									Point pt1 = new Point((int)x1,(int)y1);
									x1 = rect.X + xScale*((float)m_xValues[j]-(float)m_xAxis.MinValue);
									y1 = rect.Bottom - yScale*((float)m_yValues[c].Y[j]-(float)m_yAxis.MinValue);
									Point pt2 = new Point((int)x1,(int)y1);
									g.DrawLine(pen,pt1.X,pt1.Y,pt2.X,pt2.Y);
								}
							}
						}
					}
				}
			}
			g.SetClip(plotClip);
			Pen borderPen = new Pen(XAxis.TickLabelColor);
			g.DrawRectangle(borderPen, plotRectangle);
			borderPen.Dispose();
			// Reading g.Clip returned a new Region, so it is disposed after being handed back to
			// restore the caller's clip.
			g.Clip = oldRegion;
			oldRegion.Dispose();
			// The 2-pixel inset area that the lines were clipped to is written back through
			// PlotRectangle.
			PlotRectangle = rect;
		}

		/// <summary>
		/// X is scaled first under its own conditions, so it still fits its data when there are no
		/// series. For y, the range covers the first m_numberOfPoints samples of each visible
		/// series among the first m_plotCount, so hidden series do not stretch the axis.
		/// </summary>
		protected override void ApplyAutoScaling()
		{
			ApplyXAxisAutoScaling();
			if((m_autoScale != AutoScale.None) && (m_plotCount > 0) && (m_yValues != null))
			{
				m_bScaling = true;
				// These start values let the first sample replace both. A NaN sample turns min or
				// max into NaN, both comparisons below then fail, and the axis keeps its range.
				double ymin = double.MaxValue;
				double ymax = double.MinValue;
				int i,j;
				for(i=0;i<m_plotCount;i++)
				{
					if(m_yValues[i].Visible)
					{
						for(j=0;j<m_numberOfPoints;j++)
						{
							ymin = Math.Min(m_yValues[i].Y[j],ymin);
							ymax = Math.Max(m_yValues[i].Y[j],ymax);
						}
					}
				}
				// Distinct values are padded by 10% of the range on each enabled side, so samples
				// from 2 to 12 give 1..13.
				double range = ymax - ymin;
				// With no visible sample read, ymin is still above ymax and the axis is left alone.
				if(ymin < ymax)
				{
					// The order of the writes depends on whether the new maximum lies above the
					// current minimum. When it does not, the minimum is lowered first, so the
					// maximum is not written below a minimum that is about to move.
					if((ymax + 0.1*range) > m_yAxis.MinValue)
					{
						if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
						{
							m_yAxis.MaxValue = ymax + 0.1*range;
						}
						if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
						{
							m_yAxis.MinValue = ymin - 0.1*range;
						}
					}
					else
					{
						if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
						{
							m_yAxis.MinValue = ymin - 0.1*range;
						}
						if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
						{
							m_yAxis.MaxValue = ymax + 0.1*range;
						}
					}
				}
				else if(ymin == ymax)
				{
					// When every sample is 0, the axis becomes -1..1 whatever the AutoScale mode
					// is, and the write order again depends on the current minimum.
					if(ymax == 0)
					{
						if(1 > m_yAxis.MinValue)
						{
							m_yAxis.MaxValue = 1;
							m_yAxis.MinValue = -1;
						}
						else
						{
							m_yAxis.MinValue = -1;
							m_yAxis.MaxValue = 1;
						}
					}
					else
					{
						// All samples are equal, so the pad is 10% of the value's size. Example:
						// every sample 5 gives 4.5..5.5, and -5 gives -5.5..-4.5.
						if((ymax + 0.1*Math.Abs(ymax)) > m_yAxis.MinValue)
						{
							if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
							{
								m_yAxis.MaxValue = ymax + 0.1*Math.Abs(ymax);
							}
							if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
							{
								m_yAxis.MinValue = ymin - 0.1*Math.Abs(ymin);
							}
						}
						else
						{
							if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
							{
								m_yAxis.MinValue = ymin - 0.1*Math.Abs(ymin);
							}
							if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
							{
								m_yAxis.MaxValue = ymax + 0.1*Math.Abs(ymax);
							}
						}
					}
				}
				m_bScaling = false;
			}
		}

		/// <summary>
		/// Every x value is scanned, not just the first m_numberOfPoints, so x values beyond the
		/// series length still widen the axis.
		/// </summary>
		protected void ApplyXAxisAutoScaling()
		{
			if((m_autoScale != AutoScale.None) && (m_xValues != null))
			{
				m_bScaling = true;
				double xmin = double.MaxValue;
				double xmax = double.MinValue;
				for(int j=0;j<m_xValues.Length;j++)
				{
					xmin = Math.Min(m_xValues[j],xmin);
					xmax = Math.Max(m_xValues[j],xmax);
				}
				// Unlike the y axis, distinct x values get no 10% padding. The first and last
				// points sit on the plot edges. With no x value, the axis is left alone.
				if(xmin < xmax)
				{
					if(xmax > m_xAxis.MinValue)
					{
						if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
						{
							m_xAxis.MaxValue = xmax;
						}
						if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
						{
							m_xAxis.MinValue = xmin;
						}
					}
					else
					{
						if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
						{
							m_xAxis.MinValue = xmin;
						}
						if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
						{
							m_xAxis.MaxValue = xmax;
						}
					}
				}
				else if(xmin == xmax)
				{
					// A lone zero, or all zeros, gives -1..1 whether Min, Max or Both is enabled.
					if(xmax == 0)
					{
						if(1 > m_xAxis.MinValue)
						{
							m_xAxis.MaxValue = 1;
							m_xAxis.MinValue = -1;
						}
						else
						{
							m_xAxis.MinValue = -1;
							m_xAxis.MaxValue = 1;
						}
					}
					else
					{
						// All x values are equal, so the axis is padded by 10% of that value's
						// size. Example: 20 gives 18..22, and -20 gives -22..-18.
						if((xmax + 0.1*Math.Abs(xmax)) > m_xAxis.MinValue)
						{
							if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
							{
								m_xAxis.MaxValue = xmax + 0.1*Math.Abs(xmax);
							}
							if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
							{
								m_xAxis.MinValue = xmin - 0.1*Math.Abs(xmin);
							}
						}
						else
						{
							if((m_autoScale == AutoScale.Min) | (m_autoScale == AutoScale.Both))
							{
								m_xAxis.MinValue = xmin - 0.1*Math.Abs(xmin);
							}
							if((m_autoScale == AutoScale.Max) | (m_autoScale == AutoScale.Both))
							{
								m_xAxis.MaxValue = xmax + 0.1*Math.Abs(xmax);
							}
						}
					}
				}
				m_bScaling = false;
			}
		}

		protected void GenerateDesignTimeData()
		{
		}

		protected void ConfigureXAxis()
		{
		}
	}
}
