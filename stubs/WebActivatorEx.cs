// Stand-in for WebActivatorEx (not served): its two assembly attributes, and an ASP.NET
// pre-start method that runs the start methods they name; the shutdown methods run when the app domain unloads.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) { Method = type.GetMethod(methodName); }
        public MethodInfo Method { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : Attribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) { Method = type.GetMethod(methodName); }
        public MethodInfo Method { get; }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            Assembly assembly = typeof(ActivationManager).Assembly;
            foreach (var a in assembly.GetCustomAttributes<PreApplicationStartMethodAttribute>()) a.Method.Invoke(null, null);
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                foreach (var a in assembly.GetCustomAttributes<ApplicationShutdownMethodAttribute>()) a.Method.Invoke(null, null);
            };
        }
    }
}
