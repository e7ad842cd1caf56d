/*
 * Declares csGameUtil as an empty class deriving explicitly from object, with no members.
 */
using ICSharpCode.SharpZipLib.GZip;

public class csGameUtil : object {

}
