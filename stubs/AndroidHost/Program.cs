// Starts the phone: dotnet run --project stubs/AndroidHost -- --gateway http://127.0.0.1:5080
using System;
using System.Linq;
using System.Threading;
using AndroidHost;

var gateway = args.SkipWhile(arg => arg != "--gateway").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:5080";
var stopped = new ManualResetEventSlim();
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
using var phone = new Phone(gateway, output: Console.WriteLine);
stopped.Wait();
