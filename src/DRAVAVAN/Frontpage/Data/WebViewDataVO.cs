/*
 * Describes what a web view opens, either a URL or a search topic; IsURL and IsSearchTopic mark
 * which one is active.
 */
using System;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data 
{
	public class WebViewDataVO : KAbstractDataVO
	{
		public string URL;
		public bool IsURL;
		public string SearchTopic;
		public bool IsSearchTopic;


		protected override void DisposeSelf()
		{		
			base.DisposeSelf ();
		}


		public static WebViewDataVO Create() 
		{
			WebViewDataVO vo = new WebViewDataVO ();
			return vo;
		}
	}

	public static class WebViewDataVOExtensions
	{
		/// <summary>
		/// Throws if a search topic is already set; a null or empty topic counts as unset.
		/// AddSearchTopic has no matching check, so calling it after AddURL switches the flags to
		/// the topic and leaves URL holding the old string.
		/// </summary>
		public static T AddURL<T>(this T vo, string _url) where T : WebViewDataVO
		{
			if(string.IsNullOrEmpty(vo.SearchTopic) == true) 
			{
				vo.URL = _url;
				vo.IsURL = true;
				vo.IsSearchTopic = false;
			}
			else 
			{
				throw new Exception("[WebViewDataVO] - Search Topic is already being used, can only use URL or Search Topic.");
			}
			return vo;
		}


		public static T AddSearchTopic<T>(this T vo, string _searchTopic) where T : WebViewDataVO
		{
			vo.SearchTopic = _searchTopic;
			vo.IsSearchTopic = true;
			vo.IsURL = false;
			return vo;
		}
	}
}
