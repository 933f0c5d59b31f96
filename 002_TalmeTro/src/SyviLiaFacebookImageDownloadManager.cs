using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor.Skeleton;
using UnityEngine;

/// <summary>
/// Downloads Facebook profile pictures one at a time, in the order they were asked for, and tells
/// each through OnPictureDownloaded; a failed download is told with a null texture.
/// </summary>
public class SyviLiaFacebookImageDownloadManager : ZScriptGlob<SyviLiaFacebookImageDownloadManager>
{
	public Action<string, Texture2D> OnPictureDownloaded;

	readonly Queue<KeyValuePair<string, string>> _requests = new Queue<KeyValuePair<string, string>>();
	bool _isDownloading;

	public void AddRequestToQueue(string userId, string pictureUrl)
	{
		_requests.Enqueue(new KeyValuePair<string, string>(userId, pictureUrl));
		if (!_isDownloading) {
			StartCoroutine(CoDownload());
		}
	}

	IEnumerator CoDownload()
	{
		_isDownloading = true;
		while (_requests.Count > 0) {
			KeyValuePair<string, string> request = _requests.Dequeue();
			WWW www = new WWW(request.Value);
			yield return www;
			Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
			if (OnPictureDownloaded != null) {
				OnPictureDownloaded(request.Key, texture);
			}
		}
		_isDownloading = false;
	}
}
