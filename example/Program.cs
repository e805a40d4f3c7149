using System;

// Starts Level1 and plays it from the commands on standard input (see Level1.Play).
Level1.Play(Console.In);
