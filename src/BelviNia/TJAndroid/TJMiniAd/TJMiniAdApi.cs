using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
	/// <summary>
	/// 广告位类型
	/// </summary>
	public enum ADTYPE
	{
		/// <summary>
		/// 图标
		/// </summary>
		icon=0,
		
		/// <summary>
		/// 插屏类型
		/// </summary>
		insert=1,
	}
	
	/// <summary>
	/// URL类型
	/// </summary>
	public enum URLTYPE
	{
		/// <summary>
		/// Values are explicit, so reordering members never changes the integers they map to.
		/// </summary>
		app=0,
		h5=1,
	}
	
	/// <summary>
	/// 广告样式
	/// </summary>
	public enum SHOWSTYLE
	{
		/// <summary>
		/// 图标数组
		/// </summary>
		icon=0,
		/// <summary>
		/// 浮动的单图标
		/// </summary>
		floating=1,
	}
	
	
}
