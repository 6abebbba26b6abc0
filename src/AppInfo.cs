/*
 * Caches Application.version on the first read of AppVersion and returns that cached string on
 * every later read.
 */
using UnityEngine;

public class AppInfo  {
	
	private static string version = null;
    public static string AppVersion {
		get {
			if(version == null)
			{
			    version= Application.version;
			}
			return version;
		}
	}

}
