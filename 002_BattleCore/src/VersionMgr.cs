/*
 * Prepares the Lua package on first run. IsInitPackageUncompressed reports whether a lua folder
 * exists under the persistent data path. UncompressLuaZip wipes that whole path and copies
 * initpkg.zip from StreamingAssets into it, then starts ZipUtil's unzip coroutine and passes
 * finishAction on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FileAttr = System.IO.FileAttributes;
using System;

public class VersionMgr:MonoBehaviourSingleton<VersionMgr>
{
	bool IsInitPackageUncompressed()
	{
		string lua=GameResConfig.GetPersistentDataPath()+"/lua";
		if (Directory.Exists(lua))
			return true;
		else
			return false;
	}
	IEnumerator UncompressLuaZip(System.Action finishAction)
	{
		string dataPath = GameResConfig.GetPersistentDataPath();
		string resPath =Application.streamingAssetsPath;
		Debug.Log ("dataPath:"+dataPath);
		Debug.Log ("resPath:"+resPath);
		if(Directory.Exists(dataPath))
		{
			Debug.LogFormat ("删除目录dataPath:{0}",dataPath);
			Directory.Delete (dataPath, true);
		}
		Directory.CreateDirectory(dataPath);
		string infile = Application.streamingAssetsPath+"/"+"initpkg.zip";
		string outfile = dataPath+"/"+"initpkg.zip";
		Debug.Log("infile:"+infile);
		Debug.Log("outfile:"+outfile);
		if(File.Exists(outfile))
		{
			Debug.LogFormat ("删除目录outfile:{0}",outfile);
			File.Delete(outfile);
		}
		// On Android, StreamingAssets sits inside the APK, so File cannot read it and the zip is
		// fetched with WWW instead.
		if(Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW(infile);
			yield return www;
			if (www.isDone)
			{
				File.WriteAllBytes(outfile, www.bytes);
			}
			yield return 0;
		}else{
			File.Copy(infile, outfile, true);
		}
		yield return new WaitForEndOfFrame();
		StartCoroutine(ZipUtil.UnzipWithPath(outfile, finishAction));    
	}
}
