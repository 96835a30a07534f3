using System;
using System.Windows.Forms;

namespace MimeVia
{
	//
	// CoverItem Class: a cover of covers.xml, listed in the Covers view and dragged onto the cover page

	internal class CoverItem : ListViewItem
	{
		private string					mName;						// user-readable name of the cover
		private string					mProxy;						// cover image, relative to the program folder
		private BindingIndex			mBinding;					// binding of the cover
		private string					mManifestName;				// name of the cover in the order

		//
		// Constructor from the attributes of a covers.xml item
		//
		internal CoverItem( string name, string proxy, string binding, string manifestname ) : base( name )
		{
			mName = name;
			mProxy = proxy;
			mBinding = (BindingIndex)Enum.Parse( typeof(BindingIndex), binding, true );
			mManifestName = manifestname;
		}


		//
		// Accessor function for name property
		//
		internal new string Name {
			get { return mName; }
		}


		//
		// Accessor function for proxy property
		//
		internal string Proxy {
			get { return mProxy; }
		}


		//
		// Accessor function for binding property
		//
		internal BindingIndex Binding {
			get { return mBinding; }
		}


		//
		// Accessor function for manifest name property
		//
		internal string ManifestName {
			get { return mManifestName; }
		}
	}
}
