/*
 * Declares the handler signature that takes a sender and HumanModelFromFileEventArgs.
 */
namespace sellarel.HumanMDL
{
	public delegate void HumanModelFromFileEventHandler(object sender, HumanModelFromFileEventArgs e);
}
