// Stand-in for the household cloud API: see CloudStub.cs.
//   dotnet run --project stubs/Bills.CloudStub --urls http://localhost:5080 [--user u1 --name Sam --household Home]
Bills.CloudStub.CloudStub.Build(args).Run();
