using System;
using System.Collections.Generic;

public class CheckDeleteObject
{
	/// <summary>
	/// Answers false when any listed object is locked, else true.
	/// </summary>
	public static void Check(List<BaseObject> list, object param, Action<bool> callback)
	{
		foreach (BaseObject data in list)
		{
			AliveObject aliveObject = data as AliveObject;
			if (aliveObject != null && aliveObject._isLock)
			{
				callback(false);
				return;
			}
		}
		callback(true);
	}
}
