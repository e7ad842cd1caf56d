/*
 * Builds share and link URLs chosen by the device key that C.getDevice returns. It makes mailto
 * links with an escaped subject and body, tweet-intent and LINE message links with escaped text,
 * and a fixed store link. All methods are static and keep no state. On PC, the Twitter and LINE
 * text is left unescaped.
 */
using UnityEngine;
using System;
using System.Text;

public class csSchemeCreater : MonoBehaviour
{
	
	private const string KEY_IOS		= "I";
	private const string KEY_ANDROID	= "A";
	private const string KEY_PC			= "P";

	/// <summary>
	/// Encodes to UTF-8 bytes and decodes them back, so the result equals the input except that
	/// invalid surrogate characters are replaced.
	/// </summary>
	public static string stringEncodeUTF8(string str)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] buf = encoding.GetBytes(str);
		return encoding.GetString(buf);
	}

	public	static string createMailUrl(string title,string body)
	{
		string device = C.getDevice();
		string url = string.Empty;
		
		if (device.Equals (KEY_IOS) || device.Equals(KEY_PC)) {
			
			// On iOS and PC, words are escaped one by one, and each word, including the last, is
			// followed by %20. For example, "a b" becomes "a%20b%20".
			string[] arrBody = body.Split (' ');
			body = string.Empty;
			foreach (string item in arrBody) {
				body += WWW.EscapeURL(item);
				body += "%20";
			}
			string[] arrTitle = title.Split (' ');
			title = string.Empty;
			foreach (string item in arrTitle) {
				title += WWW.EscapeURL(item);
				title += "%20";
			}
			url += "mailto:?subject=" + title + "&body=" + body;
			
		} else if (device.Equals (KEY_ANDROID)) {
			
			// On Android the body uses '|' as its line separator, and each piece is followed by an
			// escaped CRLF. Any other device key returns an empty string.
			string[] arrBody = body.Split ('|');
			body = string.Empty;
			foreach (string item in arrBody) {
				body += WWW.EscapeURL(item);
				body += WWW.EscapeURL("\r\n");
			}
			url += "mailto:?subject=" + WWW.EscapeURL(title) + "&body=" + body;
		}
		
		return url;
	}

	

	public	static string createTwitterUrl(string message)
	{
		string device = C.getDevice();
		if (device.Equals (KEY_IOS)) {
			message = WWW.EscapeURL(message); 
		} else if (device.Equals (KEY_ANDROID)) {
			message = WWW.EscapeURL(message); 
		} else if (device.Equals (KEY_PC)) {
		}
		return "https://twitter.com/intent/tweet?text=" + message;

	}

	public	static string createLineUrl(string message)
	{
		string device = C.getDevice();
		if (device.Equals (KEY_IOS)) {
			message = WWW.EscapeURL(message); 
		} else if (device.Equals (KEY_ANDROID)) {
			message = WWW.EscapeURL(message); 
		} else if (device.Equals (KEY_PC)) {
		}
		return "http://line.naver.jp/R/msg/text/?" + message;
	}

	public	static string createShinobiUrl()
	{
		// しのびすれば	
		string device = C.getDevice();
		if( device.Equals(KEY_IOS)){
			return "https://itunes.apple.com/us/app/renkakure-lian-hui-juan-kuno/id615963810?l=ko&ls=1&mt=8";
		}else if(device.Equals(KEY_ANDROID)){
			return "https://play.google.com/store/apps/details?id=com.miretra.ninja_love";
		}else{
			return "https://itunes.apple.com/us/app/renkakure-lian-hui-juan-kuno/id615963810?l=ko&ls=1&mt=8";
		}
	}
}
