/*
 * Binds the plugin contract to one shared instance per Ninject kernel, so every consumer shares
 * its analysis lock.
 */
using TELVORIX.PaveIR.PPM.PatternRecognition.Contract;
using Ninject;

namespace TELVORIX.PaveIR.PPM.PatternRecognition
{
  public static class ServiceRegistrator
  {
    public static void RegisterServices(IKernel kernel)
    {
      kernel.Bind<IPatternRecognitionPlugin>().To<PatternRecognitionPlugin>().InSingletonScope();
    }
  }
}
