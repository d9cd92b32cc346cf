/*
 * Declares the handler signature for RokModel's static FromFile events.
 */
namespace sellarel.HumanMDL
{
	public delegate void RokModelFromFileEventHandler(object sender, RokModelFromFileEventArgs e);
}
