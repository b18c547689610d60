/*
 * Three stopwatch states, with Ready as value 0, the default.
 */
using System.Windows.Forms;

namespace SportsDriveRecorder.Dialogs
{
	public enum StopWatchStatus
	{
		Ready
		, Start
		, Stop
	};
}
