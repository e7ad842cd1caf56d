/*
 * These tests feed XMLManager a two-row table and check that it becomes a key-to-value dictionary
 * and a key-to-row dictionary. The first pass reads the XML through a temporary Resources root.
 * The second reads an encrypted copy under persistentDataPath, where the rows arrive only through
 * evFinishedLoadDual.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class XMLManagerTests
{
    [Fact]
    public void RowsBecomeSingleAndDualDictionaries()
    {
        string root = Path.Combine(Path.GetTempPath(), "xmltest-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(root, "XML"));
        File.WriteAllText(Path.Combine(root, "XML", "t_test.xml"),
            "<rows key=\"a_strIdx\"><row><a_strIdx>CM000001</a_strIdx><a_string>Hello</a_string></row>" +
            "<row><a_strIdx>CM000002</a_strIdx><a_string>World@n!</a_string></row></rows>");
        // Resources loads now read from the temporary folder.
        Resources.Root = root;

        XMLManager manager = new GameObject("xml").AddComponent<XMLManager>();
        Dictionary<string, string> single;
        manager.XMLDeserialize("XML/t_test", out single, true);
        Dictionary<string, Dictionary<string, string>> dual;
        manager.XMLDeserialize("XML/t_test", out dual, true);

        Assert.Equal(new[] { "CM000001", "CM000002" }, single.Keys);
        // "@n" is kept as written and not turned into a line break.
        Assert.Equal("World@n!", single["CM000002"]);
        Assert.Equal("Hello", dual["CM000001"]["a_string"]);
        // The key column also stays in each row's dictionary.
        Assert.Equal("CM000001", dual["CM000001"]["a_strIdx"]);

        // Not from Resources: the downloaded file goes to the load's callback; the call itself gives nothing.
        Application.DataFolder = root;
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "XML"));
        // The copy is encrypted with csFileManager.EncriptString and saved with the .zxt
        // extension.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "XML", "t_test.zxt"), csFileManager.EncriptString(File.ReadAllText(Path.Combine(root, "XML", "t_test.xml"))));
        Dictionary<string, Dictionary<string, string>> loaded = null;
        manager.evFinishedLoadDual += d => loaded = d;
        manager.XMLDeserialize("XML/t_test", out dual, false);
        // The out value is null, and the rows have already reached the event handler by the time
        // the call returns.
        Assert.Null(dual);
        Assert.Equal("World@n!", loaded["CM000002"]["a_string"]);
    }
}
