/*
 * Implements the Java interface com.admob.plugin.IAdmobListener for the plugin and forwards each
 * onAdmobEvent call, matched by name, to a C# listener; with a null listener, events are dropped.
 */
using System;
using UnityEngine;

namespace admob {

 public class AdmobListenerProxy : AndroidJavaProxy {
    private IAdmobListener listener;
  
    internal AdmobListenerProxy(IAdmobListener listener) : base("com.admob.plugin.IAdmobListener") {
		this.listener = listener;
    }
  
    void onAdmobEvent(string adtype,string eventName, string paramString) {
		if(listener!=null)
		{
			listener.onAdmobEvent(adtype,eventName, paramString);
		}
    }

	String toString(){
		return "AdmobListenerProxy";
	}
  }
    
}
