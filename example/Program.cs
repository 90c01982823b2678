using System;
using Example;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: Example <frames file>");
    return 1;
}
SessionFile file;
try
{
    file = SessionFile.Read(args[0]);
}
catch (Exception e)
{
    Console.Error.WriteLine("error: can't read the frames file " + args[0] + ": " + e.Message);
    return 1;
}
var host = new Host(file.Settings);
host.Feed(file);
foreach (string line in host.Properties())
{
    Console.WriteLine(line);
}
host.End();
return 0;
