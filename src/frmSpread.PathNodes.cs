/*
 * Writes rectangle outlines as XML path commands (moveto, lineto, arct, closepath) through an
 * XmlTextWriter, formatting every coordinate with the supplied NumberFormatInfo and the "F"
 * format. AddPageBackgroundPath emits a complete frame, object and path element tree for a page's
 * background fill and closes all of it. The other two methods emit only path commands, so the
 * caller must already have an open element to hold them and must close it afterwards. Both read
 * the frame's ImageRect, first calling DrawFrame when a frame with a file location has a zero
 * width or height there.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using ExpTreeLib;

namespace MimeVia
{
	internal partial class frmSpread : Form, IDisposable
	{
		/// <summary>
		/// Builds a non-editable, clipped picture frame two units larger than the page on every
		/// side. For a 600 by 800 page, left and top are -2 while width and height are 604 and 804.
		/// </summary>
		private void AddPageBackgroundPath(NumberFormatInfo formatter, XmlTextWriter xwrite, Page page)
		{
			double left = (-2);
			double top = (-2);
			double width = checked(page.Width + 4);
			double height = checked(page.Height + 4);
			double[] x;
			double[] y;
			// Opens frame, object and path here; these three elements stay open until the three
			// WriteEndElement calls at the end.
			xwrite.WriteStartElement("frame", "");
			xwrite.WriteAttributeString("type", "picture");
			xwrite.WriteAttributeString("editable", "false");
			xwrite.WriteAttributeString("left", string.Format(formatter, "{0:F}", left));
			xwrite.WriteAttributeString("top", string.Format(formatter, "{0:F}", top));
			xwrite.WriteAttributeString("width", string.Format(formatter, "{0:F}", width));
			xwrite.WriteAttributeString("height", string.Format(formatter, "{0:F}", height));
			xwrite.WriteAttributeString("clip", "true");
			xwrite.WriteAttributeString("bleed", string.Format(formatter, "{0:F}", 0.3D));
			xwrite.WriteStartElement("object", "");
			xwrite.WriteAttributeString("left", string.Format(formatter, "{0:F}", left));
			xwrite.WriteAttributeString("top", string.Format(formatter, "{0:F}", top));
			xwrite.WriteAttributeString("width", string.Format(formatter, "{0:F}", width));
			xwrite.WriteAttributeString("height", string.Format(formatter, "{0:F}", height));
			xwrite.WriteStartElement("path", "");
			xwrite.WriteAttributeString("clip", "true");
			xwrite.WriteAttributeString("fill", "true");
			// The "D" format writes the enum's numeric value, and no formatter is passed because
			// the result is an integer.
			xwrite.WriteAttributeString("fillcolorspace", string.Format("{0:D}", Frame.ColorSpaceIndex.RGB));
			xwrite.WriteAttributeString("fillcolor", FM.CreateColorString(formatter, Frame.ColorSpaceIndex.RGB, page.BackgroundColor));
			// The path uses width and height directly as the right and bottom coordinates, so for
			// the 600 by 800 page the corners are (-2,-2), (604,-2), (604,804) and (-2,804).
			x = new double[4];
			y = new double[4];
			x[0] = left;
			x[1] = width;
			x[2] = width;
			x[3] = left;
			y[0] = top;
			y[1] = top;
			y[2] = height;
			y[3] = height;
			xwrite.WriteStartElement("moveto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[0]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[0]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("lineto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[1]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[1]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("lineto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[2]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[2]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("lineto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[3]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[3]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("closepath", "");
			// Closes path, object and frame in that order, balancing the three elements opened
			// above.
			xwrite.WriteEndElement();
			xwrite.WriteEndElement();
			xwrite.WriteEndElement();
			xwrite.WriteEndElement();
		}
		/// <summary>
		/// Writes a closed four-corner path inset by bordersize on each side of the frame's
		/// ImageRect, without opening or closing any enclosing element.
		/// </summary>
		private void AddRectanglePathNode(NumberFormatInfo formatter, XmlTextWriter xwrite, Frame frame, double bordersize)
		{
			if (frame.HasFileLocation)
			{
				// The non-short-circuit | still evaluates both comparisons, and DrawFrame runs
				// when either dimension is zero.
				if (frame.ImageRect.Width == 0 | frame.ImageRect.Height == 0)
				{
					frame.DrawFrame();
				}
			}
			double left = frame.ImageRect.Left;
			double top = frame.ImageRect.Top;
			double right = frame.ImageRect.Right;
			double bottom = frame.ImageRect.Bottom;
			double[] x = new double[4];
			double[] y = new double[4];
			// With ImageRect left 10, top 20, right 110, bottom 70 and bordersize 2, the corners
			// are (12,22), (108,22), (108,68) and (12,68), visited clockwise from the top-left.
			x[0] = left + bordersize;
			x[1] = right - bordersize;
			x[2] = right - bordersize;
			x[3] = left + bordersize;
			y[0] = top + bordersize;
			y[1] = top + bordersize;
			y[2] = bottom - bordersize;
			y[3] = bottom - bordersize;
			xwrite.WriteStartElement("moveto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[0]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[0]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("lineto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[1]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[1]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("lineto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[2]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[2]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("lineto", "");
			xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[3]));
			xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[3]));
			xwrite.WriteEndElement();
			xwrite.WriteStartElement("closepath", "");
			xwrite.WriteEndElement();
		}
		/// <summary>
		/// Writes nothing at all unless the frame's BuiltInCrop is RoundedCorners, so callers get
		/// an empty path in every other case.
		/// </summary>
		private void AddRoundedRectanglePathNode(NumberFormatInfo formatter, XmlTextWriter xwrite, Frame frame, double bordersize)
		{
			if (frame.BuiltInCrop == BuiltInCropIndex.RoundedCorners)
			{
				if (frame.HasFileLocation)
				{
					if (frame.ImageRect.Width == 0 | frame.ImageRect.Height == 0)
					{
						frame.DrawFrame();
					}
				}
				double width = frame.ImageRect.Width;
				double height = frame.ImageRect.Height;
				double left = frame.ImageRect.Left;
				double top = frame.ImageRect.Top;
				double right = frame.ImageRect.Right;
				double bottom = frame.ImageRect.Bottom;
				// The radius is one twentieth of the larger ImageRect dimension, taken before the
				// border inset. For a 200 by 100 rect, arcsize is 10.
				double arcsize = width / 20d > height / 20d ? width / 20d : height / 20d;
				double[] x = new double[4];
				double[] y = new double[4];
				x[0] = left + bordersize;
				x[1] = right - bordersize;
				x[2] = right - bordersize;
				x[3] = left + bordersize;
				y[0] = top + bordersize;
				y[1] = top + bordersize;
				y[2] = bottom - bordersize;
				y[3] = bottom - bordersize;
				// Starts on the top edge one radius right of the inset top-left corner, so the
				// first corner arc begins there.
				xwrite.WriteStartElement("moveto", "");
				xwrite.WriteAttributeString("x", string.Format(formatter, "{0:F}", x[0] + arcsize));
				xwrite.WriteAttributeString("y", string.Format(formatter, "{0:F}", y[0]));
				xwrite.WriteEndElement();
				// Each arct names a corner as x1,y1 and the following corner as x2,y2, all with
				// radius arcsize. The four elements round the top-right, bottom-right,
				// bottom-left, then top-left corners, ending back on the top edge where closepath
				// finishes the shape.
				xwrite.WriteStartElement("arct", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[1]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[1]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[2]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[2]));
				xwrite.WriteAttributeString("r", string.Format(formatter, "{0:F}", arcsize));
				xwrite.WriteEndElement();
				xwrite.WriteStartElement("arct", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[2]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[2]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[3]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[3]));
				xwrite.WriteAttributeString("r", string.Format(formatter, "{0:F}", arcsize));
				xwrite.WriteEndElement();
				xwrite.WriteStartElement("arct", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[3]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[3]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[0]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[0]));
				xwrite.WriteAttributeString("r", string.Format(formatter, "{0:F}", arcsize));
				xwrite.WriteEndElement();
				xwrite.WriteStartElement("arct", "");
				xwrite.WriteAttributeString("x1", string.Format(formatter, "{0:F}", x[0]));
				xwrite.WriteAttributeString("y1", string.Format(formatter, "{0:F}", y[0]));
				xwrite.WriteAttributeString("x2", string.Format(formatter, "{0:F}", x[1]));
				xwrite.WriteAttributeString("y2", string.Format(formatter, "{0:F}", y[1]));
				xwrite.WriteAttributeString("r", string.Format(formatter, "{0:F}", arcsize));
				xwrite.WriteEndElement();
				xwrite.WriteStartElement("closepath", "");
				xwrite.WriteEndElement();
			}
		}
	}
}
