// Stand-in for Ninject.Web.Common (not served), with the part of Ninject.MVC5 that the site needs:
// the Bootstrapper keeps the kernel and has MVC make the controllers through it; the modules do nothing.
using System;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(t => kernel.TryGet(t), t => kernel.GetAll(t));
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }
        public void Dispose() { }
    }

    public class NinjectHttpModule : OnePerRequestHttpModule { }

    public class HttpApplicationInitializationHttpModule : OnePerRequestHttpModule { }
}
