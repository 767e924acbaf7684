// The device's part of a run (stand-in for an Android device): launches the app's launcher
// activity, then reads commands, one a line, from standard input until "quit" or its end.
// Usage: Launcher [storage folder]
using System;
using System.IO;
using Android.Device;

var storage = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "torquefinder-device");
var device = new AndroidDevice(storage);
device.Launch(typeof(TorqueFinder.Droid.SplashActivity).Assembly);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine("> " + line);
    Console.Write(device.Execute(line));
    Console.Out.Flush();
}
Environment.Exit(0);
