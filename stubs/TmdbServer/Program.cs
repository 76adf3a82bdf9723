// Stand-in for the TMDB v3 and OMDb web APIs: starts the stand-in server (default http://127.0.0.1:5055).
var app = StandInServer.Create(args.Length > 0 ? args[0] : "http://127.0.0.1:5055");
app.Run();
