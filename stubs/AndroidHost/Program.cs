// Starts the phone: dotnet run --project stubs/AndroidHost -- --gateway http://127.0.0.1:5080 (then type links to open them on the phone)
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;

var gateway = args.SkipWhile(arg => arg != "--gateway").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:5080";
var stopped = new ManualResetEventSlim();
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
using var phone = new Phone(gateway, output: Console.WriteLine);
// A crash ends the app, and with it this command, with a failure code.
phone.Crashed.Register(stopped.Set);
// Each line typed is a link the user taps in another app (e.g. lanlavik-app://items/Usage), delivered as Android delivers it.
new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
        if (line.Trim().Length > 0)
            phone.OpenLink(line.Trim()).ContinueWith(opened => Console.WriteLine(opened.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
}) { IsBackground = true }.Start();
stopped.Wait();
return phone.Crashes.Count > 0 ? 1 : 0;
