using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads images into UITextures, keeps them in DataContainer and, when asked, in a file.
/// </summary>
public class DownLoadTexture : MonoSingleton<DownLoadTexture>
{
	private class DownLoadData
	{
		public string _url;
		public UITexture _texture;
		public bool _isSave;
		public WWW _www;
	}

	private List<DownLoadData> _downLoadList = new List<DownLoadData>();

	/// <summary>
	/// filePath is where the url's file is kept under basePath; true when it is there.
	/// </summary>
	public bool GetFullFileUrl(string basePath, string url, out string filePath)
	{
		filePath = Path.Combine(basePath, Path.GetFileName(new Uri(url).AbsolutePath));
		return File.Exists(filePath);
	}

	public void Add(string url, UITexture texture, bool isSave)
	{
		DownLoadData data = new DownLoadData();
		data._url = url;
		data._texture = texture;
		data._isSave = isSave;
		data._www = new WWW(url);
		_downLoadList.Add(data);
	}

	private void Update()
	{
		foreach (DownLoadData data in _downLoadList.ToArray())
		{
			if (!data._www.isDone)
			{
				continue;
			}
			_downLoadList.Remove(data);
			if (data._www.error != null)
			{
				Log.Normal("DownLoadTexture error: " + data._url + " " + data._www.error);
				continue;
			}
			Texture2D texture = data._www.texture;
			if (data._texture != null)
			{
				data._texture.mainTexture = texture;
			}
			DataContainer.Instance.AddData(data._url, texture);
			string filePath;
			if (data._isSave)
			{
				GetFullFileUrl(Application.persistentDataPath, data._url, out filePath);
				File.WriteAllBytes(filePath, data._www.bytes);
			}
		}
	}
}
