// Stand-in for the supplier's server: run with `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`.
Server.ServerApp.Build(args, Path.Combine(AppContext.BaseDirectory, "data")).Run();
