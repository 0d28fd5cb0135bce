using System;

// The start: builds the scene, then reads commands, one a line.
Scene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    Scene.Run(line);
}
