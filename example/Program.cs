using System.Collections.Generic;
using System.IO;
using Plugin.Licens;

// Usage: dotnet run --project example -- KEY FILE, with a 16-hex-digit key and a text of 80-character lines.
List<string> lines = new List<string>(File.ReadAllLines(args[1]));
System.Console.WriteLine(BitHandling.PHEX(MAA1.MAA_Gen(args[0], lines)));
