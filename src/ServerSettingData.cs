/*
 * Holds one setting, an ads popup interval in minutes, which stays at 0 after construction.
 */
using UnityEngine;

public class ServerSettingData
{
	public int			adsPopupIntervalMinute;
	
	public ServerSettingData()
	{
	}
}
