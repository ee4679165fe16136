// Stand-in for the beverage machine's controller, for running the configuration tool without the
// device. It answers the tool's serial requests one line each: GET <item> gives the value,
// SET <item> <integer> stores it and gives OK, RUN <calibration item> gives COMPLETED. Any other
// request gives a line starting with ERROR. It keeps its values in memory only.
using System;
using System.Collections.Generic;
using System.IO.Ports;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: MachineStandIn PORTNAME");
    return 1;
}

var items = new Dictionary<string, string>
{
    ["Customer"] = "1",
    ["ShaveCal"] = "100",
    ["BlendCal"] = "100",
    ["WaterCal"] = "100",
    ["CaneCal"] = "100",
    ["InterfaceVersion"] = "2",
    ["SerialNumber"] = "SB-000001",
    ["ControllerVersion"] = "StandIn-1.0",
};
foreach (string name in new[] { "DrinkCount", "BlenderOvertemp", "ShaverOvertemp", "MainOvertemp",
                                 "BlenderLock", "ShaverLock", "LidIceFault", "Error" })
{
    items[name] = "0";
}
for (int recipe = 1; recipe <= 6; recipe++)
{
    foreach (char size in "OSML")
    {
        foreach (string name in new[] { "PremixWater", "PremixBase", "PremixCane", "PremixBlend", "PremixDelay",
                                         "ExtraBlend2", "Water", "Ice", "Base", "Cane", "Blend" })
        {
            items[$"Recipe {recipe} {size} {name}"] = "0";
        }
    }
}
var runnable = new HashSet<string> { "ShaveCal", "BlendCal", "WaterCal", "CaneCal" };

string Answer(string request)
{
    string[] words = request.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length < 2)
    {
        return "ERROR malformed request";
    }
    switch (words[0])
    {
        case "GET":
        {
            string item = string.Join(' ', words[1..]);
            return items.TryGetValue(item, out string? value) ? value : "ERROR unknown item " + item;
        }
        case "SET":
        {
            if (words.Length < 3)
            {
                return "ERROR malformed request";
            }
            string item = string.Join(' ', words[1..^1]);
            if (!items.ContainsKey(item))
            {
                return "ERROR unknown item " + item;
            }
            if (!int.TryParse(words[^1], out int value))
            {
                return "ERROR not an integer: " + words[^1];
            }
            items[item] = value.ToString();
            return "OK";
        }
        case "RUN":
        {
            string item = string.Join(' ', words[1..]);
            return runnable.Contains(item) ? "COMPLETED" : "ERROR cannot run " + item;
        }
        default:
            return "ERROR unknown command " + words[0];
    }
}

using var port = new SerialPort(args[0]);
port.Open();
Console.WriteLine($"Machine stand-in listening on {args[0]}");
while (true)
{
    string request = port.ReadLine().TrimEnd('\r');
    string answer = Answer(request);
    Console.WriteLine($"> {request}");
    Console.WriteLine($"< {answer}");
    port.WriteLine(answer);
}
