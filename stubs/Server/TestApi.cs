// Stand-in for the game server's test API (/apiTest): the rows of a served master table; and the test image host's item
// images (csTestDownloadImageItem), each the blank item image.
using System.Collections.Generic;
using System.IO;

public sealed partial class GameServer
{
    public const string ItemImages = "/storage/item/";

    // TestGetRow: the table's rows as its XML file holds them (cnt, row[]); an unknown table answers 404.
    private object TestGetRow(Dictionary<string, string> form)
    {
        if (!File.Exists(Path.Combine(_contentFolder, "resources", "XML", form["tablename"] + ".xml"))) throw new ServerError(404, "No such table: " + form["tablename"]);
        List<Dictionary<string, string>> rows = Table(form["tablename"]);
        return new { cnt = rows.Count, row = rows };
    }
}
