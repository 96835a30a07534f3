/*
 * Holds nine integer weights laid out as a 3x3 grid, plus Factor and Offset. The defaults put 1 in
 * the centre and 0 elsewhere, and SetAll overwrites only the nine weights.
 */
namespace CSharpFilters
{
    using System.Drawing.Imaging;

    class ConvMatrix
    {
        internal void SetAll(int nVal)
        {
            TopLeft = TopMid = TopRight = MidLeft = Pixel = MidRight = BottomLeft = BottomMid = BottomRight = nVal;
	    }

        internal int TopLeft = 0, TopMid = 0, TopRight = 0;
        internal int MidLeft = 0, Pixel = 1, MidRight = 0;
        internal int BottomLeft = 0, BottomMid = 0, BottomRight = 0;

        internal int Factor = 1;
        internal int Offset = 0;
    }
}
