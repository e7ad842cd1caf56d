using UnityEngine;
using System;
using System.IO;


/// <summary>
/// Loads the game's files: text assets from Resources, downloaded files from the documents folder
/// (".zxt": text encrypted with csFileManager, ".zmg": images, asset bundles). Loads finish within the call.
/// </summary>
public class ResourcesLoadFromLocal : MonoBehaviour
{
    public delegate void FinishLoadWithBundle(object obj, AssetBundle bundle);
    public delegate void FinishNameImageLoad(string name, Texture tex);

    // Whether a load is still running: none is, as every load ends within its call.
    public static bool CheckLoading()
    {
        return false;
    }

    public static string pathForDocumentsFile(string filename)
    {
        // Path.Combine returns filename alone when filename is a rooted path.
        return Path.Combine(Application.persistentDataPath, filename);
    }

    public static string LoadFromResourceXML(string filename)
    {
        TextAsset text = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
        // Null when no TextAsset exists at that Resources path.
        return text == null ? null : text.text;
    }

    // "XML/t_fade" -> the decrypted text of Documents/XML/t_fade.zxt (null when it was not downloaded).
    public static string LoadFromResourceZXT(string filename)
    {
        return readZxt(pathForDocumentsFile(filename + ".zxt"));
    }

    private static string readZxt(string path)
    {
        return File.Exists(path) ? csFileManager.DecriptString(File.ReadAllText(path)) : null;
    }

    // An image of the documents folder: a blank texture named after the path, of the size of the PNG/JPEG in the file.
    public static Texture2D loadTextureFromZmgFile(string path)
    {
        // The 2x2 size holds only until LoadImage takes the image's size. A missing file still
        // returns this blank texture, never null.
        Texture2D tex = new Texture2D(2, 2);
        string docs = Application.persistentDataPath + Path.DirectorySeparatorChar;
        // Names are relative to the documents folder, e.g. "<persistentDataPath>/THUMB/img_a.zmg"
        // becomes "THUMB/img_a.zmg".
        tex.name = path.StartsWith(docs) ? path.Substring(docs.Length) : path;
        if (File.Exists(path))
        {
            tex.LoadImage(File.ReadAllBytes(path));
        }
        return tex;
    }

    // "THUMB/img_a" -> the texture of Documents/THUMB/img_a.zmg.
    public static Texture2D loadTexFromDocZmgFile(string filename)
    {
        return loadTextureFromZmgFile(pathForDocumentsFile(filename + ".zmg"));
    }

    public void LoadFromAssetbundleXML(string dir, string file, string contents, Action<string> finished)
    {
        // finished runs before the component is destroyed, so each load needs its own component.
        finished(readZxt(Path.Combine(dir, file + ".zxt")));
        Destroy(this);
    }

    public void LoadFromAssetbundleSingleImage(string dir, string file, string name, FinishNameImageLoad finished)
    {
        // file is used as given, with no ".zmg" appended, unlike loadTexFromDocZmgFile.
        finished(name, loadTextureFromZmgFile(Path.Combine(dir, file)));
        Destroy(this);
    }

    // Resources dir + file of the type (art is a blank placeholder).
    public void LoadFile(string dir, string file, Type type, Action<object> finished)
    {
        // dir and file are joined with no separator, so dir must end with "/".
        finished(Resources.Load(dir + file, type));
        Destroy(this);
    }

    // The asset bundle dir + file: the caller loads its asset from the bundle.
    public void LoadFile(string dir, string file, Type type, FinishLoadWithBundle finished)
    {
        AssetBundle bundle = new AssetBundle();
        bundle.name = dir + file;
        finished(null, bundle);
        Destroy(this);
    }
}
