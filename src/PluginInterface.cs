using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Reports process memory through a platform-specific backend.
/// </summary>
public abstract class PluginAbstract
{
	public virtual void init()
	{
	}
	
	public abstract long getAllocateMemory();
	public abstract long getMaxMemory();
	
	public abstract string getMemoryInfoMessage();
	
	public abstract void destruct();
}

public class AndroidPluginInterface : PluginAbstract
{
	AndroidJavaObject ajoSysUtil = null;
	
	public override void init()
	{
		ajoSysUtil = new AndroidJavaObject("jp.co.zalretix.systemutil.MemoryUtil");
	}
	
	public override long getAllocateMemory()
	{
		// Called as int and widened to long, with no division applied to the result.
		return ajoSysUtil.Call<int>("getMyTotalPss");
	}
	
	public override long getMaxMemory()
	{
		// The Java value is divided by 1024, for example 268435456 becomes 262144.
		return ajoSysUtil.Call<long>("getMaxMemory") / 1024;
	}
	
	public long getNativeHeapAllocatedSize()
	{
		return ajoSysUtil.Call<long>("getNativeHeapAllocatedSize") / 1024;
	}
	
	public long getFreeHeap()
	{
		return ajoSysUtil.Call<long>("getFreeMemory") / 1024;
	}
	
	public long getUsedHeap()
	{
		return ajoSysUtil.Call<long>("getUsedMemory") / 1024;
	}
	
	public override void destruct()
	{
		if (null != ajoSysUtil)
		{
			ajoSysUtil.Dispose();
			ajoSysUtil = null;
		}
	}
	
	public override string getMemoryInfoMessage()
	{
		// Values already divided by 1024 once are divided again for MB, for example 2097152
		// becomes 2048, then 2 MB.
		string infoMessage = "J:" + (getUsedHeap() / 1024) + "MB" +
			" N:" + (getNativeHeapAllocatedSize() / 1024) + "MB" +
			" Tex:" + UnityUtil.getTextureMemorySize() + "MB";
		
		return infoMessage;
	}
}
public class IOSPluginInterface : PluginAbstract
{
	public override void init()
	{
	}
	
    [DllImport("__Internal")] static extern long _getAllocateMemory();
    [DllImport("__Internal")] static extern long _getMaxMemory();
	
	public override long getAllocateMemory()
	{
		return (long)_getAllocateMemory() / 1024;
	}
	
	public override long getMaxMemory()
	{
		return (long)_getMaxMemory() / 1024;
	}
	
	public override void destruct()
	{
	}
	
	public override string getMemoryInfoMessage()
	{
		string infoMessage = "Mem:" + _getAllocateMemory() / 1024 + "MB/" + _getMaxMemory() / 1024 + "MB" +
			" Tex:" + UnityUtil.getTextureMemorySize() + "MB";
		
		return infoMessage;
	}
}

public class WebPlayerPluginInterface : PluginAbstract
{
	public override void init()
	{
	}
	
	public override long getAllocateMemory()
	{
		return (long)UnityEngine.Profiler.usedHeapSize / 1024;
	}
	
	public override long getMaxMemory()
	{
		// systemMemorySize is in MB, so multiplying by 1024 gives KB, matching the other getters.
		return UnityEngine.SystemInfo.systemMemorySize * 1024;
	}
	
	public override void destruct()
	{
	}
	
	public override string getMemoryInfoMessage()
	{
		string infoMessage = "Mem:" + getAllocateMemory() / 1024 + "MB/" + getMaxMemory() / 1024 + "MB" +
			" Tex:" + UnityUtil.getTextureMemorySize() + "MB";
		
		return infoMessage;
	}
}

public class PluginInterface : Singleton<PluginInterface>, ISingleTon
{
	PluginAbstract plugin;

	public override void init()
	{
		// The backend is chosen by the build platform, with Android as the default.
#if UNITY_IPHONE
		plugin = new IOSPluginInterface();
#elif UNITY_WEBPLAYER
		plugin = new WebPlayerPluginInterface();
#else
		plugin = new AndroidPluginInterface();
#endif
		plugin.init();
	}
	
	public long getAllocateMemory()
	{
		return plugin.getAllocateMemory();
	}
	
	public long getMaxMemory()
	{
		return plugin.getMaxMemory();
	}
	
	public string getMemoryInfoMessage()
	{
		return plugin.getMemoryInfoMessage();
	}
	
	public override void destruct()
	{
		plugin.destruct();
	}
}
