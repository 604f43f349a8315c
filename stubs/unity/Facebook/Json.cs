// Stand-in for Facebook.MiniJSON (part of the Facebook SDK for Unity, a sign-in service, not part of
// this project): hands on to LitJson. Deserialize gives MiniJSON's shapes: Dictionary<string, object>,
// List<object>, string, long, double, bool, null.
using System.Collections.Generic;
using LitJson;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return json == null ? null : toObject(JsonMapper.ToObject(json));
		}

		public static string Serialize(object obj)
		{
			// LitJson writes no bare value at the top level (the game serializes ids and numbers)
			string json = JsonMapper.ToJson(new object[] { obj });
			return json.Substring(1, json.Length - 2);
		}

		static object toObject(JsonData data)
		{
			if (data == null) {
				return null;
			}
			if (data.IsObject) {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (string key in data.Keys) {
					dict[key] = toObject(data[key]);
				}
				return dict;
			}
			if (data.IsArray) {
				List<object> list = new List<object>();
				for (int i = 0; i < data.Count; i++) {
					list.Add(toObject(data[i]));
				}
				return list;
			}
			if (data.IsString) {
				return (string)data;
			}
			if (data.IsBoolean) {
				return (bool)data;
			}
			if (data.IsDouble) {
				return (double)data;
			}
			if (data.IsInt) {
				return (long)(int)data;
			}
			return (long)data;
		}
	}
}
