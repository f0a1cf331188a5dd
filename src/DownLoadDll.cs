/*
 * Extension helpers on an int id; both ignore the id and return "main".
 */
using UnityEngine;
using System;
using System.IO;
using Random=System.Random;
using Path=System.IO.Path;

public static class DownLoadDll
{
	
	public static string ToPath(this int GameId)
	{
		return "main";
	}
	
	public static string ToDllPath(this int GameId)
	{
		return ToPath(GameId);
		
	}
	
	
}
