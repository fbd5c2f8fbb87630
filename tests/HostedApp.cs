/*
 * Runs test code inside a real ASP.NET application domain (Mono's ApplicationHost over this folder,
 * with the build output as its bin), started once through ContractFactoryFounder.Start() as the
 * example's Application_Start does. The code handed to Run must capture nothing.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

public class HostedApp : MarshalByRefObject
{
    private static readonly Lazy<HostedApp> Host = new Lazy<HostedApp>(() => (HostedApp)ApplicationHost.CreateApplicationHost(
        typeof(HostedApp), "/", Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'))));

    public HostedApp()
    {
        HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
        ContractFactoryFounder.Start();
        HttpContext.Current = null;
    }

    public static T Run<T>(Func<T> code)
    {
        return Host.Value.Invoke(code);
    }

    public T Invoke<T>(Func<T> code)
    {
        return code();
    }

    public override object InitializeLifetimeService()
    {
        return null;
    }
}
