/*
 * File and byte helpers built on System.IO and UTF-8: textures decoded from image bytes, MD5
 * passed through to UtilSecurity, creation of a file path's parent directory, and listing or
 * deleting directory trees. Directory names are matched by joining the given root path and a child
 * name, so callers need to pass roots that already end in a separator for the Snapshots and
 * keep-list checks to match.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class UtilFile {

	/// <summary>
	/// 画像のバイト列からアニソレベル0のテクスチャを生成する
	/// </summary>
	public static Texture2D ConversionTexture(byte[] bytes){

		Texture2D tex = new Texture2D (0, 0, TextureFormat.ARGB32, false, false);
		tex.LoadImage (bytes);
		tex.anisoLevel = 0;
		return tex;
	}

	/// <summary>
	/// 渡した画像情報からMD5の値を取得します
	/// </summary>
	public static string GetMD5Value(byte[] bytes){
		return UtilSecurity.GetMD5Value (bytes);
	}

	/// <summary>
	/// ディレクトリーを作成する
	/// </summary>
	public static bool MakeDirectory(string filePath){

		bool result = true;

		// Every segment except the last is rejoined with '/', so "a/b/c.txt" yields "a/b/"; a path
		// with no '/' yields an empty string, which CreateDirectory rejects, and that makes the
		// result false.
		string[] filePathArray = filePath.Split ('/');
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < filePathArray.Length; i++) {
			if (i == filePathArray.Length - 1) {
				break;
			}else{
				sb.Append (filePathArray [i]);
				sb.Append ("/");
			}
		}
		string dir = sb.ToString ();
		if (!Directory.Exists (dir)) {
			try {
				// Any exception from creating the directory is swallowed and reported only through
				// the false return value.
				Directory.CreateDirectory (dir);
			} catch (System.Exception) {
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// テキストをバイトに変換
	/// </summary>
	public static byte[] GetByteFromText(string text) {
		return Encoding.UTF8.GetBytes(text);
	}

	/// <summary>
	/// バイトをテキストに変換
	/// </summary>
	public static string GetTextFromByte(byte[] bytes) {
		return Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// tempDir以下のディレクトリから再帰的にファイルを取得する(Snapshotsは除く)
	/// </summary>
	public static List<string> RecursiveGetCacheDirectroy(string tempDir){
		List<string> filePaths = new List<string> ();
		foreach (var dir in Directory.GetDirectories(tempDir, "*", SearchOption.TopDirectoryOnly)) {
			// Only subdirectories are walked, so files lying directly in tempDir are never
			// returned.
			if (dir == tempDir + "Snapshots")	continue;
			foreach (var path in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)) {
				filePaths.Add ( path );
			}
		}
		return filePaths;
	}

	/// <summary>
	/// フォルダを再起的に削除する
	/// </summary>
	public static bool DirDelete(string targetPath){
		try {
			if (Directory.Exists (targetPath)) {
				// A missing path counts as success; only an exception from Delete gives false,
				// after it is logged.
				Directory.Delete (targetPath, true);
			}
		} catch (System.Exception e) {
			Debug.LogError (e.Message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// フォルダを再起的に削除する
	/// notDeleteDirNameだけ消さない
	/// </summary>
	public static void DirDelete(string targetPath, string[] notDeleteDirName ){
		var dirList = Directory.GetDirectories (targetPath, "*", SearchOption.TopDirectoryOnly);
		for (int i = 0; i < dirList.Length; i++) {
			bool isCheck = true;
			for (int j = 0; j < notDeleteDirName.Length; j++) {
				// A child is kept when its full path equals targetPath plus a listed name; unlike
				// the other overload, exceptions reach the caller.
				if (dirList [i] == targetPath + notDeleteDirName [j])	isCheck = false;
			}
			if (isCheck)	Directory.Delete (dirList [i], true);
		}
	}

	/// <summary>
	/// ファイルの削除
	/// </summary>
	public static void FileDelete(string targetPath){
		if (File.Exists (targetPath))	File.Delete (targetPath);
	}
}
