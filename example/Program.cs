// The host's part: registers the game's scenes and runs the stand-in's player loop on typed commands.
StandIn.Host.Scenes = Scenes.All;
StandIn.Host.Run(System.Console.In);
