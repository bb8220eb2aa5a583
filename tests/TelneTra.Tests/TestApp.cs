using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using Xunit;

namespace TelneTra.Tests
{
    /// <summary>Tests that run the app share Xamarin.Forms' static state, so they run one at a time.</summary>
    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// Starts the app as the phone does: the gateway stand-in (once per test run, on a free loopback port) and a phone with a
    /// fresh data folder that starts the launcher. A test then waits for a page (phone.WaitForPage) and drives the app on the
    /// main thread (phone.Run / phone.RunAsync), e.g. with ViewModelLocator.Resolve&lt;INavigationService&gt;().
    /// </summary>
    public static class TestApp
    {
        static Task<string> gateway;

        public static Task<string> Gateway => LazyInitializer.EnsureInitialized(ref gateway, StartGateway);

        public static async Task<Phone> StartAsync() => new Phone(await Gateway, Directory.CreateTempSubdirectory("telnetra-").FullName);

        static async Task<string> StartGateway()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            new Thread(() => Assembly.Load("ServiceGateway").EntryPoint.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
            using var http = new HttpClient();
            for (var tries = 0; ; tries++)
            {
                try
                {
                    await http.GetAsync(url);
                    return url;
                }
                catch (HttpRequestException) when (tries < 100)
                {
                    await Task.Delay(100);
                }
            }
        }
    }
}
