/*
 * Converts a value object to and from a string-keyed dictionary, and through MiniJSON to and from
 * a JSON string. Both directions work by callback. The entry method stores a dictionary in
 * m_SerializeHelper, then calls the object's SerializeProperties or DeserializeProperties
 * override. That override calls the per-key Serialize or Deserialize methods here. A nested value
 * object uses its own helper, so each level keeps its own dictionary. The per-key methods need
 * m_SerializeHelper to be set; before any entry call it is null and they throw.
 */
namespace Altetia.Data.Util
{
	using Altetia.Core;
	using Altetia.MiniJSON;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class VOSerializationUtil : KAbstractDisposable
	{

		public VOSerializationUtil(KAbstractDataVO _vo)
			: base()
		{
			m_DataVO = _vo;
		}

		public string SerializeToJSONString()
		{
			return Json.Serialize(SerializeToDictionary());
		}

		public Dictionary<string, object> SerializeToDictionary()
		{
			// A fresh dictionary on each call keeps keys from earlier runs out of the result.
			m_SerializeHelper = new Dictionary<string, object>();

			m_DataVO.SerializeProperties();

			return m_SerializeHelper;

		}

		public void SerializeElement(string _key, object _data)
		{
			// Dictionary.Add throws ArgumentException if the same key is written twice in one
			// SerializeProperties pass.
			m_SerializeHelper.Add(_key, _data);
		}

		public void SerializeList<T>(string _key, List<T> _list)
		{
			m_SerializeHelper.Add(_key, _list);
		}

		public void SerializeDictionary<T>(string _key, Dictionary<string, T> _dict)
		{
			m_SerializeHelper.Add(_key, _dict);
		}

		public void SerializeElementVO(string _key, KAbstractDataVO _vo)
		{
			// A null child is skipped, leaving its key absent, so DeserializeElementVO later
			// returns a new empty instance.
			if (_vo == null) return;

			// The child must have opted in to serialization, or its Serialization property is
			// null.
			m_SerializeHelper.Add(_key, _vo.Serialization.SerializeToDictionary() );
		}


		
		public void SerializeListVO<T>(string _key, List<T> _list) where T:KAbstractDataVO
		{
			m_SerializeHelper.Add(_key, SerializeListVO<T>(_list));
		}

		public static List<Dictionary<string, object>> SerializeListVO<T>(List<T> _list) where T : KAbstractDataVO
		{
			List<Dictionary<string, object>> gList = new List<Dictionary<string, object>>();

			// A null list counts as empty and yields an empty result, but each element must be
			// non-null.
			int gSize = _list != null ? _list.Count : 0;

			for (int i = 0; i < gSize; i++)
			{
				gList.Add(_list[i].Serialization.SerializeToDictionary());
			}

			return gList;
		}

		public void SerializeDictionaryVO<T>(string _key, Dictionary<string, T> _dict) where T : KAbstractDataVO
		{
			Dictionary<string, object> gDict = new Dictionary<string, object>();
			if (_dict != null)
			{
				foreach (KeyValuePair<string, T> element in _dict)
				{
					gDict.Add(element.Key, element.Value.Serialization.SerializeToDictionary());
				}
			}
			m_SerializeHelper.Add(_key, gDict);
		}


		public void DeserializeFromJSONString(string _data)
		{
			// A top-level JSON value that is not an object makes this cast throw
			// InvalidCastException.
			Dictionary<string, object> gDict = (Dictionary<string, object>)Json.Deserialize(_data);

			if (gDict == null)
			{
				Debug.LogError("JSON PARSE ERROR __data length: " + (_data == null ? 0 : _data.Length));
			}
			// Expand the data into dictionary and then delegate to the DTO deserializer.
			this.DeserializeFromDictionary(gDict);
		}

		public void DeserializeFromDictionary(Dictionary<string, object> _dict)
		{
			m_SerializeHelper = _dict;
			m_DataVO.DeserializeProperties();
		}

		
		public List<T> DeserializeListVO<T>(string _key) where T : KAbstractDataVO, new()
		{
			if (m_SerializeHelper.ContainsKey(_key)) 
			{
				// MiniJSON parses JSON arrays as List<object>, which is what this cast and the
				// static overload expect.
				List<object> gList = (List<object>)m_SerializeHelper[_key];
				return DeserializeListVO<T>(gList);
			}
			return new List<T>();
		}

		public static List<T> DeserializeListVO<T>(List<object> gList) where T : KAbstractDataVO, new()
		{
			int gSize = gList != null ? gList.Count : 0;
			List<T> gArray = new List<T>(gSize);
			
			for (int i = 0; i < gSize; i++)
			{
				// The new() constraint lets each element start empty and then be filled by its own
				// DeserializeProperties override.
				T gDto = new T();
				gDto.Serialization.DeserializeFromDictionary((Dictionary<string, object>)gList[i]);
				gArray.Add(gDto);
			}
			
			return gArray;
		}

		public Dictionary<string, T> DeserializeDictionaryVO<T>(string _key) where T : KAbstractDataVO, new()
		{
			if (m_SerializeHelper.ContainsKey(_key))
			{
				Dictionary<string, T> gHash = new Dictionary<string, T>();
				Dictionary<string, object> gDict = (Dictionary<string, object>)m_SerializeHelper[_key];

				T gT;
				foreach (KeyValuePair<string, object> element in gDict)
				{
					gT = new T();
					gT.Serialization.DeserializeFromDictionary((Dictionary<string, object>)element.Value);
					gHash.Add(element.Key, gT);
				}
				
				return gHash;
			}
			return new Dictionary<string, T>();
		}

		
		public List<T> DeserializeList<T>(string _key)
		{
			if (m_SerializeHelper.ContainsKey(_key)) 
			{
				List<object> gList = (List<object>)m_SerializeHelper[_key];
				
				int gSize = gList != null ? gList.Count : 0;
				List<T> gArray = new List<T>(gSize);

				for (int i = 0; i < gSize; i++)
				{
					// Convert.ChangeType turns each stored value into T; for example, a parsed
					// whole number 7 becomes int 7, and a value outside T's range throws
					// OverflowException.
					gArray.Add((T)Convert.ChangeType(gList[i], typeof( T )));
				}

				return gArray;
			}
			return new List<T>();
		}

		public Dictionary<string, T> DeserializeDictionary<T>(string _key)
		{
			if (m_SerializeHelper.ContainsKey(_key))
			{
				Dictionary<string, T> gHash = new Dictionary<string, T>();
				Dictionary<string, object> gDict = (Dictionary<string, object>)m_SerializeHelper[_key];

				// A key that is present with a null value yields an empty dictionary.
				if (gDict == null) return new Dictionary<string, T>();
				
				foreach (KeyValuePair<string, object> element in gDict)
				{
					gHash.Add(element.Key, (T)Convert.ChangeType(element.Value, typeof( T ) ) );
				}
				
				return gHash;
			}
			return new Dictionary<string, T>();
		}

		
		public T DeserializeElementVO<T>(string _key) where T:KAbstractDataVO, new()
		{
			if (m_SerializeHelper.ContainsKey(_key))
			{
				T gT = new T();
				gT.Serialization.DeserializeFromDictionary((Dictionary<string, object>)m_SerializeHelper[_key]);
				return gT;
			}
			// A missing key still returns a new, empty instance rather than null.
			return new T();
		}

		public T DeserializeElement<T>(string _key) 
		{
			if (m_SerializeHelper.ContainsKey(_key))
			{
				return (T)Convert.ChangeType( m_SerializeHelper[_key], typeof( T ) );
			}
			// A missing key gives default(T): null for reference types, 0 or false for value
			// types.
			return default(T);
		}
		


		protected override void DisposeSelf()
		{
			
			if( m_SerializeHelper != null) {
				m_SerializeHelper = null;
			}
			
			m_DataVO = null;
			base.DisposeSelf();
		}

		private Dictionary<string, object> m_SerializeHelper;
		private KAbstractDataVO m_DataVO;
	}
}
