// Stand-in for the company server: `dotnet run --project stubs/MellavioServer` serves it on
// http://127.0.0.1:5080 (or the address given as the first argument) until stopped.
var server = MellavioServer.CompanyServer.Create(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
server.Run();
