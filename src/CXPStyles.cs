using System;
using System.Windows.Forms;
using System.IO;

namespace APClean{
	public class CXPStyles
	{
		public CXPStyles()
		{
		
		}
		public static void ImpostaControlliXPVisualStyle (Form f)
		{
			// Requires version 5.1 (XP) or later and a manifest beside the executable; System flat style
			// only draws themed buttons when visual styles are enabled by such a manifest.
			if ((Environment.OSVersion.Version >= new Version (5, 1)) & File.Exists(Application.ExecutablePath + ".manifest"))
			{
				for (int i = 0; (i <= (f.Controls.Count - 1)); i++)
				{
					// Only direct subclasses of ButtonBase match, such as Button, CheckBox and
					// RadioButton.
					if (f.Controls[i].GetType().BaseType == typeof(ButtonBase))
					{
						((ButtonBase)(f.Controls[i])).FlatStyle = FlatStyle.System;
					}
					//chiamata ricorsiva per i controlli che alloggiano in altri controlli
					RecursivelyFormatForWinXP(f.Controls[i]);
				}
			}
		}
  
		private static void RecursivelyFormatForWinXP(Control control)
		{
			for (int i = 0; (i <= (control.Controls.Count - 1)); i++)
			{
				if (control.Controls[i].GetType().BaseType == typeof(ButtonBase))
				{
					((ButtonBase)(control.Controls[i])).FlatStyle = FlatStyle.System;
				}
				if (control.Controls.Count > 0)
				{
					RecursivelyFormatForWinXP(control.Controls[i]);
				}
			}
		}
	}
}
