using System.Drawing;

namespace VocabActivity.Common
{
	/// <summary>
	/// The activity's colours; callers compare them with == and Equals.
	/// </summary>
	public static class Colors
	{
		public static readonly Color Red = Color.FromArgb(192, 22, 15);
		public static readonly Color DarkGrey = Color.FromArgb(96, 96, 96);
		public static readonly Color LightGreen = Color.FromArgb(144, 238, 144);
		public static readonly Color LightRed = Color.FromArgb(255, 160, 160);
	}
}
