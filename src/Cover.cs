/*
 * Cover is a Page whose IsCoverPage override always returns true.
 */
namespace MimeVia
{
	using System.Windows.Forms;

	class Cover : Page
	{
		internal override bool IsCoverPage
		{
			get {return true;}
		}
		internal Cover(Form main): base(main)
		{

		}
	}	
}
