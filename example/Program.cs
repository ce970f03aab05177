using System;

// Reads typed input, one line a step, until the end of input or Application.Quit.
Host.Run(Console.In, Console.Out);
