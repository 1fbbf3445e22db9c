/*
 * Receives AdMob events as ad type, event name and parameter string.
 */
using UnityEngine;

namespace admob
{
	interface IAdmobListener
	{
		void onAdmobEvent (string adtype, string eventName, string paramString);
	}

}
