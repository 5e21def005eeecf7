using System;
using System.Linq;

// Starts the game as Unity would: the scene, a first frame, then one typed line at a time.
// With --coding-mode it sets HomeManager.IsCodingMode, as the inspector would.
var host = new Host(args.Contains("--coding-mode"));
Console.WriteLine("Type a HomeManager method (with one argument if it takes one), 'type <object> <text>' or 'show <object>'.");
string line;
while ((line = Console.ReadLine()) != null)
    host.Enter(line);
