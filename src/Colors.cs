using System.Collections;

namespace MimeVia
{
	/// <summary>
	/// Colour name -> colour index (0..12 CMYK, 13 and up black ink), filled by frmTextEdit.
	/// </summary>
	internal static class modColors
	{
		internal static Hashtable ColorNameTable;
	}

	/// <summary>
	/// Colour string of the album XML -> colour index, filled by the album reader (LoadABMv2).
	/// </summary>
	internal static class color
	{
		/// <summary>
		/// Both tables stay null until the album reader fills them; look colours up only after
		/// loading.
		/// </summary>
		internal static Hashtable cmyk;
		internal static Hashtable grayscale;
	}
}
