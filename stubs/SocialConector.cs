// Stand-in for the SocialConector plug-in (posting to Twitter / Facebook / LINE): prints the post instead.
using System;
using System.IO;

public class SocialConector
{
	public enum ServiceType { twitter, facebook, line }

	public static void PostMessage(ServiceType type, string message, string url, string imagePath)
	{
		long size = File.Exists(imagePath) ? new FileInfo(imagePath).Length : 0;
		Console.WriteLine("[share] " + type + ": " + message + " | image " + imagePath + " (" + size + " bytes)");
	}
}
