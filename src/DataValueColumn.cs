using System.Windows.Forms;

namespace MelviRix.Windows.Controls
{
	/// <summary>
	/// A text column whose cells hold a DataValue and show its text.
	/// </summary>
	public class DataValueColumn : DataGridViewTextBoxColumn
	{
	}
}
