// Indexes the folder named on the command line, searches it for the request and prints each file found.
using evveVan.Engine;

if (args.Length < 2)
{
    Console.Error.WriteLine("usage: <folder> <request>");
    return 2;
}
string ix = Path.Combine(Path.GetTempPath(), "evveVanExample-" + Guid.NewGuid().ToString("N"));
var index = new IndexJob { IndexPath = ix, ActionCreate = true, ActionAdd = true, FoldersToIndex = { Path.GetFullPath(args[0]) } };
var search = new SearchJob { Request = string.Join(" ", args.Skip(1)), IndexesToSearch = { ix } };
index.Execute();
search.Execute();
foreach (string e in index.Errors.Messages.Concat(search.Errors.Messages))
    Console.Error.WriteLine(e);
using var results = search.Results;
for (int i = 0; i < results.Count; i++)
    Console.WriteLine($"{results.GetItem(i).Filename}: {results.GetItem(i).HitCount} hits");
if (Directory.Exists(ix))
    Directory.Delete(ix, true);
return index.Errors.Failed || search.Errors.Failed ? 1 : 0;
