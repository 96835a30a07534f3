/*
 * Declares the public Spread class, which has only an empty constructor.
 */
namespace MimeVia
{
	public class Spread
	{
		public Spread()
		{}
	}
}
