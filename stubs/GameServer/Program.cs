// Stand-in for the game's server: the console start.
// dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:PORT
int i = Array.IndexOf(args, "--urls");
using var server = GameServer.Server.Start(i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:5000");
Console.WriteLine("GameServer listening on " + server.Url);
server.WaitForShutdown();
