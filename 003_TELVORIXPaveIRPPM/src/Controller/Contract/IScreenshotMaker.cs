/*
 * Produces the application's screenshots in one call.
 */
namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IScreenshotMaker
	{
		void MakeScreenShots();
	}
}
