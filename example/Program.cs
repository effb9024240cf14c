using System;
using System.IO;

/// <summary>
/// Starts the scene, then reads taps from standard input: one path under the scene root a line. After
/// each tap it runs 1.2 s of frames and prints a status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        ExampleScene.Build(Path.Combine(AppContext.BaseDirectory, "data"));
        ExampleScene.Run(1.2f);
        Console.WriteLine(ExampleScene.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (!ExampleScene.Tap(line))
            {
                Console.WriteLine("tap refused: " + line);
            }
            ExampleScene.Run(1.2f);
            Console.WriteLine(ExampleScene.Status());
        }
    }
}
