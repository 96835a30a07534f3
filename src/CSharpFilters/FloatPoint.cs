/*
 * A mutable value type that holds a pair of double X and Y coordinates.
 */
namespace CSharpFilters
{
	internal struct FloatPoint
	{
		internal double X;
		internal double Y;
	}
}
